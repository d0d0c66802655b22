/*
 * Uses the same banding as OcenaSystemuKontroli, but for a single goal. Create rounds to two
 * places, with halves going away from zero, and picks the text from the rounded value. A
 * default-constructed instance leaves Tekst null.
 */
using System;

namespace Prinebex.Features.Data
{
    public class WskaznikRealizacjiCelu
    {
        public decimal Wartosc { get; set; }
        public string Tekst { get; set; }

        public static WskaznikRealizacjiCelu Create(double wartosc)
        {
            var roundedValue = Convert.ToDecimal(Math.Round(wartosc, 2, MidpointRounding.AwayFromZero));

            return new WskaznikRealizacjiCelu
            {
                Wartosc = roundedValue,
                Tekst = GetString(roundedValue)
            };
        }

        public static string GetString(decimal wartosc)
        {
            // A score of 2.499 rounds to 2.50 and still falls in the middle band; anything above 3
            // yields an empty string.
            if (wartosc == decimal.Zero)
                return "WYPEŁNIJ DANE W ARKUSZU, ABY POZNAĆ STOPIEŃ REALIZACJI CELU";
            if (wartosc <= 1.5m)
                return "CEL NIE ZOSTAŁ ZREALIZOWANY";
            if (wartosc <= 2.5m)
                return "CEL ZOSTAŁ CZĘŚCIOWO ZREALIZOWANY";
            if (wartosc <= 3)
                return "CEL ZOSTAŁ ZREALIZOWANY";
            return string.Empty;
        }
    }
}
