using System;
using System.IO;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// The folders the program keeps its files in. Each is created when it does not exist yet.
    /// </summary>
    public static class AppPaths
    {
        /// <summary>
        /// "Immigration Cases" in the user's documents folder, where the open, save and export
        /// dialogs start.
        /// </summary>
        public static string CaseDirectory
        {
            get
            {
                string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return Directory.CreateDirectory(Path.Combine(documents, "Immigration Cases")).FullName;
            }
        }

        /// <summary>
        /// The program's own settings (office defaults and registration) in the user's
        /// application data folder.
        /// </summary>
        public static string SettingsDirectory
        {
            get
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return Directory.CreateDirectory(Path.Combine(appData, "LANRERIA", "Immigration Forms Software")).FullName;
            }
        }
    }
}
