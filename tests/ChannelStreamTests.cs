/*
 * Round-trips channel lists and a meter's link settings through a MemoryStream, and checks that
 * what ReadStream rebuilds matches what WriteStream wrote. The list test sends each channel kind
 * through the shared RoundTrip helper. It then compares every public ChMain property by
 * reflection, so a property that is written but not read, or read but not written, fails here.
 */
using System;
using System.IO;
using Xunit;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class ChannelStreamTests
    {
        private static readonly Version Ver = new Version(1, 0, 0, 0);

        private static ListEx<T> RoundTrip<T>(ListEx<T> source) where T : ICloneable, Extensions.IStreamRW, new()
        {
            using (var stream = new MemoryStream())
            {
                source.WriteStream(stream);
                stream.Position = 0;
                // The read target starts with 5 items, yet the test expects Count 2 for a two-item
                // source, so ReadStream takes the count from the stream rather than keeping this
                // one.
                var read = new ListEx<T>(5);
                read.ReadStream(stream, Ver);
                // Position equal to Length shows the reader used exactly the bytes the writer
                // produced: it neither stopped short nor needed more.
                Assert.Equal(stream.Length, stream.Position);
                return read;
            }
        }

        [Fact]
        public void ChannelListsKeepEveryFieldThroughAStream()
        {
            // Item 0 is left at its defaults so the reflection loop also checks that unset values
            // survive, while item 1 sets a value for each field.
            var mains = new ListEx<ChMain>(2);
            mains[1].Ch = 7;
            mains[1].Use = true;
            mains[1].Name = "CH7";
            mains[1].Unit = "V";
            mains[1].Point = 3;
            mains[1].LimitUp = 1.5;
            mains[1].LimitLow = -2.5;
            mains[1].Coeff = 2;
            mains[1].Offset = 0.25;
            mains[1].BoxType = SwitchBox.BoxNANGX;
            mains[1].SensorTypeS = StaticSensor.RENRENIA;
            mains[1].RenreniaNetID = 1234;
            mains[1].MajorType = MajorMode.Direct;
            mains[1].LPFVal = 10.5F;
            mains[1].HPFVal = 0.5F;
            mains[1].IntRJC = false;
            var subs = new ListEx<ChSub>(1);
            subs[0].Ch = 3;
            subs[0].Coeff = 4;
            var nos = new ListEx<ChDataNo>(1);
            nos[0].Function = "CH1+CH2";
            nos[0].Name = "sum";

            var readMains = RoundTrip(mains);
            var readSubs = RoundTrip(subs);
            var readNos = RoundTrip(nos);

            Assert.Equal(2, readMains.Count);
            foreach (var prop in typeof(ChMain).GetProperties())
            {
                Assert.Equal(prop.GetValue(mains[0]), prop.GetValue(readMains[0]));
                Assert.Equal(prop.GetValue(mains[1]), prop.GetValue(readMains[1]));
            }
            Assert.Equal(StaticSensor.Nothing, readMains[0].SensorTypeS);
            Assert.Equal(3, readSubs[0].Ch);
            Assert.Equal(4, readSubs[0].Coeff);
            // Offset was never set on the sub channel, so double.MaxValue is the default value
            // coming back through the stream.
            Assert.Equal(double.MaxValue, readSubs[0].Offset);
            Assert.Equal("CH1+CH2", readNos[0].Function);
            Assert.Equal("sum", readNos[0].Name);
        }

        [Fact]
        public void MeterLinkSettingsComeBackFromAStream()
        {
            // Only the interface type and the four IFParam link fields are compared after the
            // read.
            var meter = new MeterTds540 { IFType = InterfaceType.RS232C };
            meter.IFParam.IpAddress = "10.1.2.3";
            meter.IFParam.IpPort = 7100;
            meter.IFParam.ComPort = "COM4";
            meter.IFParam.BaudRate = 38400;
            var read = new MeterTds540();
            using (var stream = new MemoryStream())
            {
                meter.WriteStream(stream);
                stream.Position = 0;
                read.ReadStream(stream, Ver);
            }

            Assert.Equal(InterfaceType.RS232C, read.IFType);
            Assert.Equal("10.1.2.3", read.IFParam.IpAddress);
            Assert.Equal(7100, read.IFParam.IpPort);
            Assert.Equal("COM4", read.IFParam.ComPort);
            Assert.Equal(38400, read.IFParam.BaudRate);
        }
    }
}
