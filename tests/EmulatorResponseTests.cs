/*
 * Drives both emulator models straight through CreateResponse, with no socket or window, and
 * checks the exact reply text for each command. Ask sends its commands in order and keeps only the
 * last reply, so the earlier commands serve as setup that changes the emulator's Param. Each test
 * takes fresh emulators from BothModels, which builds both from one MeterParam.
 */
using System.IO;
using MileNia;
using Xunit;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class EmulatorResponseTests
    {
        /// <summary>
        /// Reply that ends a successful command: END padded with spaces to ten characters, then
        /// CRLF.
        /// </summary>
        private const string End = "END       \r\n";

        private static EmulatBase[] BothModels()
        {
            var param = EmulatorHost.NewParam();
            return new EmulatBase[] { new EmulatTds530(param), new EmulatTds540(param) };
        }

        private static string Ask(EmulatBase emulator, params string[] commands)
        {
            string reply = null;
            foreach (var command in commands)
            {
                reply = emulator.CreateResponse(command + "\r\n");
            }
            return reply;
        }

        [Fact]
        public void CommandsAreAnsweredOrRefusedWithTheirErrorCodes()
        {
            foreach (var emulator in BothModels())
            {
                // Both models give the same codes: QQ gets ERR-51, BX9 and SS99 get ERR-52, and
                // FHx and a bare S get ERR-92, while SP 1 is accepted and stored in Param.SP.
                Assert.Equal(End, Ask(emulator, "SP 1"));
                Assert.Equal(1, emulator.Param.SP);
                Assert.Equal("ERR-51\r\n", Ask(emulator, "QQ"));
                Assert.Equal("ERR-52\r\n", Ask(emulator, "BX9"));
                Assert.Equal("ERR-52\r\n", Ask(emulator, "SS99"));
                Assert.Equal("ERR-92\r\n", Ask(emulator, "FHx"));
                Assert.Equal("ERR-92\r\n", Ask(emulator, "S"));
            }
        }

        [Fact]
        public void SettingCommandsFillTheChannelRange()
        {
            var emulator = BothModels()[0];
            // FM and TO set the channel range 10 to 12 that the later BX, SS and LD commands apply
            // to, and SI then gives channel 011 the net ID 1234.
            Ask(emulator, "FM10", "TO12", "BX1", "SS2", "LD1", "SI011,0001234");

            Assert.Equal(SwitchBox.BoxNK, emulator.Param.MainChs[12].BoxType);
            // Channel 13 lies past TO12 and stays unchanged, so the range includes its end and
            // nothing beyond it.
            Assert.Equal(SwitchBox.Nothing, emulator.Param.MainChs[13].BoxType);
            Assert.Equal(StaticSensor.SCINTI_TLTS, emulator.Param.MainChs[10].SensorTypeS);
            Assert.Equal(MajorMode.Count, emulator.Param.MainChs[11].MajorType);
            Assert.Equal(1234, emulator.Param.MainChs[11].RenreniaNetID);
            Assert.Equal(End, Ask(emulator, "SS1"));
            Assert.Equal(StaticSensor.NONE, emulator.Param.MainChs[10].SensorTypeS);
        }

        [Fact]
        public void Tds530ListsTwoRowsForEachScintiChannel()
        {
            var emulator = BothModels()[0];
            // Channel 2 is set with SS3 and LD1 and channel 3 with SS8 and LD0, then FH2 and LH3
            // limit the listed channels to 2 and 3.
            Ask(emulator, "FM2", "TO2", "SS3", "LD1", "FM3", "TO3", "SS8", "LD0", "SEC1-1", "SEC8-1", "FH2", "LH3", "ME");

            Assert.Equal("D002:0+0001000\r\nD002:1+0001000\r\nM003  +0001000\r\n" + End, Ask(emulator, "ST"));
            Assert.Equal("I002:0+0001000\r\nI002:1+0001000\r\nI003  +0001000\r\n" + End, Ask(emulator, "IT"));
            Assert.Equal("Z002:0+0000160\r\nZ002:1+0000160\r\nZ003  +0000160\r\n" + End, Ask(emulator, "CK0"));
            // CK6 lists only row :1 of channel 2 plus channel 3, while ST, IT and CK0 list both
            // rows of channel 2.
            Assert.Equal("B002:1     OK \r\nB003       OK \r\n" + End, Ask(emulator, "CK6"));
            Ask(emulator, "MH1,2,1");
            // After MH1,2,1, MQ1 returns just the single row D002:1, while MQ10 is refused.
            Assert.Equal("D002:1+0001000\r\n", Ask(emulator, "MQ1"));
            Assert.Equal("ERR-52\r\n", Ask(emulator, "MQ10"));
            // Switching to SEC8-2 turns ST output into bare comma-separated values without channel
            // labels.
            Assert.Equal("+0001000," + "+0001000," + End, Ask(emulator, "SEC8-2", "ST"));
        }

        [Fact]
        public void Tds540RefusesMeasuringUntilItsFormatIsSet()
        {
            var emulator = BothModels()[1];
            Ask(emulator, "FM4", "TO4", "SS4", "FH4", "LH5", "SEC1-1");

            // On the TDS-540, SEC1-1 alone leaves ST and MQ refused with ERR-92, and they answer
            // only after SEC8-1.
            Assert.Equal("ERR-92\r\n", Ask(emulator, "ST"));
            Assert.Equal("ERR-92\r\n", Ask(emulator, "MQ"));
            Ask(emulator, "SEC8-1");
            Assert.Equal("D004:0+0001000\r\nD004:1+0001000\r\nD005  +0001000\r\n" + End, Ask(emulator, "ST"));
            Assert.Equal("I004:0+0001000\r\nI004:1+0001000\r\nI005  +0001000\r\n" + End, Ask(emulator, "IT"));
            Assert.Equal("S004:0+0000000\r\nS004:1+0000000\r\nS005  +0000000\r\n" + End, Ask(emulator, "CK1"));
            Ask(emulator, "MH0,4");
            Assert.Equal("D004:0+0001000\r\n", Ask(emulator, "MQ"));
            Assert.StartsWith("20", Ask(emulator, "SEC9-1", "ST"));
        }

        [Fact]
        public void MeasuredValueIsShownForEachResultType()
        {
            var emulator = BothModels()[0];
            Ask(emulator, "SEC8-2");
            // Index i is cast to MeasResultType, so these texts follow the enum's numeric order;
            // index 0 shows -12.5 as -00012.5, eight characters including the sign.
            var expected = new[] { "-00012.5", "+*******", "-*******", "********", "--------", "****I***", "!!!!!!!!" };
            emulator.Param.MeasData = -12.5;
            for (int i = 0; i < expected.Length; i++)
            {
                emulator.Param.ResultType = (MeasResultType)i;
                Assert.Equal(expected[i] + "\r\n", Ask(emulator, "MQ"));
            }
            emulator.Param.ResultType = MeasResultType.Normal;
            // The field holds eight characters, so ±10000000 comes back as a sign plus asterisks,
            // the same text as types 1 and 2.
            emulator.Param.MeasData = 10000000;
            Assert.Equal("+*******\r\n", Ask(emulator, "MQ"));
            emulator.Param.MeasData = -10000000;
            Assert.Equal("-*******\r\n", Ask(emulator, "MQ"));
        }

        [Fact]
        public void DataFolderFilesAreListedReadAndKeptInside()
        {
            var emulator = BothModels()[0];
            string folder = Path.Combine(Path.GetTempPath(), "milenia-data");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "run1.csv"), "1,2,3\r\n");
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "outside.csv"), "secret");
            emulator.Param.PathDM = folder;
            emulator.Param.PathMC = folder;

            Assert.StartsWith("run1.csv ", Ask(emulator, "LS23"));
            // run1.csv holds 1,2,3 plus CRLF, which is seven bytes, the size the listing reports.
            Assert.EndsWith(" 7 bytes\r\n" + End, Ask(emulator, "LS23"));
            Assert.Equal("1,2,3\r\n", Ask(emulator, "RD0,run1.csv"));
            Assert.Equal("ERR-52\r\n", Ask(emulator, "RD0,..\\outside.csv"));
            Assert.Equal("ERR-52\r\n", Ask(emulator, "DE1,..\\outside.csv"));
            // The refused delete leaves the outside file in place, while DE1 on a name inside the
            // folder removes the file and empties the next listing.
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "outside.csv")));
            Assert.Equal(End, Ask(emulator, "DE1,run1.csv"));
            Assert.Equal(End, Ask(emulator, "LS23"));
        }
    }
}
