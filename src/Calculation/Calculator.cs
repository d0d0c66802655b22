/*
 * Turns raw indicator values into score levels and averages. Each indicator is recalculated when
 * its type is percent, matched against up to three level patterns parsed by Condition, and given
 * level 1, 2, 3 or 0. Category averages and per-objective points are built from those stored
 * levels. Calculate(data) only reads UstalonyPoziomWskaznika, so the per-indicator pass must run
 * first or it uses old levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prinebex.Features.Data;

namespace Prinebex.Features.Calculation
{
    // ReSharper disable once InconsistentNaming
    public static class Calculator
    {
        public static void Calculate(NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            var listaPunktowZCalejOceny = new List<int>();

            // Each objective group gathers the levels of every included indicator under its listed
            // objectives, keeping per-objective sums and one flat list for the group's average.
            foreach (var realizacjaCelowKontroli in data.OcenaLaczna.RealizacjaCelowKontroli)
            {
                var listaPunktowZRealizacjiCelu = new List<int>();

                var punkty = new int[realizacjaCelowKontroli.Cele.Length];
                for (var i = 0; i < realizacjaCelowKontroli.Cele.Length; i++)
                {
                    // Single throws unless exactly one standard has the given Lp; indicators not
                    // flagged UwzglednijPrzyObliczeniach add nothing.
                    var listaPunktowZCelu = data.CeleiStandardy.Single(x=>x.Lp == realizacjaCelowKontroli.Cele[i]).OcenyKontrolizarzadczej.Where(x=>x.UwzglednijPrzyObliczeniach).Select(x => x.UstalonyPoziomWskaznika).ToList();
                    listaPunktowZRealizacjiCelu.AddRange(listaPunktowZCelu);
                    punkty[i] = listaPunktowZCelu.Sum();
                }
                listaPunktowZCalejOceny.AddRange(listaPunktowZRealizacjiCelu);
                realizacjaCelowKontroli.Punkty = punkty;
                realizacjaCelowKontroli.SumaPunktowCelu = realizacjaCelowKontroli.Punkty.Sum();
                // Average over an empty list throws, so every group needs at least one included
                // indicator.
                realizacjaCelowKontroli.WskaznikRealizacjiCelu = WskaznikRealizacjiCelu.Create(listaPunktowZRealizacjiCelu.Average());
            }


            // The overall score averages all included levels across groups, so an indicator listed
            // under two groups counts twice.
            data.OcenaLaczna.OcenaSystemuKontroli = OcenaSystemuKontroli.Create(listaPunktowZCalejOceny.Average());
        }

        public static decimal Calculate(OcenaKontroliZarzadczejKategoria ocenaKontroliZarzadczejKategoria)
        {
            foreach (var ocenaKontroliZarzadczej in ocenaKontroliZarzadczejKategoria.OcenyKontrolizarzadczej)
            {
                Calculate(ocenaKontroliZarzadczej);
            }

            var ocenaKontroliZarzadczejToSum = ocenaKontroliZarzadczejKategoria.OcenyKontrolizarzadczej.Where(x => x.UwzglednijPrzyObliczeniach).ToList();

            // Levels 1, 2 and 2 average to 1.666… and round away from zero to 1.67; with no
            // included indicators the result is zero.
            var result = ocenaKontroliZarzadczejToSum.Count > 0 ? Convert.ToDecimal(Math.Round(ocenaKontroliZarzadczejToSum.Average(x=>x.UstalonyPoziomWskaznika), 2, MidpointRounding.AwayFromZero)) : decimal.Zero;

            ocenaKontroliZarzadczejKategoria.SredniPoziomStandardu = result;

            return result;
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public static int Calculate(OcenaKontroliZarzadczej ocenaKontroliZarzadczej)
        {
            // The percentage is rebuilt from numerator and denominator before matching, so the
            // conditions test the fresh value.
            CalculateValueForPercentage(ocenaKontroliZarzadczej);

            // Levels are tried in order 1, 2, 3 and the first match wins, so where ranges overlap
            // the lower level is chosen; no match gives 0.
            if (MeetCondition(ocenaKontroliZarzadczej.TypWskaznika, ocenaKontroliZarzadczej.PoziomWskaznika1,
                ocenaKontroliZarzadczej.WartoscWskaznika))
            {
                ocenaKontroliZarzadczej.UstalonyPoziomWskaznika = 1;
                return 1;
            }
            if (MeetCondition(ocenaKontroliZarzadczej.TypWskaznika, ocenaKontroliZarzadczej.PoziomWskaznika2,
                ocenaKontroliZarzadczej.WartoscWskaznika))
            {
                ocenaKontroliZarzadczej.UstalonyPoziomWskaznika = 2;
                return 2;
            }
            if (MeetCondition(ocenaKontroliZarzadczej.TypWskaznika, ocenaKontroliZarzadczej.PoziomWskaznika3,
                ocenaKontroliZarzadczej.WartoscWskaznika))
            {
                ocenaKontroliZarzadczej.UstalonyPoziomWskaznika = 3;
                return 3;
            }

            ocenaKontroliZarzadczej.UstalonyPoziomWskaznika = 0;
            return 0;
        }

        static bool MeetCondition(TypWskaznika typWskaznika, string poziomWskaznika, string wartoscWskaznika)
        {
            switch (typWskaznika)
            {
                case TypWskaznika.Nieokreslony:
                    return false;
                case TypWskaznika.Procenty:
                case TypWskaznika.Liczba:
                    decimal result;
                    // Dots become commas before parsing with the current culture, which assumes a
                    // comma decimal separator; an unparsable value or pattern gives false.
                    if (decimal.TryParse(wartoscWskaznika?.Replace(".", ","), out result))
                    {
                        var condition = Condition.Parse(poziomWskaznika);
                        if (condition != null)
                        {
                            return condition.Check(result);
                        }
                    }
                    return false;
                case TypWskaznika.Tekst:
                    // Text indicators match only when the whole value equals the pattern, ignoring
                    // case.
                    return String.Equals(poziomWskaznika, wartoscWskaznika, StringComparison.OrdinalIgnoreCase);
                default:
                    throw new ArgumentOutOfRangeException(nameof(typWskaznika), typWskaznika, null);
            }
        }

        static void CalculateValueForPercentage(OcenaKontroliZarzadczej ocenaKontroliZarzadczej)
        {
            if (ocenaKontroliZarzadczej.TypWskaznika != TypWskaznika.Procenty)
            {
                return;
            }

            string result = string.Empty;
            decimal licznik;
            if (Decimal.TryParse(ocenaKontroliZarzadczej.WartoscLicznik?.Replace(".", ","), out licznik))
            {
                decimal mianownik;
                if (Decimal.TryParse(ocenaKontroliZarzadczej.WartoscMianownik?.Replace(".", ","), out mianownik))
                {
                    // For numerator 3 and denominator 8 this gives 37.5; a zero denominator gives
                    // "0", and an unparsable input leaves an empty string that no condition later
                    // matches.
                    result = mianownik != Decimal.Zero ? Math.Round(licznik / mianownik * 100, 2, MidpointRounding.AwayFromZero).ToString() : 0.ToString();
                }
            }

            ocenaKontroliZarzadczej.WartoscWskaznika = result;
        }

    }

    /// <summary>
    /// None is the default value and never matches in Check.
    /// </summary>
    public enum Operation{
        None, MoreThen, LessThen, Between
    }

    public class Condition
    {
        public static Condition Parse(string @this)
        {
            // Percent signs and spaces are stripped, so "> 50 %" becomes ">50"; a null pattern
            // throws here.
            @this = @this.Replace("%", "").Replace(" ", "").Trim();

            decimal value;


            // ">50" yields a strict greater-than test against 50.
            if (@this.StartsWith(">") && Decimal.TryParse(@this.Replace(">", "").Replace(".", ","), out value))
            {
                return new Condition() { Operation = Operation.MoreThen, Value1 = value };
            }
            
            if (@this.StartsWith("<") && Decimal.TryParse(@this.Replace("<", "").Replace(".", ","), out value))
            {
                return new Condition() { Operation = Operation.LessThen, Value1 = value };
            }
            
            // A range like "20-50" splits on the dash into two bounds.
            var values = @this.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            decimal valueMin;
            decimal valueMax;
            
            if (values.Length == 2 && decimal.TryParse(values[0].Replace(".", ","), out valueMin) && decimal.TryParse(values[1].Replace(".", ","), out valueMax))
            {
                // Bounds are ordered with Min and Max, so "50-20" becomes 20 to 50.
                return new Condition() {Operation = Operation.Between, Value1 = Math.Min(valueMin, valueMax), Value2 = Math.Max(valueMin, valueMax)};
            }
            
            // Any other shape returns null, which the caller treats as no match.
            return null;
        }

        public Operation Operation { get; set; }
        public decimal Value1 { get; set; }
        public decimal Value2 { get; set; }

        /// <summary>
        /// Greater and less tests are strict, while Between includes both bounds, so 50 passes
        /// "20-50" but fails "&gt;50".
        /// </summary>
        public bool Check(decimal value)
        {
            switch (Operation)
            {
                case Operation.MoreThen:
                    return value > Value1;
                case Operation.LessThen:
                    return value < Value1;
                case Operation.Between:
                    return value >= Value1 && value <= Value2;
                case Operation.None:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
