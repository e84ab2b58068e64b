/*
 * Checks MileNia's main window end to end: a TCP client gets the chosen model's replies, grid
 * edits and pastes land in the main channels, and a settings file round trip keeps its values. The
 * first two tests go through EmulatorHost and read results back from host.Param. The client work
 * runs in host.Run so the window keeps pumping while that thread blocks.
 */
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using MileNia;
using Xunit;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Tests
{
    public class FormMainTests
    {
        [Fact]
        public void ClientGetsTheChosenModelsRepliesOverTcp()
        {
            using (var host = new EmulatorHost("TDS-540"))
            {
                string replies = host.Run(() =>
                {
                    using (var client = new TcpClient("127.0.0.1", host.Port))
                    using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                    {
                        var text = new StringBuilder();
                        foreach (var command in new[] { "VS", "FH2", "LH3" })
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(command + "\r\n");
                            client.GetStream().Write(bytes, 0, bytes.Length);
                            string line;
                            // A reply may span several lines, and reading stops at the line
                            // starting with END, so three commands leave three END lines, each
                            // line followed by a bar.
                            do
                            {
                                line = reader.ReadLine();
                                text.Append(line).Append('|');
                            } while (!line.StartsWith("END"));
                        }
                        return text.ToString();
                    }
                });

                Assert.StartsWith("TDS-540 Version.|", replies);
                Assert.Contains("MAIN Ver1.2A", replies);
                Assert.EndsWith("END       |END       |END       |", replies);
                // FH2 and LH3 sent over TCP change FCH and LCH in the running emulator's
                // parameters.
                Assert.Equal(2, host.Param.FCH);
                Assert.Equal(3, host.Param.LCH);
            }
        }

        /// <summary>
        /// Subclass that reaches the view's protected grid and CreateValue, so cells can be filled
        /// with values parsed as the view itself parses them.
        /// </summary>
        private class ViewProbe : ViewMainCh
        {
            public ViewProbe(FormMain parent) : base(parent) { }
            public DataGridView Grid => dataGridView;
            public object Value(string column, string text) => CreateValue(column, text);
        }

        [Fact]
        public void GridCellsArePushedIntoTheMainChannels()
        {
            using (var host = new EmulatorHost("TDS-530"))
            {
                var view = new ViewProbe(host.Form);
                view.Grid.RowCount = 10;
                var columns = view.Grid.Columns.Cast<DataGridViewColumn>().ToDictionary(c => c.Name, c => c.Index);

                // The test calls nothing after setting cell values, so each change reaches
                // MainChs[4] through the grid alone.
                view.Grid[columns["tsmiBoxType"], 4].Value = view.Value("tsmiBoxType", "BoxNK");
                view.Grid[columns["tsmiSensorS"], 4].Value = view.Value("tsmiSensorS", "RENRENIA");
                // The leading zeros are parsed away, giving net ID 42.
                view.Grid[columns["RenreniaNetID"], 4].Value = view.Value("RenreniaNetID", "0000042");
                // Checking the tsmiDirect cell gives the channel MajorMode.DirectMain.
                view.Grid[columns["tsmiDirect"], 4].Value = true;

                ChMain ch = host.Param.MainChs[4];
                Assert.Equal(SwitchBox.BoxNK, ch.BoxType);
                Assert.Equal(StaticSensor.RENRENIA, ch.SensorTypeS);
                Assert.Equal(42, ch.RenreniaNetID);
                Assert.Equal(MajorMode.DirectMain, ch.MajorType);
                // CreateValue returns null for sensor text with no matching member and for a net
                // ID that is not a number.
                Assert.Null(view.Value("tsmiSensorS", "NOSUCH"));
                Assert.Null(view.Value("RenreniaNetID", "abc"));

                // A spreadsheet's copy ends with a line break; it tiles one row, not a row and an empty one.
                view.Grid.ClearSelection();
                for (int row = 1; row <= 3; row++)
                {
                    view.Grid[columns["RenreniaNetID"], row].Selected = true;
                }
                // Three cells in rows 1 to 3 are selected and one value is pasted, so DoPaste
                // repeats that value down the selection.
                Clipboard.SetText("11\r\n");
                view.DoPaste();
                Assert.Equal(new[] { 11, 11, 11 }, host.Param.MainChs.Skip(1).Take(3).Select(c => c.RenreniaNetID));
            }
        }

        [Fact]
        public void MeterParamFileKeepsItsResultType()
        {
            // The file records the program's version, which decides whether ResultType is read.
            Function.AppAssembly = typeof(FormMain).Assembly;
            var param = new MeterParam();
            param.ResultType = MeasResultType.BoxSignal;
            param.MeasData = -12.5;
            param.MainChs[7].SensorTypeS = StaticSensor.NT;
            param.IFParam.IpPort = 7123;
            string path = Path.GetTempFileName();
            param.WriteFile(path);

            // Channel 7's sensor, the port, MeasData and ResultType all come back from the temp
            // file, and the channel count equals CountMainCh.
            var read = new MeterParam();
            read.ReadFile(path);

            Assert.Equal(MeasResultType.BoxSignal, read.ResultType);
            Assert.Equal(-12.5, read.MeasData);
            Assert.Equal(StaticSensor.NT, read.MainChs[7].SensorTypeS);
            Assert.Equal(7123, read.IFParam.IpPort);
            Assert.Equal(MeterParam.CountMainCh, read.MainChs.Count);
        }
    }
}
