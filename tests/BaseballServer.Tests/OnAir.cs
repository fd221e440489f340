/*
 * Sets up the fixture the XPr tests share. Each OnAir resets the static Globals, points them at
 * the sample project and a new leagues folder, sends the console into a buffer and opens its XPr
 * as one client named "Client". The engine prints each on-air change as a console line starting
 * "[XPression] ", so the helpers Shows, Text, Hidden, Textured, Online and Offline look for those
 * lines in the buffer. Dispose must run, through using, to put the console back, empty the client
 * list and delete the leagues folder, so that the next test starts from the same state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using BaseballServer;
using MineRia;
using XPression;
using Xunit;

// XPr and its settings are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BaseballServer.Tests
{
    /// <summary>
    /// XPr opened by a client on the sample project, with a leagues folder of its own,
    /// and what the XPression stand-in prints that it puts on air.
    /// </summary>
    public class OnAir : IDisposable
    {
        public readonly XPr XPr = new XPr();
        /// <summary>
        /// A new GUID for each fixture keeps the leagues folders of different tests apart, and
        /// Dispose deletes the folder.
        /// </summary>
        public readonly string LeaguesFolder = Path.Combine(Path.GetTempPath(), "BaseballServerTests", Guid.NewGuid().ToString("N")) + "/";
        private readonly StringWriter m_output = new StringWriter();
        /// <summary>
        /// Holds the console writer from before the redirect; Dispose puts it back.
        /// </summary>
        private readonly TextWriter m_console = Console.Out;

        public OnAir(int nClientType)
        {
            // Globals are static and outlive a test, so the client list is emptied first;
            // otherwise a client left by an earlier test could make this Open be refused as
            // already connected.
            Globals.LstClients.Clear();
            Globals.ProjectFile = SampleProject;
            Globals.LeaguesFolder = LeaguesFolder;
            Globals.ChromaKey = "Green";
            // Animation on is set for every graphic and animation off for none; tests that need an
            // off animation set it on the XPr itself.
            Globals.AnimateOn = Globals.AnimateOnScorebug = Globals.AnimateOnStats = true;
            Globals.AnimateOff = Globals.AnimateOffScorebug = Globals.AnimateOffStats = false;
            // The redirect comes before Open, so lines printed while the client opens are
            // captured, such as the chroma key scene going online.
            Console.SetOut(m_output);

            string strErrMsg = string.Empty;
            // strErrMsg is passed as the assertion message, so a refused Open reports its reason.
            Assert.True(XPr.Open(202, nClientType, "Client", ref strErrMsg), strErrMsg);
        }

        public static string SampleProject
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Baseball.xpf"); }
        }

        public string Output
        {
            get { return m_output.ToString(); }
        }

        public void ClearOutput()
        {
            m_output.GetStringBuilder().Clear();
        }

        public bool Printed(string strLine)
        {
            // The match includes the prefix and the trailing newline, so an expected text "4" does
            // not match a printed "45".
            return Output.Contains("[XPression] " + strLine + Environment.NewLine);
        }

        public void Shows(string strLine)
        {
            Assert.True(Printed(strLine), "Not printed: " + strLine + Environment.NewLine + Output);
        }

        public void Text(string strScene, string strObject, string strText)
        {
            Shows("\"" + strScene + "\" " + strObject + " text \"" + strText + "\"");
        }

        public void Hidden(string strScene, string strObject)
        {
            Shows("\"" + strScene + "\" " + strObject + " hidden");
        }

        public void Textured(string strScene, string strObject, string strFile)
        {
            string strStart = "[XPression] \"" + strScene + "\" " + strObject + " texture ";
            // The path before the file name depends on the leagues folder, so only the start up to
            // "texture " and the file name at the end are compared.
            Assert.True(Array.Exists(Output.Split('\n'), l => l.StartsWith(strStart) && l.EndsWith(strFile)), "Not textured: " + strObject + Environment.NewLine + Output);
        }

        public void Online(string strScene, int nFramebuffer, int nLayer)
        {
            Shows("\"" + strScene + "\" online on framebuffer " + nFramebuffer + ", layer " + nLayer);
        }

        public void Offline(string strScene)
        {
            Shows("\"" + strScene + "\" offline");
        }

        // The scene director of the scene copy that XPr holds for a stats graphic.
        public xpSceneDirectorClass DirectorOf(string strScene)
        {
            // XPr's private scene dictionary is reached by reflection; each value's public Scene
            // field holds the scene copy whose director is returned.
            IDictionary dctScenes = (IDictionary)typeof(XPr).GetField("m_dctScenes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(XPr);
            object objScene = dctScenes[strScene];
            return (xpSceneDirectorClass)((xpSceneClass)objScene.GetType().GetField("Scene").GetValue(objScene)).SceneDirector;
        }

        // Writes a PNG of the given size under the leagues folder.
        public string MakeLogo(string strPath, int nWidth, int nHeight)
        {
            string strFile = Path.Combine(LeaguesFolder, strPath);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            // A blank bitmap is enough, because the tests only need the width and height to pick
            // wide, square or narrow logos.
            using (Bitmap bmp = new Bitmap(nWidth, nHeight))
            {
                bmp.Save(strFile, ImageFormat.Png);
            }
            return strFile;
        }

        public static string LogText()
        {
            // Reads the program's own error log, which all tests share; callers compare its length
            // before and after a call to look only at new lines.
            string strLog = Utils.SystemDataFolder() + ErrorLog.LogFile;
            return File.Exists(strLog) ? File.ReadAllText(strLog) : string.Empty;
        }

        public void Dispose()
        {
            Console.SetOut(m_console);
            Globals.LstClients.Clear();
            try
            {
                // Deleting can fail while a file in the folder is still open; the IOException is
                // ignored so that cleanup does not fail the test.
                Directory.Delete(LeaguesFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
