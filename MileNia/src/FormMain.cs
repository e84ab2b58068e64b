using System;
using System.Windows.Forms;

namespace MileNia
{
	#region FormMain

	/// <summary>
	/// Main window: holds the shared MeterParam, the chosen emulator, the TCP server and the
	/// main-channel grid, and answers every received command through the chosen emulator.
	/// </summary>
	public partial class FormMain : Form
	{
		#region 멤버변수

		private MeterParam			m_param;
		private ThrServerManager	m_server;
		private ViewMainCh			m_viewMainCh;

		#endregion

		#region Public 멤버변수

		public EmulatBase Emulater
		{
			get { return cmbMeter.SelectedItem as EmulatBase; }
		}

		#endregion

		#region Constructor / Destructor

		public FormMain()
		{
			InitializeComponent();

			// Both emulators share the one MeterParam read from the settings file.
			m_param		= new MeterParam();
			m_param.ReadDefault();

			cmbMeter.Items.AddRange(new object[] { new EmulatTds530(m_param), new EmulatTds540(m_param) });
			cmbMeter.SelectedIndex			= Math.Max(0, cmbMeter.FindStringExact(Properties.Settings.Default.MeterName));
			txtIpAddress.Text				= m_param.IFParam.IpAddress;
			numPort.Value					= m_param.IFParam.IpPort;
			txtMeasData.Text				= m_param.MeasData.ToString();
			foreach (MeasResultType type in Enum.GetValues(typeof(MeasResultType)))
			{
				cmbResultType.Items.Add(type);
			}
			cmbResultType.SelectedItem		= m_param.ResultType;

			m_viewMainCh			= new ViewMainCh(this);
			m_viewMainCh.Dock		= DockStyle.Fill;
			Controls.Add(m_viewMainCh);
			m_viewMainCh.BringToFront();

			// Subscribed before any client connects, since each client copies the subscribers.
			m_server				= new ThrServerManager(this);
			m_server.ThreadEvent	+= Server_ThreadEvent;
		}

		#endregion

		#region Event_Handler

		private void FormMain_Load(object sender, EventArgs e)
		{
			// The window handle exists now, so events from clients can be invoked on it.
			m_server.ListenJob(m_param.IFParam.IpAddress, m_param.IFParam.IpPort);
		}

		private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_server.Dispose();
			m_param.WriteDefault();
			Properties.Settings.Default.MeterName	= Emulater.ToString();
			Properties.Settings.Default.Save();
		}

		private void btnListen_Click(object sender, EventArgs e)
		{
			m_param.IFParam.IpAddress	= txtIpAddress.Text;
			m_param.IFParam.IpPort		= (int)numPort.Value;
			m_server.ListenJob(m_param.IFParam.IpAddress, m_param.IFParam.IpPort);
		}

		private void txtMeasData_TextChanged(object sender, EventArgs e)
		{
			double value;
			if (double.TryParse(txtMeasData.Text, out value))
			{
				m_param.MeasData	= value;
			}
		}

		private void cmbResultType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbResultType.SelectedItem is MeasResultType type)
			{
				m_param.ResultType	= type;
			}
		}

		private void Server_ThreadEvent(object sender, ThrEventArgs e)
		{
			string text;
			if (e.Type == EventType.JobDoing)
			{
				int		id			= (int)e.Object;
				string	command		= m_server.GetReadData(id);
				string	response	= Emulater.CreateResponse(command);
				m_server.SetSendData(id, response);
				m_viewMainCh.InvalidateGrid();
				text	= command.Trim() + " -> " + response.Replace("\r\n", " ").Trim();
			}
			else
			{
				text	= Convert.ToString(e.Object);
			}

			lstEvent.Items.Add(string.Format("{0} {1} {2}", e.Time, e.Type, text));
		}

		#endregion
	}

	#endregion

}
