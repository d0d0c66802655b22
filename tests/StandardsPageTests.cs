/*
 * Checks that recalculation driven by the two collection observables follows the indicators: an
 * added indicator is recalculated when its value changes, and a removed one no longer triggers a
 * run. Each calculation increments runs. Sample delivers on a timer thread, so the counter is read
 * through Eventually instead of at once.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading;
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using Prinebex.Features.Helpers;
using Xunit;

namespace Prinebex.Tests
{
    public class StandardsPageTests
    {
        public StandardsPageTests() => ProgramStart.Run();

        /// <summary>
        /// Polls every 20 ms for up to 5 s, then checks once more, so a condition that turns true
        /// at the deadline still passes.
        /// </summary>
        private static bool Eventually(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(5))
                Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void ValueOfAnAddedIndicatorIsRecalculatedAndARemovedOneIsNoLongerWatched()
        {
            var data = new OcenaKontroliZarzadczejKategoria();
            var runs = 0;
            // As CeleStandardyWizardPage.OnEnter subscribes, less the hand-over to the UI thread (no dispatcher runs here).
            Calculator.Calculate(data);
            // Both streams are sampled every 550 ms, so a burst of changes yields at most one
            // calculation per interval for each stream.
            using (data.OcenyKontrolizarzadczej.CollectionItemsChange(p => p.WartoscWskaznika)
                       .Sample(TimeSpan.FromMilliseconds(550))
                       .Subscribe(args => { Calculator.Calculate(data); Interlocked.Increment(ref runs); }))
            using (data.OcenyKontrolizarzadczej.CollectionChanges()
                       .Sample(TimeSpan.FromMilliseconds(550))
                       .Subscribe(args => { Calculator.Calculate(data); Interlocked.Increment(ref runs); }))
            {
                var indicator = new OcenaKontroliZarzadczej { PoziomWskaznika1 = ">2", PoziomWskaznika2 = "1-2", PoziomWskaznika3 = "<1" };
                indicator.SetTypWskaznika();
                data.OcenyKontrolizarzadczej.Add(indicator);
                // Adding an item raises only the collection stream, which gives one run.
                Assert.True(Eventually(() => runs == 1));

                // 0 meets '<1', so the indicator reaches level 3, and as the only one it sets the
                // average to 3.
                indicator.WartoscWskaznika = "0";
                Assert.True(Eventually(() => runs == 2));
                Assert.Equal(3, indicator.UstalonyPoziomWskaznika);
                Assert.Equal(3m, data.SredniPoziomStandardu);

                data.OcenyKontrolizarzadczej.Remove(indicator);
                Assert.True(Eventually(() => runs == 3));
                // After the removal the standard has no indicators and averages 0.
                Assert.Equal(0m, data.SredniPoziomStandardu);

                // The removed item was detached, so this change starts no run. The 1200 ms wait
                // spans two sample intervals.
                indicator.WartoscWskaznika = "5";
                Thread.Sleep(1200);
                Assert.Equal(3, runs);
            }
        }
    }
}
