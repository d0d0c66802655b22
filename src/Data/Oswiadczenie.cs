namespace Prinebex.Features.Data
{
    /// <summary>
    /// The declaration on the state of management control, edited on the report page and saved with
    /// the form. D1 to D7 mark the sources that the declaration rests on.
    /// </summary>
    public class Oswiadczenie
    {
        public string Imie { get; set; } = string.Empty;
        public string Nazwisko { get; set; } = string.Empty;
        public string Stanowisko { get; set; } = string.Empty;

        public bool D1 { get; set; }
        public bool D2 { get; set; }
        public bool D3 { get; set; }
        public bool D4 { get; set; }
        public bool D5 { get; set; }
        public bool D6 { get; set; }
        public bool D7 { get; set; }
        public string D7Inne { get; set; } = string.Empty;

        public string Dzial21 { get; set; } = string.Empty;
        public string Dzial22 { get; set; } = string.Empty;
        public string Dzial31 { get; set; } = string.Empty;
        public string Dzial32 { get; set; } = string.Empty;
    }
}
