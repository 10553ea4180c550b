/*
 * Tests CalibrationLibrary and CalibrationCreator on a synthetic 1024-channel spectrum. Covered
 * are peak finding in a channel area, energy polynomials fitted through one to three peaks,
 * conversion between channel and energy, calibrations with their FWHM curves, and the exceptions
 * for bad input. Peaks found with FindPeakInArea get their known energy set before they go into
 * PolinomCalculation.
 */
using System;
using System.Linq;
using CalibrationCalculationLibrary;
using Xunit;

namespace PM1703.Tests
{
    public class CalibrationLibraryTests
    {
        // фон и три гауссовых пика: каналы 20 (59.5 кэВ), 220 (662 кэВ) и 440 (1330 кэВ) при 3 кэВ/канал
        private static int[] Spectrum()
        {
            // Each tuple is centre channel, Gaussian sigma and height. Sigma 7.8 gives an FWHM of
            // 2.355 × 7.8 ≈ 18.4 channels, which the 16..20 check on the 662 keV peak expects.
            var peaks = new[] { (20.0, 2.5, 3000.0), (220.0, 7.8, 1500.0), (440.0, 11.0, 600.0) };
            // The background is 2000·e^(−i/150) plus 20; at channel 220 that is about 461 + 20
            // under a peak height of 1500.
            return Enumerable.Range(0, 1024).Select(i => (int)Math.Round(2000 * Math.Exp(-i / 150.0) + 20
                + peaks.Sum(p => p.Item3 * Math.Exp(-Math.Pow(i - p.Item1, 2) / (2 * p.Item2 * p.Item2))))).ToArray();
        }

        private static CalibrationLibrary Library()
        {
            // Energy coefficients 0, 3, 0 give E = 0 + 3·ch + 0·ch², so channel 220 is 660 keV.
            // Then come FWHM 15 at 59.5 keV and FWHM 55 at 662 keV.
            return new CalibrationLibrary(CalibrationCreator.Create(DetectorType.CsI, 0, 3, 0, 15, 59.5, 55, 662), Spectrum());
        }

        private static PeakInfo Peak(CalibrationLibrary lib, int lo, int hi, double energy)
        {
            var peak = lib.FindPeakInArea(lo, hi);
            peak.Energy = energy;
            return peak;
        }

        [Fact]
        public void FindsPeakAndRecalibratesFromIt()
        {
            var lib = Library();
            var peak = Peak(lib, 190, 250, 662);

            Assert.InRange(peak.Centroide, 219.5, 220.5);
            Assert.InRange(peak.Fwhm, 16, 20);
            Assert.True(peak.LoChannel < 220 && peak.HiChannel > 220);

            // One peak gives a line through zero: A = 0 and B = 662 / centroid, about 3.009 for a
            // centroid at 220.
            var calibration = lib.PolinomCalculation(new[] { peak });
            Assert.Equal(662 / peak.Centroide, calibration.B, 6);
            Assert.Equal(0, calibration.A);

            // узкое окно вдали от нуля при 0.3 кэВ/канал: ширина проверяется у середины окна по энергии
            var fine = new CalibrationLibrary(CalibrationCreator.Create(DetectorType.CsI, 0, 0.3, 0, 15, 59.5, 55, 662), Spectrum());
            Assert.InRange(fine.FindPeakInArea(436, 444).Centroide, 439.5, 440.5);
        }

