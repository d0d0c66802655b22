/*
 * Checks that a unit name saved by one ConfigurationService is read by the next one from the
 * configuration file, with its Polish letters intact.
 */
using Prinebex.Features.Settings;
using Xunit;

namespace Prinebex.Tests
{
    public class ConfigurationServiceTests
    {
        public ConfigurationServiceTests() => ProgramStart.Run();

        [Fact]
        public void UnitNameSavedOnceIsProposedAtTheNextStart()
        {
            var first = new ConfigurationService();
            first.Configuration.NazwaJednostkiOrganizacyjnej = "Urząd Gminy Żółkiewka";
            first.Save();

            Assert.Equal("Urząd Gminy Żółkiewka", new ConfigurationService().Configuration.NazwaJednostkiOrganizacyjnej);
        }
    }
}
