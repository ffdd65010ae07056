/*
 * Tests a noise data object that holds broadband and octave-band bins keyed by wind speed. Bins
 * are added one speed at a time and come back sorted by speed. Broadband levels are set by speed,
 * and octave levels through a "speed|frequency" key. Each new octave bin starts with eight bands
 * from 63 to 8000 at level zero. Duplicate or unknown speeds change nothing, and a negative
 * reference height is not taken.
 */
using System;
using System.Linq;
using SystemFrameworks.DataObject;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Noise levels per wind-speed bin, broadband and per octave band. </summary>
    public class NoiseDataTests
    {
        [Fact]
        public void BinsComeBackSortedBySpeedWithTheLevelsSetForThem()
        {
            var noise = new NoiseDataObject();
            // The speeds are added out of order; each Add returns true for a speed that is not
            // there yet.
            foreach (double speed in new[] { 10, 6, 8 })
                Assert.True(noise.AddBbBin(speed) && noise.AddOctBin(speed));
            noise.SetBbValue(8, 101.5);
            // The key joins speed and frequency with "|", so "8|500" sets the 500 band of the
            // speed-8 bin.
            noise.SetOctValue("8|500", 92);
            noise.SetOctValue("10|63", 80);
            // A reference height of zero is accepted.
            noise.ReferenceHeightBroad = 0;

            // The bins come back sorted as 6, 8, 10, and levels that were never set stay 0.
            Assert.Equal(new[] { "6 0", "8 101.5", "10 0" }, noise.BbBins.Select(b => b.Speed + " " + b.PowerLevel));
            Assert.Equal(new[] { 6.0, 8, 10 }, noise.OctBins.Select(b => b.Speed));
            Assert.Equal(new[] { 63, 125, 250, 500, 1000, 2000, 4000, 8000 }, noise.OctBins[1].PowerLevels.Keys);
            Assert.Equal(new[] { 0, 0, 0, 92.0, 0, 0, 0, 0 }, noise.OctBins[1].PowerLevels.Values);
            // The 63 level set for speed 10 lands in the third bin only; the speed-8 bin keeps 0
            // there.
            Assert.Equal((80.0, 0.0, 0.0), (noise.OctBins[2].PowerLevels[63], noise.OctBins[1].PowerLevels[63], noise.ReferenceHeightBroad));
        }

        [Fact]
        public void DuplicateAndUnknownSpeedsChangeNothing()
        {
            var noise = new NoiseDataObject();
            noise.AddBbBin(8);
            noise.AddOctBin(8);
            noise.SetBbValue(8, 100);
            noise.SetOctValue("8|125", 90);
            // The negative reference height is not taken; the assert below reads 10.
            noise.ReferenceHeightBroad = -1;

            // A second add for a speed that already exists returns false and leaves a single bin.
            Assert.False(noise.AddBbBin(8) || noise.AddOctBin(8));
            // Setting or removing at speed 9, which has no bin, changes nothing and does not
            // throw.
            noise.SetBbValue(9, 50);
            noise.SetOctValue("9|125", 50);
            noise.RemoveBbBin(9);
            noise.RemoveOctBin(9);
            Assert.Equal((1, 100.0, 1, 90.0, 10.0), (noise.BbBins.Count, noise.BbBins[0].PowerLevel,
                noise.OctBins.Count, noise.OctBins[0].PowerLevels[125], noise.ReferenceHeightBroad));

            // A frequency outside the eight default bands is added as a ninth band rather than
            // refused.
            noise.SetOctValue("8|16000", 70);
            Assert.Equal(9, noise.OctBins[0].PowerLevels.Count);
            // A key without the "|" separator throws FormatException.
            Assert.Throws<FormatException>(() => noise.SetOctValue("8-500", 1));
            noise.RemoveBbBin(8);
            noise.RemoveOctBin(8);
            Assert.Empty(noise.BbBins.Concat<object>(noise.OctBins));
        }
    }
}
