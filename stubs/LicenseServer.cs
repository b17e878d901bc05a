// STAND-IN for the maker's licence server, which cannot be reached from here. It has the one call
// that LicenseService makes, and it refuses every user ID and registration key, so this build
// always runs as a marked trial. It is not a defect; the README names it.

namespace Lanreria.ImmigrationSoftware
{
    public static class LicenseServer
    {
        /// <summary>
        /// Asks the licence server whether the user ID and registration key belong together.
        /// This stand-in always answers no.
        /// </summary>
        public static bool Confirm(string userId, string registrationKey)
        {
            return false;
        }
    }
}
