using System.IO;
using System.Xml.Serialization;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// Keeps the office defaults in one XML file in the program's settings folder.
    /// </summary>
    public static class OfficeSettingsStorage
    {
        private static string SettingsPath
        {
            get { return Path.Combine(AppPaths.SettingsDirectory, "OfficeDefaults.xml"); }
        }

        /// <summary>
        /// Returns the saved defaults, or empty ones when none were saved yet.
        /// </summary>
        public static OfficeDefaults Load()
        {
            string path = SettingsPath;
            if (!File.Exists(path)) return new OfficeDefaults();
            XmlSerializer serializer = new XmlSerializer(typeof(OfficeDefaults));
            using (FileStream stream = File.OpenRead(path))
                return (OfficeDefaults)serializer.Deserialize(stream);
        }

        public static void Save(OfficeDefaults value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(OfficeDefaults));
            using (FileStream stream = File.Create(SettingsPath))
                serializer.Serialize(stream, value);
        }
    }
}
