/*
 * Checks that Register refuses a sample user and key, and that the copy then reports itself
 * unregistered.
 */
using Xunit;

namespace Lanreria.ImmigrationSoftware.Tests
{
    public class LicenseServiceTests
    {
        [Fact]
        public void RegistrationIsRefusedAndCopyStaysUnregistered()
        {
            Assert.False(LicenseService.Register("user-1", "ABCD-1234"));
            Assert.False(LicenseService.IsRegistered());
        }
    }
}
