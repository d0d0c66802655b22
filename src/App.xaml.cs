using System;
using System.IO;
using System.Windows;
using Prinebex.Features.Services;
using Prinebex.Features.Settings;

namespace Prinebex
{
    public partial class App : Application
    {
        /// <summary>
        /// Creates the program's folders and seeds the forms before the main window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration));
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results));
            FormService.CreateIfNotExists();
            new MainWindow().Show();
        }
    }
}
