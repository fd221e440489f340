/*
 * Tests the server's settings file, the rules XPr.Open and Close keep for clients, and the main
 * window answering a remoting client over TCP. The settings tests run inside withoutSettings,
 * because they read and write the program's own settings file: it takes the file away first, then
 * restores it and the Globals it feeds. The client tests use the OnAir fixture, whose own client
 * "Client" is a Scorebug or Stats client.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using BaseballRemote;
using MineRia;
using Xunit;

namespace BaseballServer.Tests
{
    public class ServerTests
    {
        private static string SettingsFile
        {
            get { return Utils.SystemDataFolder() + Globals.SettingsFile; }
        }

        // The tests share the program's settings file: what was there is put back.
        private static void withoutSettings(Action action)
        {
            string strSaved = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            File.Delete(SettingsFile);
            try
            {
                action();
            }
            finally
            {
                File.Delete(SettingsFile);
                if (strSaved != null)
                    File.WriteAllText(SettingsFile, strSaved);
                // Globals that were read from the test's settings go back to the values the other
                // tests expect.
                Globals.Port = 65100;
                Globals.ChromaKey = "Green";
                Globals.ProjectFile = "\\Graphics\\Baseball.xpf";
            }
        }

        [Fact]
        public void SettingsAreWrittenWithDefaultsThenReadBack()
        {
            withoutSettings(delegate
            {
                // With no file present, reading the preferences writes a new one holding every
                // default.
                Globals.ReadPreferences();
                string strSettings = File.ReadAllText(SettingsFile);
                Assert.Contains("Port=65100", strSettings);
                Assert.Contains("ChromaKey=Green", strSettings);

                // Changed values are read back; a key that went missing is written again with its value;
                // "XPression" and "Xpression" are one section.
                File.WriteAllText(SettingsFile, strSettings.Replace("Port=65100", "port = 65111").Replace("ChromaKey=Green", "ChromaKey=Blue").Replace("AnimateOffStats=False", ""));
                // Keys match regardless of case and spaces around the equals sign, so "port =
                // 65111" sets Port.
                Globals.ReadPreferences();
                Assert.Equal(65111, Globals.Port);
                Assert.Equal("Blue", Globals.ChromaKey);
                strSettings = File.ReadAllText(SettingsFile);
                Assert.Contains("AnimateOffStats=False", strSettings);
                // After the rewrite there is still only one XPression section header, in any case.
                Assert.Single(Regex.Matches(strSettings, @"^\[XPression\]", RegexOptions.IgnoreCase | RegexOptions.Multiline));
            });
        }

        [Fact]
        public void OpenRefusesWhatItMust()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                string strErrMsg = string.Empty;

                Globals.VerifyOn = true;
                bool bOpened = xpr.Open(202, Globals.CLIENT_TYPE_STATS, "Stats", ref strErrMsg);
                Globals.VerifyOn = false;
                Assert.False(bOpened);
                // While a verify is running, Open refuses the new client as busy verifying.
                Assert.Contains("busy verifying", strErrMsg);

                Assert.False(xpr.Open(202, 7, "Other", ref strErrMsg));
                // 7 is not a client type XPr supports.
                Assert.Contains("unsupported", strErrMsg);

                Assert.False(xpr.Open(202, Globals.CLIENT_TYPE_SCOREBUG, "Scorebug2", ref strErrMsg));
                // Only one Scorebug client may be connected, so one under another name is refused,
                // and a Bug client is refused beside it as well.
                Assert.Equal("Another Baseball Scorebug Client is already connected", strErrMsg);
                Assert.False(xpr.Open(202, Globals.CLIENT_TYPE_BUG, "Bug", ref strErrMsg));

                Assert.False(xpr.Open(201, Globals.CLIENT_TYPE_STATS, "Stats", ref strErrMsg));
                // A different first argument is refused as mismatched.
                Assert.Contains("mismatched", strErrMsg);
                Assert.False(xpr.Open("Stats", ref strErrMsg));
                Assert.False(xpr.Open(202, "Stats", ref strErrMsg));
                // The shorter Open overloads are refused too, and none of these attempts leaves
                // "Stats" opened.
                Assert.False(xpr.IsOpened("Stats"));

                // A Stats client goes beside a Scorebug one, and a client may open again
                Assert.True(xpr.Open(202, Globals.CLIENT_TYPE_STATS, "Stats", ref strErrMsg), strErrMsg);
                Assert.True(xpr.Open(202, Globals.CLIENT_TYPE_SCOREBUG, "Client", ref strErrMsg), strErrMsg);

                // A project that fails to load leaves no client behind, and the next Open loads it
                XPr xprRetry = new XPr();
                Globals.LstClients.Clear();
                Globals.ProjectFile = OnAir.SampleProject + ".missing";
                Assert.False(xprRetry.Open(202, Globals.CLIENT_TYPE_STATS, "Retry", ref strErrMsg));
                Assert.False(xprRetry.IsOpened("Retry"));
                Globals.ProjectFile = OnAir.SampleProject;
                Assert.True(xprRetry.Open(202, Globals.CLIENT_TYPE_STATS, "Retry", ref strErrMsg), strErrMsg);
                xprRetry.CreditsOn("Credits", "A", "B", "C", false);
                // The project loaded by the retry is on air: its credits go online.
                onAir.Online("Credits", 0, 0);
            }
        }

        [Fact]
        public void CloseEndsTheClient()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                Assert.True(onAir.XPr.IsOpened("Client"));
                Assert.True(onAir.XPr.Close("Client"));
                Assert.False(onAir.XPr.IsOpened("Client"));
                // Closing a name that is not open returns false.
                Assert.False(onAir.XPr.Close("Client"));
            }
        }

        [Fact]
        public void ShownMainWindowAnswersARemotingClient()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Port 0 lets the system choose a free port; the listener is stopped so the form can
            // bind to that port.
            listener.Stop();

            withoutSettings(delegate
            {
                IniFile iniFile = new IniFile(SettingsFile);
                iniFile.WriteValue("Network", "Port", nPort.ToString());
                // The settings are written before the form is created, so it listens on that port
                // and loads the sample project.
                iniFile.WriteValue("Graphics", "ProjectFile", OnAir.SampleProject);
                Globals.LstClients.Clear();

                using (FormMain frmMain = new FormMain())
                {
                    frmMain.Show();
                    try
                    {
                        // Activator.GetObject only builds a .NET Remoting proxy; the Open below is
                        // the first call made over TCP.
                        IBaseballRemote remote = (IBaseballRemote)Activator.GetObject(typeof(IBaseballRemote), "tcp://localhost:" + nPort + "/BaseballRemote");
                        string strErrMsg = string.Empty;
                        Assert.True(remote.Open(202, Globals.CLIENT_TYPE_SCOREBUG, "Remote", ref strErrMsg), strErrMsg);
                        Assert.True(remote.IsOpened("Remote"));
                    }
                    finally
                    {
                        frmMain.Close();
                        // Clients opened through remoting stay in the static list, so they are
                        // removed for the tests that follow.
                        Globals.LstClients.Clear();
                    }
                }
            });
        }
    }
}