        [Fact]
        public void CreatesCalibrationsWithTheirFwhmCurves()
        {
            // The FWHM points are given here in the opposite order, yet Energy1 is 59.5, so Create
            // is expected to order them by energy. GetEnergyValue(100) = 3 × 100 = 300.
            var csi = CalibrationCreator.Create(DetectorType.CsI, 0, 3, 0, 55, 662, 15, 59.5);
            Assert.Equal(59.5, csi.Energy1);
            Assert.Equal(15, csi.GetFwhmValue(59.5), 6);
            Assert.Equal(55, csi.GetFwhmValue(662), 6);
            Assert.Equal(3 * 100 + 0, csi.GetEnergyValue(100));

            var nai = CalibrationCreator.Create(DetectorType.NaI, 0, 3, 0, 12, 59.5, 45, 662);
            Assert.Equal(45, nai.GetFwhmValue(662), 6);

            // Two FWHM points at the same energy (662) are rejected. So is a NaI curve whose width
            // at 59.5 keV (55) is larger than its width at 662 keV (15).
            Assert.Throws<ArgumentException>(() => CalibrationCreator.Create(DetectorType.CsI, 0, 3, 0, 15, 662, 55, 662));
            Assert.Throws<ArgumentException>(() => CalibrationCreator.Create(DetectorType.NaI, 0, 3, 0, 55, 59.5, 15, 662));
        }

        [Fact]
        public void PeakSearchFailsOnBadArea()
        {
            var lib = Library();
            // Reversed bounds give ArgumentException. The area 600..700 holds only background,
            // about 14.5 sigma from the peak at 440 (160 / 11), and any exception type is accepted
            // there. An empty spectrum counts as a null argument.
            Assert.Throws<ArgumentException>(() => lib.FindPeakInArea(250, 190));
            Assert.ThrowsAny<Exception>(() => lib.FindPeakInArea(600, 700));
            Assert.Throws<ArgumentNullException>(() => new CalibrationLibrary(CalibrationCreator.Create(DetectorType.CsI, 0, 3, 0, 15, 59.5, 55, 662), new int[0]));
        }

        [Fact]
        public void PolinomFromTwoAndThreePeaks()
        {
            var lib = Library();
            var p0 = Peak(lib, 10, 30, 59.5);
            var p1 = Peak(lib, 190, 250, 662);
            var p2 = Peak(lib, 400, 480, 1330);

            // The peaks are passed out of energy order. Two points fix a straight line, so C stays
            // 0 and both energies come back exactly.
            var two = lib.PolinomCalculation(new[] { p1, p0 });
            Assert.Equal(0, two.C);
            Assert.Equal(59.5, two.GetEnergyValue(p0.Centroide), 6);
            Assert.Equal(662, two.GetEnergyValue(p1.Centroide), 6);

            // Three points also fix the quadratic term, and the curve has to pass through all
            // three.
            var three = lib.PolinomCalculation(new[] { p0, p1, p2 });
            Assert.NotEqual(0, three.C);
            foreach (var p in new[] { p0, p1, p2 })
                Assert.Equal(p.Energy, three.GetEnergyValue(p.Centroide), 6);
        }

        [Fact]
        public void PolinomNeedsOneToThreeDefinedPeaks()
        {
            var lib = Library();
            var p = Peak(lib, 190, 250, 662);
            // Zero peaks, four peaks (even the same peak repeated) and a peak whose energy was
            // never set are all refused.
            Assert.Throws<ArgumentException>(() => lib.PolinomCalculation(new PeakInfo[0]));
            Assert.Throws<ArgumentException>(() => lib.PolinomCalculation(new[] { p, p, p, p }));
            Assert.Throws<ArgumentException>(() => lib.PolinomCalculation(new[] { new PeakInfo() }));
        }

        [Fact]
        public void ConvertsChannelAndEnergyBothWays()
        {
            // With A = 5, B = 3 and C = 0.001, channel 220 maps to 5 + 660 + 48.4 = 713.4 keV, and
            // EnergyToChannel has to return 220 from it to six digits.
            var lib = new CalibrationLibrary(CalibrationCreator.Create(DetectorType.CsI, 5, 3, 0.001, 15, 59.5, 55, 662), Spectrum());
            var energy = lib.ChannelToEnergy(220);
            Assert.Equal(5 + 3 * 220 + 0.001 * 220 * 220, energy, 9);
            Assert.Equal(220, lib.EnergyToChannel(energy), 6);
        }
    }
}
