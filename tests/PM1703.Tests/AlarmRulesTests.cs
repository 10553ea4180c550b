/*
 * Checks the alarm rules by feeding identical records through Algorithm.CheckAlarmForTest. Each
 * record holds one spectrum and one neutron gross count. The tests look at which record first
 * gives an alarm, and at its category, light colour, ID and detector reference. Every threshold
 * except the one under test is left at High, so an alarm can be traced to that rule.
 */
using System.Collections.Generic;
using System.Linq;
using PM1703ReplayTools;
using PM1703ReplayTools.ANSI;
using Xunit;

namespace PM1703.Tests
{
    public class AlarmRulesTests
    {
        private const int High = 10000;

        // пороги: wCs_2L, wCs2, wCs, wCo60_2L, wCo602, wCo60, wCo57, wBax, wBa8X, wBa8S, wBa, wAm, porog_N
        private static Algorithm Algorithm(int wCs = High, int porogN = High)
        {
            return new Algorithm(High, High, wCs, High, High, High, High, High, High, High, High, High, porogN, new ushort[6]);
        }

        /// <summary>
        /// Records are numbered from 1, so list index i-1 belongs to record i and to spectrum
        /// "s"+i. The windows become ChannelData joined by spaces, e.g. {0, 20, 100, 15, 2, 0}
        /// gives "0 20 100 15 2 0".
        /// </summary>
        private static List<Alarm> Feed(Algorithm algorithm, int count, ushort[] windows, int neutrons = 0)
        {
            return Enumerable.Range(1, count).Select(i => algorithm.CheckAlarmForTest(i,
                    new Spectrum { ID = "s" + i, DetectorInformationReference = "gdr-1", ChannelData = string.Join(" ", windows) },
                    new GrossCounts { ID = "g" + i, DetectorInformationReference = "ndr-1", CountData = neutrons.ToString() }))
                .ToList();
        }

        [Fact]
        public void NeutronAlarmComesWhenTwoRecordsTwoSecondsApartReachPorogN()
        {
            // With 3 neutrons per record and porog_N 6, the first eight records stay silent and
            // the ninth alarms (3 + 3 = 6). With porog_N 7, none of nine records alarms.
            var alarms = Feed(Algorithm(porogN: 6), 9, new ushort[6], 3);
            Assert.All(alarms.Take(8), Assert.Null);
            Assert.Equal(AlarmCategory.Neutron, alarms[8].Category);
            Assert.Equal(AlarmLightColor.Blue, alarms[8].LightColor);
            Assert.Equal("A-9", alarms[8].ID);
            Assert.Equal("ndr-1", alarms[8].DetectorInformationReferences);

            Assert.All(Feed(Algorithm(porogN: 7), 9, new ushort[6], 3), Assert.Null);
        }

        [Fact]
        public void GammaAlarmComesWhenWindowSumPassesThreshold()
        {
            var counts = new ushort[] { 0, 20, 100, 15, 2, 0 };
            // These windows add up to 137 per record. The boundary lies between wCs 230, where
            // none of twelve records alarms, and 229, where the ninth does.
            Assert.All(Feed(Algorithm(wCs: 230), 12, counts), Assert.Null);

            var alarms = Feed(Algorithm(wCs: 229), 12, counts);
            Assert.Equal(AlarmCategory.Gamma, alarms[8].Category);
            Assert.Equal(AlarmLightColor.Yellow, alarms[8].LightColor);
            Assert.Equal("s9", alarms[8].Description.Split('\'')[1]);
        }

        [Fact]
        public void ColourIsDecidedAfterTwentyAlarms()
        {
            // Cs-137: доля окна 3 к окну 2 в пределах 0.08..0.25 -> зелёный
            var green = Feed(Algorithm(wCs: 100), 28, new ushort[] { 0, 20, 100, 15, 2, 0 });
            // If the first alarm comes at the ninth record, as in the gamma test, record 27 is the
            // nineteenth alarm and still yellow. Record 28 is the twentieth, where the colour is
            // decided: 15 / 100 = 0.15 lies inside 0.08..0.25.
            Assert.Equal(AlarmLightColor.Yellow, green[26].LightColor);
            Assert.Equal(AlarmLightColor.Green, green[27].LightColor);

            // большая общая скорость счёта -> красный
            var red = Feed(Algorithm(wCs: 100), 28, new ushort[] { 0, 100, 300, 60, 10, 0 });
            // 60 / 300 = 0.2 is inside the ratio range, so red here comes from the total of 470
            // counts per record against 137 in the green case.
            Assert.Equal(AlarmLightColor.Red, red[27].LightColor);

            // вне пределов доли окон -> красный
            var other = Feed(Algorithm(wCs: 100), 28, new ushort[] { 0, 20, 100, 40, 2, 0 });
            // 40 / 100 = 0.4 lies above 0.25, with a total of 162, close to the green case.
            Assert.Equal(AlarmLightColor.Red, other[27].LightColor);
        }
    }
}
