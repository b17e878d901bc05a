using System.IO;

namespace Lanreria.ImmigrationSoftware
{
    /// <summary>
    /// The registration state of this copy. A registration is a user ID and a registration key,
    /// stored in the settings folder only after the licence server confirmed them; the stored
    /// pair is confirmed again on every check, so no file alone can register a copy.
    /// </summary>
    public static class LicenseService
    {
        private static string RegistrationPath
        {
            get { return Path.Combine(AppPaths.SettingsDirectory, "Registration.txt"); }
        }

        public static bool IsRegistered()
        {
            string[] stored = Stored();
            return stored.Length == 2 && LicenseServer.Confirm(stored[0], stored[1]);
        }

        /// <summary>
        /// Returns the stored user ID, or an empty string when no registration is stored.
        /// </summary>
        public static string GetUserId()
        {
            string[] stored = Stored();
            return stored.Length == 2 ? stored[0] : string.Empty;
        }

        /// <summary>
        /// Stores the pair and returns true only when the licence server confirms it.
        /// </summary>
        public static bool Register(string userId, string key)
        {
            if (!LicenseServer.Confirm(userId, key)) return false;
            File.WriteAllLines(RegistrationPath, new string[] { userId, key });
            return true;
        }

        /// <summary>
        /// The stored user ID and key as two lines, or no lines when nothing is stored.
        /// </summary>
        private static string[] Stored()
        {
            return File.Exists(RegistrationPath) ? File.ReadAllLines(RegistrationPath) : new string[0];
        }
    }
}
