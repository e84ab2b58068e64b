/*
 * Command-line example that builds a TDS-530 or TDS-540 meter object, sets it up for LAN, enables
 * a range of main channels, then connects, writes the settings, takes one monitor reading and
 * closes. Any exception, including one from missing or unparsable arguments, is printed and gives
 * exit code 1, while a full run returns 0.
 */
using System;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace Example
{
    /// <summary>
    /// Connects to a logger, writes its settings and prints one monitor reading of each used
    /// main channel. Arguments: model (TDS-530 or TDS-540), IP address, port, first and last
    /// channel.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                MeterStaticBase meter;
                switch (args[0])
                {
                    case "TDS-530": meter = new MeterTds530(); break;
                    case "TDS-540": meter = new MeterTds540(); break;
                    default: throw new ArgumentException("unknown model " + args[0]);
                }
                meter.IFType = InterfaceType.LAN;
                meter.IFParam.IpAddress = args[1];
                meter.IFParam.IpPort = int.Parse(args[2]);
                int from = int.Parse(args[3]);
                int to = int.Parse(args[4]);

                // Channels 0 through to are created so that the list index equals the channel
                // number, and those below from keep Use false. With from 2 and to 4, five entries
                // are made and only 2, 3 and 4 are used.
                meter.MainChs = new ListEx<ChMain>(to + 1);
                for (int ch = 0; ch <= to; ch++)
                {
                    meter.MainChs[ch].Ch = ch;
                    meter.MainChs[ch].Use = ch >= from;
                }
                meter.SubChs = new ListEx<ChSub>(0);
                meter.ExtChs = new ListEx<ChStatic>(0);
                meter.Switch = new MeterSwitch();

                meter.DoConnect();
                Console.WriteLine("{0} firmware {1}", meter.Name, meter.RomVersion);
                meter.DoWriteSetting();
                // Sized to+1 so that response.MainChArray can be indexed directly by channel
                // number in the loop below.
                var response = new MeasureResponse(to + 1, to + 1, 0);
                meter.DoMonitor(new[] { from, to }, response);
                for (int ch = from; ch <= to; ch++)
                {
                    Console.WriteLine("CH{0} {1}", ch, response.MainChArray[ch]);
                }
                meter.DoClose();
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
