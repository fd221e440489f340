/*
 * Runs XPr's score graphics through the OnAir fixture and checks the lines the engine prints and
 * where animation controllers and scene directors end up. Playing is instant, so a Position read
 * after a call is the end frame of what was played: for example 20 after a score bar ON clip, 15
 * for a message or sponsor controller, and 0 for a controller played back out. The tests cover
 * putting the score bar and the score summary on and off air, updates while on air, chroma key
 * colours, league folders and logos, clearing, tag name patterns and logo shapes.
 */
using System.Collections.Generic;
using System.IO;
using MineRia;
using SolvaNex;
using XPression;
using Xunit;

namespace BaseballServer.Tests
{
    public class ScoreGraphicsTests
    {
        /// <summary>
        /// Sets up one game for the tests: TOR visiting with 3 runs, 7 hits and 1 error, NYY at
        /// home with 2, a count of 2-1, two outs, seventh inning. The expected texts are derived
        /// from these values.
        /// </summary>
        private static void setGame(XPr xpr)
        {
            xpr.league = "MLB";
            xpr.vteam = "TOR";
            xpr.vteamFull = "Toronto Blue Jays";
            xpr.vteamCity = "Toronto";
            xpr.vteamName = "Blue Jays";
            xpr.vteamNickname = "Jays";
            xpr.hteam = "NYY";
            xpr.hteamFull = "New York Yankees";
            xpr.vscore = 3;
            xpr.vhits = 7;
            xpr.verrors = 1;
            xpr.hscore = 2;
            xpr.balls = 2;
            xpr.strikes = 1;
            xpr.outs = 2;
            xpr.inning = 7;
        }

        [Fact]
        public void BugOnPutsTheScoreBarOnAirWithTheGame()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                // Files are laid out as <league>/Logos/<team> and <league>/Sponsors/<sponsor>. An
                // empty .mov file is enough for the team video to be found by its name.
                onAir.MakeLogo("MLB/Logos/TOR/Team Logo.png", 64, 64);
                onAir.MakeLogo("MLB/Sponsors/Acme/Sponsor Logo.png", 200, 50);
                File.WriteAllText(Path.Combine(onAir.LeaguesFolder, "MLB/Logos/TOR/Team Video.mov"), string.Empty);
                setGame(xpr);
                // With vAtBat false, team 1's at-bat marker is hidden. With only a runner on 2nd,
                // base 1 is hidden and base 2 is left shown.
                xpr.vAtBat = false;
                xpr.runnerOn2nd = true;
                xpr.pitchSpeed = 95;
                xpr.bugTitle = "Opening Day";
                xpr.bugSponsor = "Acme";
                xpr.BugOn();

                onAir.Online("Score Bar", 0, 0);
                onAir.Text("Score Bar", "^TEAM 1", "Toronto Blue Jays");
                onAir.Text("Score Bar", "^CITY TEAM 1", "Toronto");
                onAir.Text("Score Bar", "^NAME TEAM 1", "Blue Jays");
                onAir.Text("Score Bar", "^NICKNAME TEAM 1", "Jays");
                onAir.Text("Score Bar", "^CODE TEAM 2", "NYY");
                onAir.Text("Score Bar", "^TEAM 2", "New York Yankees");
                onAir.Text("Score Bar", "^SCORE TEAM 1", "3");
                onAir.Text("Score Bar", "^HITS TEAM 1", "7");
                onAir.Text("Score Bar", "^ERRORS TEAM 1", "1");
                onAir.Text("Score Bar", "^SCORE TEAM 2", "2");
                // The count reads balls-strikes, so 2 balls and 1 strike give "2-1".
                onAir.Text("Score Bar", "^COUNT", "2-1");
                onAir.Text("Score Bar", "^BALLS", "2");
                onAir.Text("Score Bar", "^STRIKES", "1");
                onAir.Text("Score Bar", "^OUTS", "2");
                onAir.Hidden("Score Bar", "^SHOW ATBAT TEAM 1");
                onAir.Hidden("Score Bar", "^SHOW BASE 1");
                Assert.False(onAir.Printed("\"Score Bar\" ^SHOW BASE 2 hidden"));
                // Inning 7 gets its ordinal suffix, and the description adds the word INNING.
                onAir.Text("Score Bar", "^INNING", "7th");
                onAir.Text("Score Bar", "^INNING DESCRIPTION", "7th INNING");
                onAir.Text("Score Bar", "^PITCHSPEED", "95MPH");
                onAir.Text("Score Bar", "^TITLE", "Opening Day");
                onAir.Textured("Score Bar", "^LOGO TEAM 1", "Team Logo.png");
                // No logo file exists for NYY, so its logo object is hidden.
                onAir.Hidden("Score Bar", "^LOGO TEAM 2");
                onAir.Textured("Score Bar", "^VIDEO TEAM 1", "Team Video.mov");
                // The 200x50 sponsor logo counts as wide, so the square sponsor group is hidden
                // and the wide one is not.
                onAir.Textured("Score Bar", "^LOGO SPONSOR", "Sponsor Logo.png");
                onAir.Hidden("Score Bar", "^SHOW SPONSOR SQUARE");
                Assert.False(onAir.Printed("\"Score Bar\" ^SHOW SPONSOR WIDE hidden"));

