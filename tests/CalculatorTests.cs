/*
 * Checks the calculation against fixed cases: a form answered fully at level 3, an indicator
 * excluded from the calculations, how level conditions are parsed and where their bounds fall,
 * percentages with an odd denominator, and the text thresholds of both ratings. Each test first
 * runs ProgramStart.Run, so the culture is pl-PL and the default forms exist. Each test takes its
 * own year, because GetForm returns a year's saved result when there is one.
 */
using System.Linq;
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using Prinebex.Features.Services;
using Xunit;

namespace Prinebex.Tests
{
    public class CalculatorTests
    {
        public CalculatorTests() => ProgramStart.Run();

        /// <summary>
        /// Builds a single indicator from three level conditions and either a direct value or a
        /// numerator and denominator. It calls SetTypWskaznika before Calculate and returns the
        /// level found, where 0 means that no condition matched.
        /// </summary>
        private static int Level(string poziom1, string poziom2, string poziom3, string wartosc, string licznik = null, string mianownik = null)
        {
            var indicator = new OcenaKontroliZarzadczej
            {
                PoziomWskaznika1 = poziom1, PoziomWskaznika2 = poziom2, PoziomWskaznika3 = poziom3,
                WartoscWskaznika = wartosc, WartoscLicznik = licznik, WartoscMianownik = mianownik
            };
            indicator.SetTypWskaznika();
            return Calculator.Calculate(indicator);
        }

        [Fact]
        public void AnswersThatAllReachLevelThreeRateTheGoalsAndTheSystemAsSufficient()
        {
            // With every indicator at level 3, each standard averages 3.00. Each goal row gets
            // five sixes for a sum of 30 and a rate of 3.00, and the system rating is also 3.00.
            var form = ProgramStart.ComputedForm(new FormService(), "Urząd Gminy", "2036");

            Assert.All(form.CeleiStandardy.SelectMany(c => c.OcenyKontrolizarzadczej), o => Assert.Equal(3, o.UstalonyPoziomWskaznika));
            Assert.All(form.CeleiStandardy, c => Assert.Equal(3.00m, c.SredniPoziomStandardu));
            Assert.All(form.OcenaLaczna.RealizacjaCelowKontroli, r =>
            {
                Assert.Equal(new[] { 6, 6, 6, 6, 6 }, r.Punkty);
                Assert.Equal(30, r.SumaPunktowCelu);
                Assert.Equal(3.00m, r.WskaznikRealizacjiCelu.Wartosc);
                Assert.Equal("CEL ZOSTAŁ ZREALIZOWANY", r.WskaznikRealizacjiCelu.Tekst);
            });
            Assert.Equal(3.00m, form.OcenaLaczna.OcenaSystemuKontroli.Wartosc);
            Assert.StartsWith("W WYSTARCZAJĄCYM STOPNIU", form.OcenaLaczna.OcenaSystemuKontroli.Tekst);
        }

        [Fact]
        public void IndicatorsLeftOutOfTheCalculationsCountNeitherInTheAverageNorInTheGoalPoints()
        {
            var form = ProgramStart.ComputedForm(new FormService(), "Urząd Gminy", "2037");
            // The numerator 1 against the seeded denominator and the value 1 lower the first
            // standard's average from 3.00 to 1.50. Excluding the second indicator moves it to
            // 1.00, so the flag changes the result without any other edit.
            var etyka = form.CeleiStandardy.Single(c => c.Lp == 1);
            etyka.OcenyKontrolizarzadczej[0].WartoscLicznik = "1";
            etyka.OcenyKontrolizarzadczej[1].WartoscWskaznika = "1";
            Assert.Equal(1.50m, Calculator.Calculate(etyka));

            etyka.OcenyKontrolizarzadczej[1].UwzglednijPrzyObliczeniach = false;
            Assert.Equal(1.00m, Calculator.Calculate(etyka));
            // Calculate(form) is run again so the goal rows pick up the changed standard. In the
            // fifth row the first point falls from 6 to 1 and the rate from 3.00 to 2.78, and the
            // system rating falls from 3.00 to 2.97.
            Calculator.Calculate(form);

            var etyczne = form.OcenaLaczna.RealizacjaCelowKontroli[4];
            Assert.Equal(new[] { 1, 6, 6, 6, 6 }, etyczne.Punkty);
            Assert.Equal(2.78m, etyczne.WskaznikRealizacjiCelu.Wartosc);
            Assert.Equal(2.97m, form.OcenaLaczna.OcenaSystemuKontroli.Wartosc);
        }

