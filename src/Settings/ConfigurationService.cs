using Newtonsoft.Json;
using System;
using System.IO;

namespace Prinebex.Features.Settings
{
    /// <summary>
    /// The program's settings, read from the configuration folder when the service is created and
    /// written back by Save.
    /// </summary>
    public class ConfigurationService
    {
        static readonly string ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration, "konfiguracja.json");

        public ConfigurationService()
        {
            if (File.Exists(ConfigurationFile))
            {
                Configuration = JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(ConfigurationFile));
            }
        }

        public Configuration Configuration { get; } = new Configuration();

        public void Save()
        {
            File.WriteAllText(ConfigurationFile, JsonConvert.SerializeObject(Configuration, Formatting.Indented));
        }
    }

    public class Configuration
    {
        /// <summary>
        /// The unit's name, proposed on the first page at every start
        /// </summary>
        public string NazwaJednostkiOrganizacyjnej { get; set; } = string.Empty;
    }
}
