/*
 * Turns an overall score into a stored value and a matching verdict text; Create rounds before it
 * picks the text, so Wartosc and Tekst always agree.
 */
using System;

namespace Prinebex.Features.Data
{
    public class OcenaSystemuKontroli
    {
        public decimal Wartosc { get; set; }
        public string Tekst { get; set; } = string.Empty;

        public static OcenaSystemuKontroli Create(double wartosc)
        {
            var roundedValue = Convert.ToDecimal(Math.Round(wartosc, 2, MidpointRounding.AwayFromZero));

            return new OcenaSystemuKontroli
            {
                Wartosc = roundedValue,
                Tekst = GetString(roundedValue)
            };
        }

        public static string GetString(decimal wartosc)
        {
            // The bands are tested in order: exactly 0, up to 1.5 (negatives included), up to 2.5,
            // then up to 3, and anything above 3 gives an empty string; a score of 0.004 rounds to
            // 0 and gets the zero text.
            if (wartosc == decimal.Zero)
                return "WYPEŁNIJ DANE W ARKUSZU, ABY POZNAĆ OCENĘ KONTROLI ZARZĄDCZEJ";
            if (wartosc <= 1.5m)
                return "NIE FUNKCJONOWAŁA ADEKWATNA, SKUTECZNA I EFEKTYWNA KONTROLA ZARZĄDCZA";
            if (wartosc <= 2.5m)
                return "W OGRANICZONYM STOPNIU FUNKCJONOWAŁA ADEKWATNA, SKUTECZNA I EFEKTYWNA KONTROLA ZARZĄDCZA";
            if (wartosc <= 3)
                return "W WYSTARCZAJĄCYM STOPNIU FUNKCJONOWAŁA ADEKWATNA, SKUTECZNA I EFEKTYWNA KONTROLA ZARZĄDCZA";
            return string.Empty;
        }
    }
}
