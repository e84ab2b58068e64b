using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using MileNia;
using Xunit;
using ZalviVo;

// The emulator tests share Function.AppAssembly, the settings file and the window thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts MileNia's FormMain on a free loopback port, as Program does, with a settings file of
    /// the tests' own.
    /// </summary>
    public sealed class EmulatorHost : IDisposable
    {
        public FormMain Form { get; }
        public int Port { get; }
        public MeterParam Param => Form.Emulater.Param;

        public static MeterParam NewParam()
        {
            Function.AppAssembly = typeof(EmulatorHost).Assembly;
            Directory.CreateDirectory(Function.PathAppData);
            return new MeterParam();
        }

        public EmulatorHost(string model)
        {
            var param = NewParam();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            param.IFParam.IpPort = Port;
            param.WriteFile(Function.PathAppFile);

            Form = new FormMain();
            Form.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<ComboBox>())
                .First(c => c.Name == "cmbMeter").SelectedIndex = model == "TDS-540" ? 1 : 0;
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the work on another thread and pumps the window until it ends, since every reply
        /// goes through the window.
        /// </summary>
        public T Run<T>(Func<T> work)
        {
            Task<T> task = Task.Run(work);
            DateTime limit = DateTime.Now.AddSeconds(60);
            while (!task.IsCompleted && DateTime.Now < limit)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            Assert.True(task.IsCompleted, "the work did not end in time");
            return task.GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Form.Close();
        }
    }
}