        [Fact]
        public void ConditionsAndTheirBounds()
        {
            // '>' and '<' exclude their bound, while a range includes both ends in either order.
            // Spaces and a percent sign are accepted. A leading minus or a bare number gives no
            // condition (null).
            Assert.False(Condition.Parse(">80").Check(80m));
            Assert.True(Condition.Parse("> 80 %").Check(80.01m));
            Assert.False(Condition.Parse("<50%").Check(50m));
            Assert.True(Condition.Parse("50-80%").Check(50m));
            Assert.True(Condition.Parse("80-50").Check(80m));
            Assert.False(Condition.Parse("50-80").Check(80.01m));
            Assert.Null(Condition.Parse("-5"));
            Assert.Null(Condition.Parse("0"));

            // 4 of 5 is 80 %, the inclusive top of 50-80%, so the level is 2. 0.5 meets '<1', so
            // it is 3. A non-number matches nothing and gives 0. Text answers match regardless of
            // case, so 'TAK' meets 'tak', but a longer answer matches nothing. Empty conditions
            // give 0.
            Assert.Equal(2, Level("<50%", "50-80%", ">80%", null, "4", "5"));
            Assert.Equal(3, Level(">2", "1-2", "<1", "0.5"));
            Assert.Equal(0, Level(">2", "1-2", "<1", "dużo"));
            Assert.Equal(3, Level("nie", "częściowo", "tak", "TAK"));
            Assert.Equal(0, Level("nie", "częściowo", "tak", "tak, w całości"));
            Assert.Equal(0, Level(string.Empty, string.Empty, string.Empty, "1"));
        }

        [Fact]
        public void PercentageWithAZeroDenominatorIsZeroAndWithAMissingOneMatchesNoLevel()
        {
            // 5 over 0 counts as 0 %, which meets '<50%' for level 1. An empty denominator yields
            // no value, so the level is 0.
            Assert.Equal(1, Level("<50%", "50-80%", ">80%", null, "5", "0"));
            Assert.Equal(0, Level("<50%", "50-80%", ">80%", null, "5", string.Empty));
        }

        [Fact]
        public void RatingThresholds()
        {
            // Goal texts: 0 asks for data, 1.504 is not achieved, 1.505 up to 2.5 is partly
            // achieved, and 2.51 is achieved. A value above 3 gets an empty text.
            Assert.Equal("WYPEŁNIJ DANE W ARKUSZU, ABY POZNAĆ STOPIEŃ REALIZACJI CELU", WskaznikRealizacjiCelu.Create(0).Tekst);
            Assert.Equal("CEL NIE ZOSTAŁ ZREALIZOWANY", WskaznikRealizacjiCelu.Create(1.504).Tekst);
            Assert.Equal("CEL ZOSTAŁ CZĘŚCIOWO ZREALIZOWANY", WskaznikRealizacjiCelu.Create(1.505).Tekst);
            Assert.Equal("CEL ZOSTAŁ CZĘŚCIOWO ZREALIZOWANY", WskaznikRealizacjiCelu.Create(2.5).Tekst);
            Assert.Equal("CEL ZOSTAŁ ZREALIZOWANY", WskaznikRealizacjiCelu.Create(2.51).Tekst);
            Assert.Equal(string.Empty, WskaznikRealizacjiCelu.Create(3.01).Tekst);

            // The system rating has its own bands: 1.5 is still the lowest, 2.5 the middle and 3
            // the top, and above 3 the text is empty.
            Assert.StartsWith("WYPEŁNIJ DANE", OcenaSystemuKontroli.Create(0).Tekst);
            Assert.StartsWith("NIE FUNKCJONOWAŁA", OcenaSystemuKontroli.Create(1.5).Tekst);
            Assert.StartsWith("W OGRANICZONYM STOPNIU", OcenaSystemuKontroli.Create(2.5).Tekst);
            Assert.StartsWith("W WYSTARCZAJĄCYM STOPNIU", OcenaSystemuKontroli.Create(3).Tekst);
            Assert.Equal(string.Empty, OcenaSystemuKontroli.Create(3.01).Tekst);
        }
    }
}
