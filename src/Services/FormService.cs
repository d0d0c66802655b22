/*
 * Stores form templates and results as JSON files under the program's configuration and results
 * directories. CreateIfNotExists seeds the configuration directory from embedded resources and
 * converts any .xlsx file there into a .frm file through ExcelService. GetForm loads the first
 * existing file from a fixed lookup order. SaveResult writes a form to the results directory under
 * its Rok, where the next GetForm for that name finds it first.
 */
using Prinebex.Features.Data;
using Prinebex.Features.Settings;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Prinebex.Features.Services
{
    public class FormService
    {
        static readonly string FormDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration);

        static readonly string ResultDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);

        private const string FormDefault = "domyslny";

        private const string FormExtension = ".frm";

        private const string FormExcelExtension = ".xlsx";

        private const string FormEmbededUri = "Prinebex.Resources.Forms.";

        private const string ResultExtension = ".wynik";

        /// <summary>
        /// Existing files are never overwritten, so templates already on disk are kept. The
        /// directory must already exist, since neither step creates it.
        /// </summary>
        public static void CreateIfNotExists()
        {
            string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(x => x.StartsWith(FormEmbededUri)).ToArray();
            Array.ForEach(resources, item =>
            {
                string fullName = Path.Combine(FormDirectory, GetFileNameFromResourceName(item));
                if (!File.Exists(fullName))
                {
                    SaveResourceToFile(item, fullName);
                }
            });

            // Runs after the extraction so that .xlsx files just copied from resources are
            // converted in the same call.
            string[] files = Directory.GetFiles(FormDirectory, $"*{FormExcelExtension}", SearchOption.TopDirectoryOnly).ToArray();
            foreach (var file in files)
            {
                string newFileName = file.Replace(FormExcelExtension, FormExtension);
                if (!File.Exists(newFileName))
                {
                    ExcelService.SaveFormFile(file, newFileName);
                }
            }
        }

        public NarzedzieOcenyEfektywnejKontroliZarzadczej Form { get; set; } = new NarzedzieOcenyEfektywnejKontroliZarzadczej();

        /// <summary>
        /// Lookup order is a saved result named formName, then the formName template, then the
        /// domyslny template; if none of them exists, an ArgumentOutOfRangeException is thrown.
        /// </summary>
        public NarzedzieOcenyEfektywnejKontroliZarzadczej GetForm(string formName)
        {
            string[] files = new[]
            {
                Path.Combine(ResultDirectory, $"{formName}{ResultExtension}"),
                Path.Combine(FormDirectory, $"{formName}{FormExtension}"),
                Path.Combine(FormDirectory, $"{FormDefault}{FormExtension}")
            };

            foreach (var file in files)
            {
                if (File.Exists(file))
                {
                    string json = File.ReadAllText(file);
                    return JsonConvert.DeserializeObject<NarzedzieOcenyEfektywnejKontroliZarzadczej>(json);
                }
            }

            throw new ArgumentOutOfRangeException(nameof(formName));
        }

        public void SaveResult(NarzedzieOcenyEfektywnejKontroliZarzadczej form)
        {
            string json = JsonConvert.SerializeObject(form, Formatting.Indented);
            // The file name comes from form.Rok, so saving twice for the same Rok replaces the
            // earlier result.
            File.WriteAllText(Path.Combine(ResultDirectory, $"{form.Rok}{ResultExtension}"), json);
        }

        public void SaveResult()
        {
            SaveResult(Form);
        }

        private static string GetFileNameFromResourceName(string resourceName)
        {
            // Strips the resource prefix, leaving the file name with its extension.
            return resourceName.Replace(FormEmbededUri, "");
        }

        private static void SaveResourceToFile(string resourceName, string fullName)
        {
            using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (FileStream target = new FileStream(fullName, FileMode.Create, FileAccess.Write))
            {
                // If the resource stream is null, the target file is still created, empty.
                source?.CopyTo(target);
            }
        }
    }
}
