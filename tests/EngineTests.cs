/*
 * Exercises the engine's static entry points: start-up status, median renko building in both
 * variants, bar time ordering and chart refresh. xUnit builds a new instance per test, so the
 * engine is initialized before each one.
 */
using System.Linq;
using SOLLEVAN;
using Xunit;

namespace CustomCharting.Tests
{
    public class EngineTests
    {
        public EngineTests()
        {
            CustomChartingEngine.InitializeEngine();
        }

        [Fact]
        public void StartsAndReportsStatus()
        {
            Assert.Equal("20141008.3", CustomChartingEngine.GetDLLVerA(0));
            Assert.Equal(0, CustomChartingEngine.CheckInitDLL());
            Assert.True(CustomChartingEngine.CheckReadyStatus());
        }

        // Previous reverses at p's Open: fewer bars, and m is the first bar down.
        [Theory]
        [InlineData(false, 3, 115, 0)]
        [InlineData(true, 2, 125, 7)]
        public void BuildsMedianRenkoBars(bool previous, int bars, double mHigh, double mVolume)
        {
            double[] p = new double[5], m = new double[5], c = new double[5];
            int Feed(double size, double retrace, int newbar, params double[] bar) => previous
                ? CustomChartingEngine.ProcessHistoryBar4PreviousRenkoMedian(bar, 5, p, 5, m, 5, c, 5, size, retrace, newbar)
                : CustomChartingEngine.ProcessHistoryBar4SymetricalRenkoMedian(bar, 5, p, 5, m, 5, c, 5, size, retrace, newbar);
            // Size 10 and retrace 0.5 turn the rise to 125 into bricks closing at 110, 115, 120
            // and 125, each opening halfway back. Then c opens at 120 and holds volume 7.
            Assert.Equal(4, Feed(10, 0.5, 1, 100, 95, 125, 120, 7));
            Assert.Equal(1, CustomChartingEngine.MedianRenkoCondition(4));
            Assert.Equal(new double[] { 110, 110, 120, 120, 0, 115, 115, 125, 125, 0, 120, 120, 125, 120, 7 }, m.Concat(p).Concat(c));
            // Symmetrical needs a drop of 10 below c's Open and closes 110, 105 and 100. Previous
            // opens at p's Open of 115 and closes 105 and 100, so m keeps high 125 and volume 7.
            Assert.Equal(bars, Feed(10, 0.5, 1, 120, 100, 121, 101, 4));
            Assert.Equal(2, CustomChartingEngine.MedianRenkoCondition(bars));
            Assert.Equal(new double[] { 115, 105, mHigh, 105, mVolume, 110, 100, 110, 100, 0, 105, 100, 105, 101, 4 }, m.Concat(p).Concat(c));
            // Bad sizes return -1; an updated bar feeds its Close only.
            Assert.Equal(-1, Feed(0, 0.5, 0, 0, 0, 0, 95, 0));
            Assert.Equal(-1, Feed(10, 1, 0, 0, 0, 0, 95, 0));
            Assert.Equal(-1, CustomChartingEngine.MedianRenkoCondition(-1));
            // Only the Close of 95 counts here. It sits exactly one brick below the open in both
            // variants, completing one bar.
            Assert.Equal(1, Feed(10, 0.5, 0, 0, 0, 0, 95, 0));
        }

        [Fact]
        public void BarTimesAlwaysRise()
        {
            Assert.Equal(200u, CustomChartingEngine.UpdateT(100, 200));
            // A bar time not past the last one becomes the last plus one.
            Assert.Equal(101u, CustomChartingEngine.UpdateT(100, 100));
        }

        [Fact]
        public void RefreshesTheChartWindow()
        {
            Assert.Equal(1, CustomChartingEngine.UpdateDW(42));
            Assert.Equal(0, CustomChartingEngine.UpdateDW(0));
        }
    }
}
