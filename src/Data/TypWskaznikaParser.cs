/*
 * Classifies a level description string by its content, checking in order for emptiness, letters,
 * digits and a percent sign.
 */
using System.Text.RegularExpressions;

namespace Prinebex.Features.Data
{
    public static class TypWskaznikaParser
    {
        public static TypWskaznika ToTypWskaznika(this string @this)
        {
            if (string.IsNullOrEmpty(@this))
                return TypWskaznika.Nieokreslony;

            // Letters win over digits, so "10%" gives Procenty but "min. 10%" gives Tekst; a
            // string with neither, such as "-", gives Nieokreslony.
            if (@this.IsAnyLetter())
                return TypWskaznika.Tekst;

            if (!@this.IsAnyNumber())
                return TypWskaznika.Nieokreslony;

            return @this.Contains("%") ? TypWskaznika.Procenty : TypWskaznika.Liczba;
        }

        private static bool IsAnyLetter(this string @this)
        {
            return Regex.IsMatch(@this, "[a-z]+", RegexOptions.IgnoreCase);
        }

        private static bool IsAnyNumber(this string @this)
        {
            return Regex.IsMatch(@this, "[0-9]+", RegexOptions.IgnoreCase);
        }
    }
}