                BLXpScene sceneBug = xpr.Engine.GetScene("Score Bar");
                // The director ends at 20, the end of the ON clip, because playing is instant.
                Assert.Equal(20, (int)((xpSceneDirectorClass)sceneBug.SceneDirector).Position);
                Assert.Equal(15, sceneBug.GetBLXpAnimController("^PITCHSPEED").Position);
                // HOMERUN stays at 0 because homerun was not set.
                Assert.Equal(0, sceneBug.GetBLXpAnimController("^HOMERUN").Position);
            }
        }

        [Fact]
        public void ScoreBarOnAirFollowsTheGame()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                onAir.MakeLogo("MLB/Sponsors/Acme/Sponsor Logo.png", 50, 50);
                setGame(xpr);
                xpr.BugOn();
                BLXpScene sceneBug = xpr.Engine.GetScene("Score Bar");

                xpr.vscore = 4;
                xpr.balls = 3;
                // Refresh sends the changed values to the score bar while it is on air. The new
                // score goes to the main, A and B score objects, and team 1's update controller
                // plays to 10.
                xpr.Refresh();
                onAir.Text("Score Bar", "^SCORE TEAM 1", "4");
                onAir.Text("Score Bar", "^SCORE TEAM 1 B", "4");
                onAir.Text("Score Bar", "^SCORE TEAM 1 A", "4");
                onAir.Text("Score Bar", "^COUNT", "3-1");
                Assert.Equal(10, sceneBug.GetBLXpAnimController("^UPDATE SCORE TEAM 1").Position);

                xpr.BugMsgOn("Rain delay");
                onAir.Text("Score Bar", "^MSG", "Rain delay");
                // The message controller plays to its end of 15 when the message goes on, and back
                // to 0 when it goes off.
                Assert.Equal(15, sceneBug.GetBLXpAnimController("^MSG").Position);
                xpr.BugMsgOff();
                Assert.Equal(0, sceneBug.GetBLXpAnimController("^MSG").Position);

                xpr.BugSponsorOn();
                Assert.Equal(15, sceneBug.GetBLXpAnimController("^SPONSOR").Position);
                xpr.BugSponsorOff();
                Assert.Equal(0, sceneBug.GetBLXpAnimController("^SPONSOR").Position);

                xpr.balls = 0;
                xpr.strikes = 0;
                xpr.hide00Count = true;
                // No Refresh is called here: setting the fields alone updates the on-air score
                // bar, and with hide00Count a 0-0 count is written as empty text.
                onAir.Text("Score Bar", "^COUNT", "");
                xpr.bugTitle = "Seventh inning stretch";
                onAir.Text("Score Bar", "^GENERIC MSG", "Seventh inning stretch");
                xpr.bugSponsor = "Acme";
                onAir.Textured("Score Bar", "^LOGO SPONSOR", "Sponsor Logo.png");
                // The 50x50 sponsor logo is square, so this time the wide group is the one hidden.
                onAir.Hidden("Score Bar", "^SHOW SPONSOR WIDE");
            }
        }

        [Fact]
        public void BugOffPlaysOutOrCutsAndTheScoreWaitsOffAir()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                setGame(xpr);
                xpr.homerun = true;
                xpr.animateOff = true;
                // With both off-animation flags set, BugOff plays the scene out instead of cutting
                // it.
                xpr.animateOffScorebug = true;
                xpr.BugOn();
                BLXpScene sceneBug = xpr.Engine.GetScene("Score Bar");
                // The homerun flag plays the HOMERUN controller on to 30 when the bug goes on.
                Assert.Equal(30, sceneBug.GetBLXpAnimController("^HOMERUN").Position);

                xpr.BugOff();
                onAir.Offline("Score Bar");
                Assert.Equal(0, sceneBug.GetBLXpAnimController("^HOMERUN").Position);
                // BugOff plays HOMERUN back to 0 and moves the director on to 35, past the 20
                // where the ON clip ends.
                Assert.Equal(35, (int)((xpSceneDirectorClass)sceneBug.SceneDirector).Position);

                xpr.vscore = 9;
                // While the bar is off air, a score change is still written to the A and B
                // objects.
                onAir.Text("Score Bar", "^SCORE TEAM 1 A", "9");
                onAir.Text("Score Bar", "^SCORE TEAM 1 B", "9");

                // Without the off animation the score bar is cut at the end of its ON clip
                xpr.animateOffScorebug = false;
                xpr.BugOn();
                xpr.BugOff();
                // The scene goes offline at once, and the director is left where ON ended.
                Assert.False(sceneBug.IsOnline);
                Assert.Equal(20, (int)((xpSceneDirectorClass)sceneBug.SceneDirector).Position);
            }
        }

        [Fact]
        public void BigScoreAndBugTakeEachOtherOffAir()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                onAir.MakeLogo("MLB/Sponsors/Acme/Sponsor Logo.png", 50, 50);
                setGame(xpr);
                xpr.location = "Rogers Centre";
                xpr.BugOn();
                // The score summary replaces the score bar. The bar goes offline and the summary
                // goes online on framebuffer 0, layer 1.
                xpr.BigScoreOn("Final");
                onAir.Offline("Score Bar");
                onAir.Online("Score Summary", 0, 1);
                onAir.Text("Score Summary", "^TITLE", "Final");
                onAir.Text("Score Summary", "^LOCATION", "Rogers Centre");
                onAir.Text("Score Summary", "^TEAM 1", "Toronto Blue Jays");
                onAir.Text("Score Summary", "^SCORE TEAM 2", "2");
                BLXpScene sceneBigScore = xpr.Engine.GetScene("Score Summary");
                // The summary is driven by its own ^ON controller, which plays to its end of 20.
                Assert.Equal(20, sceneBigScore.GetBLXpAnimController("^ON").Position);

                xpr.bigScoreSponsor = "Acme";
                // Setting the sponsor while the summary is on air textures its sponsor logo at
                // once.
                onAir.Textured("Score Summary", "^LOGO SPONSOR", "Sponsor Logo.png");

                // Output is cleared so the checks below see only what the second BugOn printed.
                onAir.ClearOutput();
                xpr.BugOn();
                onAir.Offline("Score Summary");
                onAir.Online("Score Bar", 0, 0);

                xpr.animateOffScorebug = true;
                xpr.BigScoreOn("Final");
                xpr.BigScoreOff();
                Assert.False(sceneBigScore.IsOnline);
                // BigScoreOff takes the summary offline and plays its ^OFF controller to 15.
                Assert.Equal(15, sceneBigScore.GetBLXpAnimController("^OFF").Position);
            }
        }

        [Fact]
        public void PeriodDescriptionReplacesCurrentWithTheInning()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                xpr.inning = 1;
                xpr.periodDesc = "Top of the <Current>";
                xpr.BigScoreOn(string.Empty);
                onAir.Text("Score Summary", "^INNING", "1st");
                // The "<Current>" token in periodDesc is replaced with the inning ordinal and
                // INNING, so inning 1 gives "Top of the 1st INNING". The empty title hides the
                // title group.
                onAir.Text("Score Summary", "^INNING DESCRIPTION", "Top of the 1st INNING");
                onAir.Hidden("Score Summary", "^SHOW TITLE");

                xpr.BigScoreOff();
                xpr.periodDesc = "Rain Delay";
                xpr.BigScoreOn(string.Empty);
                // A description without the token is shown unchanged.
                onAir.Text("Score Summary", "^INNING DESCRIPTION", "Rain Delay");
            }
        }

        [Fact]
        public void ChromaKeyFollowsTheSetting()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                onAir.Shows("\"ChromaKey\" Key material GreenKey");
                // Opening a client already puts the chroma key scene online on framebuffer 0,
                // layer 3, using the GreenKey material for the Green setting.
                onAir.Online("ChromaKey", 0, 3);

                Globals.ChromaKey = "Blue";
                onAir.XPr.ChromaKeyOn();
                onAir.Shows("\"ChromaKey\" Key material BlueKey");
                Globals.ChromaKey = "Purple";
                onAir.XPr.ChromaKeyOn();
                // Each colour uses the project material named after it with "Key" added. A colour
                // with no such material, Purple here, hides the Key object.
                onAir.Hidden("ChromaKey", "Key");

                onAir.XPr.ChromaKeyOff();
                onAir.Offline("ChromaKey");
                onAir.XPr.ChromaKeyOn();
                onAir.ClearOutput();
                Globals.ChromaKey = string.Empty;
                onAir.XPr.ChromaKeyOn();
                // An empty setting makes ChromaKeyOn take the chroma key scene offline instead of
                // putting it on air.
                onAir.Offline("ChromaKey");
            }
        }

        [Fact]
        public void LeagueGivesTheDataFolderAndLogos()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                XPr xpr = onAir.XPr;
                xpr.league = "MLB";
                // Setting the league creates its folder under the leagues folder.
                Assert.True(Directory.Exists(Path.Combine(onAir.LeaguesFolder, "MLB")));
                xpr.leagueLogo = "Missing Logo";
                // A logo name with no file throws no exception; it writes an error log line that
                // names both the logo and the league.
                Assert.Contains("Unable to locate the logo file 'Missing Logo' for 'MLB'", OnAir.LogText());

                onAir.MakeLogo("MLB/Logos/MLB/League Logo.png", 64, 64);
                onAir.MakeLogo("AL/Logos/AL/League Logo.png", 64, 64);
                // The log length is noted first, so only lines written by the next setter are
                // checked.
                int nLogLength = OnAir.LogText().Length;
                xpr.leagueLogo = "League Logo";
                Assert.DoesNotContain("Unable to locate the logo file", OnAir.LogText().Substring(nLogLength));
                xpr.BugOn();
                onAir.Textured("Score Bar", "^LOGO LEAGUE", "League Logo.png");
                xpr.BugOff();
                onAir.ClearOutput();

                // A league changed since the score bar was last on air gives it the new league's logo
                xpr.league = "AL";
                xpr.BugOn();
                onAir.Textured("Score Bar", "^LOGO LEAGUE", "League Logo.png");
            }
        }

        [Fact]
        public void ClearTakesTheGraphicsOffAir()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                // With the link off, BugOn and BigScoreOn leave each other on air, so the clear
                // has two graphics to take off.
                onAir.XPr.LinkBugOnAndBigScore = false;
                onAir.XPr.BugOn();
                onAir.XPr.BigScoreOn("Final");
                onAir.XPr.ClearAllScorebug();
                onAir.Offline("Score Bar");
                onAir.Offline("Score Summary");
            }

            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_BUG))
            {
                onAir.XPr.BugOn();
                onAir.XPr.CreditsOn("Credits", "A", "B", "C", false);
                Assert.True(onAir.XPr.Close("Client"));
                onAir.Offline("Score Bar");
                onAir.Offline("Credits");
                // Closing a Bug client takes off every graphic it put up, the chroma key scene
                // included.
                onAir.Offline("ChromaKey");
            }
        }

        [Fact]
        public void TagNamesAreValidByPattern()
        {
            string strProject = Path.GetTempFileName();
            // The scene has eight objects. Four have tag names that fit a valid pattern and three
            // start with ^ but do not fit one. "Plain" has no ^, so it is neither counted nor
            // reported.
            File.WriteAllText(strProject, "<Project><Scene Name=\"Tags\">"
                + "<Text Name=\"^SCORE TEAM 12\" /><Image Name=\"^LOGO TEAM\" /><Group Name=\"^SHOW 3x3 STATS\" /><Group Name=\"^SHOW 2+ INFO\" />"
                + "<Text Name=\"^SCORE TEAM X\" /><Text Name=\"^SCOREBOARD\" /><Text Name=\"^SHOW 3y3 STATS\" /><Text Name=\"Plain\" />"
                + "</Scene></Project>");
            BLXpEngine engine = new BLXpEngine();
            Assert.True(((xpEngineClass)engine.Engine).AddProject(strProject, true));
            // The project is read when it is added, so the file can be deleted straight away.
            File.Delete(strProject);

            List<string> lstInvalid = new List<string>();
            // The return value is the number of valid tag objects, here 4.
            Assert.Equal(4, engine.GetScene("Tags").InitActiveObjectsList(lstInvalid));
            Assert.Equal(new[] { "^SCORE TEAM X", "^SCOREBOARD", "^SHOW 3y3 STATS" }, lstInvalid);
        }

        [Fact]
        public void SetTagLogoFindsTheFileByMaterialAndReadsItsShape()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_SCOREBUG))
            {
                BLXpScene scene = onAir.XPr.Engine.GetScene("Score Bar");
                scene.InitActiveObjectsList();
                string strFolder = Path.Combine(onAir.LeaguesFolder, "Logos") + "/";
                onAir.MakeLogo("Logos/Another Logo.png", 64, 64);
                // The file is picked by the image's material name, so "Another Logo.png" alone in
                // the folder does not match and SetTagLogo returns false.
                Assert.False(scene.SetTagLogo("^LOGO TEAM 1", strFolder));

                string strLogo = onAir.MakeLogo("Logos/Team Logo.png", 200, 50);
                Assert.True(scene.SetTagLogo("^LOGO TEAM 1", strFolder));
                // A 200x50 image is read as wide.
                Assert.Equal(BLXpScene.LogoWidthType.Wide, scene.LastTagLogoWidthType);
                onAir.Textured("Score Bar", "^LOGO TEAM 1", "Team Logo.png");
                Assert.Equal(strLogo, scene.GetTagLogo("^LOGO TEAM 1"));

                onAir.MakeLogo("Logos/Team Logo.png", 50, 50);
                // Given a file path instead of a folder, that file is used; saved again at 50x50,
                // it now reads as square.
                Assert.True(scene.SetTagLogo("^LOGO TEAM 2", strLogo));
                Assert.Equal(BLXpScene.LogoWidthType.Square, scene.LastTagLogoWidthType);
                onAir.MakeLogo("Logos/Team Logo.png", 20, 60);
                Assert.True(scene.SetTagLogo("^LOGO TEAM 1", strFolder));
                // A 20x60 image, taller than it is wide, reads as narrow.
                Assert.Equal(BLXpScene.LogoWidthType.Narrow, scene.LastTagLogoWidthType);

                // A folder that does not exist gives false.
                Assert.False(scene.SetTagLogo("^LOGO TEAM 1", strFolder + "Missing/"));
            }
        }
    }
}
