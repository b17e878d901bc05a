/*
 * Round-trips OfficeDefaults through OfficeSettingsStorage using the real settings file under
 * AppPaths.SettingsDirectory. With no file, Load gives defaults whose fields are null, and after
 * Save, Load returns the saved values. The existing file's bytes are held in memory and restored
 * afterwards, or the file is removed if none existed, so the user's settings end as they were
 * found.
 */
using System.IO;
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class OfficeSettingsStorageTests
    {
        [Fact]
        public void SavedDefaultsLoadBackAndNoneSavedGivesEmptyOnes()
        {
            // The user's own settings file is set aside and put back afterwards.
            string path = Path.Combine(AppPaths.SettingsDirectory, "OfficeDefaults.xml");
            byte[] own = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                // Deleting first keeps the empty-load check from depending on any file already
                // present.
                File.Delete(path);
                OfficeDefaults empty = OfficeSettingsStorage.Load();
                Assert.Null(empty.Organization);
                Assert.Null(empty.PreparerName);

                OfficeDefaults saved = new OfficeDefaults();
                saved.Organization = "Lopez & Partners";
                saved.PreparerName = "Maria Elena Lopez";
                saved.LicensingAuthority = "State Bar of Texas";
                OfficeSettingsStorage.Save(saved);
                OfficeDefaults loaded = OfficeSettingsStorage.Load();
                Assert.Equal("Lopez & Partners", loaded.Organization);
                Assert.Equal("Maria Elena Lopez", loaded.PreparerName);
                Assert.Equal("State Bar of Texas", loaded.LicensingAuthority);
            }
            finally
            {
                if (own == null) File.Delete(path); else File.WriteAllBytes(path, own);
            }
        }
    }
}
