/*
 * Root object of one assessment: the unit name and year as text, the category list, the combined
 * rating and the statement, all created non-null when it is constructed.
 */
namespace Prinebex.Features.Data
{
    public class NarzedzieOcenyEfektywnejKontroliZarzadczej
    {
        public string NazwaJednostkiOrganizacyjnej { get; set; } = string.Empty;
        public string Rok { get; set; } = string.Empty;

        public CeleiStandardy CeleiStandardy { get; set; } = new CeleiStandardy();
        public OcenaLaczna OcenaLaczna { get; set; } = new OcenaLaczna();
        public Oswiadczenie Oswiadczenie { get; set; } = new Oswiadczenie();
    }
}
