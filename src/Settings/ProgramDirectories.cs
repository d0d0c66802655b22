namespace Prinebex.Features.Settings
{
    /// <summary>
    /// Names of the folders under the program's own folder; the start creates them.
    /// </summary>
    public static class ProgramDirectories
    {
        /// <summary>
        /// Forms, their templates and the program's settings
        /// </summary>
        public const string Configuration = "Konfiguracja";

        /// <summary>
        /// Saved results of the years and the generated reports
        /// </summary>
        public const string Results = "Wyniki";
    }
}
