/*
 * Drives the library's meter classes against a running MileNia emulator over LAN: connect, write
 * settings, monitor, pre-measure and close, then reads the emulator's Param to see what arrived.
 * ConnectWriteAndMonitor runs that sequence for one model. It takes a selector for the card switch
 * that model reports. A last test pairs a meter with the wrong emulator model.
 */
using System;
using MileNia;
using Xunit;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class LibraryEmulatorTests
    {
        /// <summary>
        /// Twelve channels, with 2 to 5 in use: channels 2 and 3 get SCINTI_TLTS and 4 and 5 get
        /// NK, channel 3 gets a BoxNANGX box and channel 5 net ID 1234567.
        /// </summary>
        private static T NewMeter<T>(EmulatorHost host) where T : MeterStaticBase, new()
        {
            var meter = new T { IFType = InterfaceType.LAN };
            meter.IFParam.IpPort = host.Port;
            meter.MainChs = new ListEx<ChMain>(12);
            for (int ch = 0; ch < 12; ch++)
            {
                meter.MainChs[ch].Ch = ch;
                meter.MainChs[ch].Use = ch >= 2 && ch <= 5;
                meter.MainChs[ch].SensorTypeS = ch < 4 ? StaticSensor.SCINTI_TLTS : StaticSensor.NK;
            }
            meter.MainChs[3].BoxType = SwitchBox.BoxNANGX;
            meter.MainChs[5].RenreniaNetID = 1234567;
            meter.SubChs = new ListEx<ChSub>(0);
            meter.ExtChs = new ListEx<ChStatic>(0);
            meter.Switch = new MeterSwitch { DataMem = 1, MemCard = 1 };
            return meter;
        }

        private static void ConnectWriteAndMonitor<T>(string model, Version firmware, Func<MeterParam, int> card) where T : MeterStaticBase, new()
        {
            using (var host = new EmulatorHost(model))
            {
                host.Param.MeasData = -321;
                var meter = NewMeter<T>(host);
                // Every measured value should come back as the emulator's MeasData, -321, and
                // slots outside the monitored range are expected to hold double.MinValue.
                var response = new MeasureResponse(12, 12, 0);
                host.Run(() =>
                {
                    meter.DoConnect();
                    meter.DoWriteSetting();
                    meter.DoMonitor(new[] { 2, 5 }, response);
                    return 0;
                });

                Assert.Equal(firmware, meter.RomVersion);
                // Monitoring 2 to 5 fills main slots 2 to 5. In SubChArray, slot 3 holds -321
                // while slot 4 stays at double.MinValue, as does main slot 6.
                Assert.Equal(new[] { -321.0, -321, -321, -321 }, new ArraySegment<double>(response.MainChArray, 2, 4));
                Assert.Equal(-321, response.SubChArray[3]);
                Assert.Equal(double.MinValue, response.SubChArray[4]);
                Assert.Equal(double.MinValue, response.MainChArray[6]);
                Assert.Equal(StaticSensor.SCINTI_TLTS, host.Param.MainChs[2].SensorTypeS);
                Assert.Equal(StaticSensor.NK, host.Param.MainChs[5].SensorTypeS);
                // The box set on meter channel 3 is expected on emulator channel 9.
                Assert.Equal(SwitchBox.BoxNANGX, host.Param.MainChs[9].BoxType);
                Assert.Equal(1234567, host.Param.MainChs[5].RenreniaNetID);
                Assert.Equal(0, host.Param.DM);
                Assert.Equal(0, card(host.Param));

                // A second monitor call with another range sends that range.
                host.Run(() => { meter.DoMonitor(new[] { 2, 3 }, response); return 0; });
                Assert.Equal(double.MinValue, response.MainChArray[4]);

                host.Run(() => { meter.DoPreMeasurement(); meter.DoClose(); return 0; });

                // Both switches read 0 after writing settings and 1 only after DoPreMeasurement
                // and DoClose, matching the DataMem and MemCard values of 1 set in NewMeter.
                Assert.Equal(1, host.Param.DM);
                Assert.Equal(1, card(host.Param));
            }
        }

        [Fact]
        public void Tds530ConnectsWritesAndMonitors()
        {
            ConnectWriteAndMonitor<MeterTds530>("TDS-530", new Version(1, 3, 4), p => p.CF);
        }

        [Fact]
        public void Tds540ConnectsWritesAndMonitors()
        {
            ConnectWriteAndMonitor<MeterTds540>("TDS-540", new Version(1, 2, 0), p => p.SD);
        }

        [Fact]
        public void OtherModelIsRefusedOnConnect()
        {
            using (var host = new EmulatorHost("TDS-530"))
            {
                var meter = NewMeter<MeterTds540>(host);
                string message = host.Run(() => Record.Exception(() => meter.DoConnect()).Message);

                // Connecting a TDS-540 meter to the TDS-530 emulator throws with this message and
                // leaves IsEnableInterface false.
                Assert.Equal("TDS-540 以外的測量器被選擇", message);
                Assert.False(meter.IsEnableInterface);
            }
        }
    }
}
