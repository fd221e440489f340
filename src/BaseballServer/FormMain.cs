/*
 * Reads preferences and refuses to start once the lockout date has passed, if lockout is enabled.
 * It then opens a TCP channel on the configured port and registers XPr under "BaseballRemote" as a
 * singleton remote object. After that, a timer mirrors the IDs in Globals.LstClients into the list
 * box. Closing the window stops the timer and unregisters the channel.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using MineRia;

namespace BaseballServer
{
    /// <summary>
    /// The server's main window: publishes XPr on the TCP port and shows the connected clients.
    /// </summary>
    public partial class FormMain : Form
    {
        private TcpChannel m_channel = null;

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            Globals.ReadPreferences();

            if (Globals.EnableLockout && (DateTime.Now > Globals.LockoutDate))
            {
                ErrorLog.Log(ErrorLogType.Error, "The BaseballBug Server expired on " + Globals.LockoutDate.ToShortDateString());
                MessageBox.Show("This version of the BaseballBug Server has expired.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                // Returning right after Close keeps the channel from being opened.
                return;
            }

            try
            {
                m_channel = new TcpChannel(Globals.Port);
                ChannelServices.RegisterChannel(m_channel, false);
                // In Singleton mode one XPr instance serves every client, so any state it keeps is
                // shared by all connections.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(XPr), "BaseballRemote", WellKnownObjectMode.Singleton);
            }
            catch (Exception ex)
            {
                // Set back to null so the closing handler does not try to unregister it.
                m_channel = null;
                ErrorLog.Log(ErrorLogType.Error, "Unable to publish the BaseballBug Server on port " + Globals.Port.ToString() + ". Reason: " + ex.Message);
                MessageBox.Show("Unable to publish the BaseballBug Server on port " + Globals.Port.ToString() + ".\nReason: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            labelPort.Text = "Port: " + Globals.Port.ToString();
            timerClients.Start();
        }

        private void timerClients_Tick(object sender, EventArgs e)
        {
            // Show the IDs of the connected clients
            ClientInfo[] aClients = Globals.LstClients.ToArray();
            // The box is left untouched when it holds the same IDs in the same order: with A,B
            // shown and A,B connected the tick returns early, while B,A or a third client causes a
            // full rebuild.
            if (aClients.Length == listClients.Items.Count)
            {
                bool bSame = true;
                for (int i = 0; bSame && i < aClients.Length; i++)
                    bSame = (aClients[i].ClientID == (string)listClients.Items[i]);
                if (bSame)
                    return;
            }

            listClients.Items.Clear();
            foreach (ClientInfo objClient in aClients)
                listClients.Items.Add(objClient.ClientID);
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer is stopped before the channel is torn down, so no tick runs during
            // teardown.
            timerClients.Stop();
            if (m_channel != null)
            {
                ChannelServices.UnregisterChannel(m_channel);
                m_channel = null;
            }
        }
    }
}
