/*
 * Checks MeterTds530's cloning and copying, the marking of channels in use, and the number and
 * name each channel kind reports.
 */
using Xunit;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class MeterSettingsTests
    {
        private static MeterTds530 NewMeter()
        {
            var meter = new MeterTds530();
            meter.MainChs = new ListEx<ChMain>(5);
            for (int i = 0; i < meter.MainChs.Count; i++)
            {
                meter.MainChs[i].Ch = i;
            }
            meter.SubChs = new ListEx<ChSub>(2);
            meter.SubChs[1].Ch = 1;
            meter.ExtChs = new ListEx<ChStatic>(0);
            meter.Switch = new MeterSwitch();
            return meter;
        }

        [Fact]
        public void CloneAndCopyKeepChannelListsApart()
        {
            var meter = NewMeter();
            var clone = (MeterTds530)meter.Clone();
            var copy = new MeterTds530();
            copy.Copy(meter);

            // Changes made after Clone and Copy to channels, IFParam and Switch must not show on
            // the source, so these are separate objects.
            clone.MainChs[2].SensorTypeS = StaticSensor.NK;
            copy.MainChs[2].SensorTypeS = StaticSensor.NT;
            clone.IFParam.IpPort = 1;
            clone.Switch.DataMem = 1;

            Assert.Equal(StaticSensor.Nothing, meter.MainChs[2].SensorTypeS);
            Assert.Equal(StaticSensor.NK, clone.MainChs[2].SensorTypeS);
            // 7000 is the port a new meter starts with; only the clone was set to 1.
            Assert.Equal(7000, meter.IFParam.IpPort);
            Assert.Equal(0, meter.Switch.DataMem);
            Assert.Equal(5, copy.MainChs.Count);
            Assert.NotSame(meter.SubChs, copy.SubChs);
        }

        [Fact]
        public void AddUseMarksOnlyTheNamedChannels()
        {
            var meter = NewMeter();
            // Channel 99 is not among the five main channels and is skipped without error, so only
            // main channels 1 and 3 and sub channel 1 become used.
            meter.AddUse(new[] { 1, 3, 99 }, new[] { 1 }, new int[0]);

            Assert.Equal(new[] { false, true, false, true, false }, meter.MainChs.ConvertAll(c => c.Use).ToArray());
            Assert.False(meter.SubChs[0].Use);
            Assert.True(meter.SubChs[1].Use);
        }

        [Fact]
        public void EachChannelKindHasItsOwnNameAndNumber()
        {
            ChStatic[] chs = { new ChMain { Ch = 5 }, new ChSub { Ch = 5 }, new ChStatic { Ch = 5 }, new ChDataNo { Ch = 5 } };

            // Main channels use their own number, while sub, external and data-number channels add
            // 2000, 3000 and 4000, so channel 5 gives 2005, 3005 and 4005.
            Assert.Equal(new[] { 5, 2005, 3005, 4005 }, System.Array.ConvertAll(chs, c => c.UniqueNumber));
            Assert.Equal(new[] { "主通道5", "子通道5", "外部通道5", "数据号码5" }, System.Array.ConvertAll(chs, c => c.UniqueName));
        }
    }
}
