using System;
using System.Globalization;
using System.IO;
using Prinebex.Features.Settings;
using Xunit;

// The tests share the program's folders, as one running program does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prinebex.Tests
{
    internal static class ProgramStart
    {
        /// <summary>
        /// Sets pl-PL, for which the program is made, and creates the program's folders as the start does.
        /// </summary>
        internal static void Run()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration));
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results));
        }
    }
}
