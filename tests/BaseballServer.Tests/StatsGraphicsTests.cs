using System.Collections;
using MineRia;
using SolvaNex;
using XPression;
using Xunit;

namespace BaseballServer.Tests
{
    /// <summary>
    /// Most tests open an OnAir harness for the stats client type, drive one XPr graphic on and
    /// then off, and assert on what the harness reports for the scene: text, hidden objects,
    /// textures and the scene director's position. The last test checks TeamTransInfo's XML round
    /// trip without a harness.
    /// </summary>
    public class StatsGraphicsTests
    {
        /// <summary>
        /// Wraps the arguments in an ArrayList. Nesting calls builds a list of row lists, which is
        /// the shape the player, stats, batter, fielding and standings methods take.
        /// </summary>
        private static ArrayList List(params object[] aItems)
        {
            return new ArrayList(aItems);
        }

        [Fact]
        public void PlayerOnShowsThePlayerCard()
        {
            // The using block disposes the harness when the test ends, even when an assertion
            // throws, so no state carries into the next test.
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                // The logo file is made before PlayerOn. Its path holds the league set next and
                // the sponsor name passed to PlayerOn, and the sponsor logo is later expected to
                // carry this file's texture.
                onAir.MakeLogo("MLB/Sponsors/Acme/Sponsor Logo.png", 50, 50);
                xpr.league = "MLB";
                xpr.hteam = "NYY";
                xpr.hteamFull = "New York Yankees";
                // Player rows are key/value pairs. The expected text shows that Age is shown with
                // an "Age: " prefix and that TeamCode "NYY" is shown as the hteamFull value,
                // because hteam is also "NYY".
                ArrayList alsPlayer = List(List("Name", "Derek Jeter"), List("Num", "2"), List("Pos", "SS"), List("Age", "38"),
                    List("TeamCode", "NYY"), List("Info1", "Captain"), List("BioInfo1", "Born in Pequannock"));
                // The category key's number picks the slot: Stats1 fills CAT 1 and STAT 1, and
                // Stats6 fills CAT 6 and STAT 6. Each value is looked up by its category name with
                // the suffix _Value1.
                ArrayList alsStats = List(List("Stats1", "AVG"), List("AVG_Value1", ".316"), List("Stats6", "HR"), List("HR_Value1", "15"));
                xpr.PlayerOn("Player Card", "2012 Season", alsPlayer, alsStats, "Acme");

                onAir.Online("PlayerKey", 0, 1);
                onAir.Text("PlayerKey", "^TITLE", "Player Card");
                onAir.Text("PlayerKey", "^SUBTITLE", "2012 Season");
                onAir.Text("PlayerKey", "^PLAYER", "Derek Jeter");
                onAir.Text("PlayerKey", "^NUM PLAYER", "2");
                onAir.Text("PlayerKey", "^POSITION PLAYER", "SS");
                onAir.Text("PlayerKey", "^AGE PLAYER", "Age: 38");
                onAir.Text("PlayerKey", "^TEAM PLAYER", "New York Yankees");
                onAir.Text("PlayerKey", "^INFO 1 PLAYER", "Captain");
                onAir.Text("PlayerKey", "^BIOINFO 1 PLAYER", "Born in Pequannock");
                onAir.Text("PlayerKey", "^CAT 1", "AVG");
                onAir.Text("PlayerKey", "^STAT 1", ".316");
                onAir.Text("PlayerKey", "^CAT 6", "HR");
                onAir.Text("PlayerKey", "^STAT 6", "15");
                onAir.Textured("PlayerKey", "^LOGO SPONSOR", "Sponsor Logo.png");

                // The ON clip of the scene director is played in, and played back out
                BLXpScene scene = xpr.Engine.GetScene("PlayerKey");
                Assert.Equal(20, ((xpSceneDirectorClass)scene.SceneDirector).Position);
                // animateOffStats is set before PlayerOff. The off call then runs the director
                // back, and the test expects it at 0 once the scene goes offline.
                xpr.animateOffStats = true;
                xpr.PlayerOff();
                onAir.Offline("PlayerKey");
                Assert.Equal(0, ((xpSceneDirectorClass)scene.SceneDirector).Position);
            }
        }

        [Fact]
        public void BattingOrderOnShowsTheBatters()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                onAir.MakeLogo("MLB/Logos/NYY/Team Logo.png", 64, 64);
                xpr.league = "MLB";
                // Two batter rows of name, number and position are given, so only the first two
                // player groups should be filled.
                xpr.BattingOrderOn("NYY", "New York Yankees", "Derek Jeter", List(List("Jeter", "2", "SS"), List("Cano", "24", "2B")), false);

                onAir.Online("Starting Offence", 0, 0);
                // Only the prefix of the material line is checked, so the test does not depend on
                // the exact texture path that is written.
                Assert.Contains("[XPression] material TeamLogoMat texture ", onAir.Output);
                onAir.Shows("\"Starting Offence\" TeamLogoImg material TeamLogoMat");
                onAir.Text("Starting Offence", "Team Name txt", "New York Yankees");
                onAir.Text("Starting Offence", "Team Hero txt", "Derek Jeter");
                onAir.Text("Starting Offence", "Batter1Txt", "Jeter");
                onAir.Text("Starting Offence", "Num1Txt", "2");
                onAir.Text("Starting Offence", "Pos1Txt", "SS");
                onAir.Text("Starting Offence", "Batter2Txt", "Cano");
                // Group 2 holds a batter and must not be hidden, while groups 3 through 9 have no
                // batter. Group 3 and group 9 are checked as the two ends of that range.
                Assert.False(onAir.Printed("\"Starting Offence\" Player 2 group hidden"));
                onAir.Hidden("Starting Offence", "Player 3 group");
                onAir.Hidden("Starting Offence", "Player 9 group");

                xpSceneDirectorClass director = onAir.DirectorOf("Starting Offence");
                // After BattingOrderOn the director is expected at 80. With animateOffStats set,
                // BattingOrderOff should bring it back to 0.
                Assert.Equal(80, director.Position);
                xpr.animateOffStats = true;
                xpr.BattingOrderOff();
                onAir.Offline("Starting Offence");
                Assert.Equal(0, director.Position);
            }
        }

        [Fact]
        public void FieldingOnShowsThePositionsInThePhaseRange()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                // Fielding rows are position code, number and name. The position code becomes the
                // prefix of the text object names, so "P" fills PNameTxt and PNumTxt, and "CF"
                // fills CFNumTxt.
                ArrayList alsPlayers = List(List("P", "52", "Sabathia"), List("SS", "2", "Jeter"), List("CF", "14", "Granderson"));
                xpr.FieldingOn("NYY", alsPlayers, 1, false);

                onAir.Online("Starting Defence", 0, 0);
                // No team logo file is made in this test, so the logo image is expected to be
                // hidden.
                onAir.Hidden("Starting Defence", "TeamLogoImg");
                onAir.Text("Starting Defence", "PNameTxt", "Sabathia");
                onAir.Text("Starting Defence", "PNumTxt", "52");
                onAir.Text("Starting Defence", "SSNameTxt", "Jeter");
                onAir.Text("Starting Defence", "CFNumTxt", "14");
                xpSceneDirectorClass director = onAir.DirectorOf("Starting Defence");
                // Phase 1 is expected to leave the director at 49.
                Assert.Equal(49, director.Position);

                // Each row holds a phase and the director position expected after FieldingOn with
                // that phase. The same director object is read after every call, so one scene is
                // moved forward, not reopened. Phase 2 gives 100 and phase 3 gives 140, and phase
                // 0 is expected to leave it at 140, where phase 3 stopped.
                int[,] aPhaseEnds = { { 2, 100 }, { 3, 140 }, { 0, 140 } };
                for (int i = 0; i < aPhaseEnds.GetLength(0); i++)
                {
                    xpr.FieldingOn("NYY", alsPlayers, aPhaseEnds[i, 0], false);
                    Assert.Equal(aPhaseEnds[i, 1], director.Position);
                }

                // animateOffStats is not set here, and no director position is checked after
                // FieldingOff.
                xpr.FieldingOff();
                onAir.Offline("Starting Defence");
            }
        }

        [Fact]
        public void CreditsOnShowsTheTitleAndLines()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                onAir.XPr.CreditsOn("Credits", "Director: Ann", "Producer: Bob", "Graphics: Cy", false);
                onAir.Online("Credits", 0, 0);
                // Credits has three fixed lines, each going into NameTxt1 to NameTxt3. Background1
                // is expected to be hidden.
                onAir.Hidden("Credits", "Background1");
                onAir.Text("Credits", "HeadTitleTxt", "Credits");
                onAir.Text("Credits", "NameTxt1", "Director: Ann");
                onAir.Text("Credits", "NameTxt2", "Producer: Bob");
                onAir.Text("Credits", "NameTxt3", "Graphics: Cy");
                onAir.XPr.CreditsOff();
                onAir.Offline("Credits");
            }
        }

        [Fact]
        public void OfficialsOnShowsTheTitleAndOfficials()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                onAir.XPr.OfficialsOn("Umpires", List("HP: Joe West", "1B: Tim McClelland"), false);
                onAir.Online("Officials", 0, 0);
                // This scene's title object is "HeadTitletxt", with a lower-case t, unlike the
                // Credits scene. Object names are matched exactly as written.
                onAir.Text("Officials", "HeadTitletxt", "Umpires");
                onAir.Text("Officials", "NameTxt1", "HP: Joe West");
                onAir.Text("Officials", "NameTxt2", "1B: Tim McClelland");
                onAir.XPr.OfficialsOff();
                onAir.Offline("Officials");
            }
        }

        [Fact]
        public void NamesOnPicksTheSceneByTheNamesGiven()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                // The scene is chosen by which names are non-empty. Here two names pick "Double
                // Names".
                xpr.NamesOn("In the booth", "Joe Buck", "Tim McCarver", string.Empty, string.Empty);
                onAir.Online("Double Names", 0, 1);
                onAir.Text("Double Names", "^TITLE", "In the booth");
                onAir.Text("Double Names", "^NAME 1", "Joe Buck");
                onAir.Text("Double Names", "^NAME 2", "Tim McCarver");
                xpr.NamesOff();
                onAir.Offline("Double Names");

                // With three names, "Triple Names" is used and the third name goes into NAME 3.
                xpr.NamesOn(string.Empty, "Ann", "Bob", "Cy", string.Empty);
                onAir.Text("Triple Names", "^NAME 3", "Cy");
                xpr.NamesOff();
                // When the second name is empty, "Single Name" is used and only the first name is
                // expected. The third name is not placed.
                xpr.NamesOn(string.Empty, "Ann", string.Empty, "Cy", string.Empty);
                onAir.Text("Single Name", "^NAME", "Ann");
                xpr.NamesOff();
                // Both scenes are checked offline only after the last NamesOff, so each NamesOff
                // in this sequence is expected to take down whichever names scene is up.
                onAir.Offline("Triple Names");
                onAir.Offline("Single Name");

                // Names1Plus1On uses its own "2+1 Boxes" scene, yet NamesOff is the call that
                // takes it down.
                xpr.Names1Plus1On(string.Empty, "Ann", "Bob", string.Empty);
                onAir.Online("2+1 Boxes", 0, 1);
                onAir.Text("2+1 Boxes", "^NAME 2", "Bob");
                xpr.NamesOff();
                onAir.Offline("2+1 Boxes");
            }
        }

        [Fact]
        public void LocatorOnShowsThePlaceWithTheLeagueLogo()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                // The file name matches the last LocatorOn argument, and the RogersLogo object is
                // expected to carry it as its texture.
                onAir.MakeLogo("MLB/Logos/MLB/Rogers.png", 64, 64);
                onAir.XPr.league = "MLB";
                onAir.XPr.LocatorOn("Toronto, ON", "Rogers Centre", "Rogers", false);
                onAir.Online("Locator", 0, 0);
                onAir.Text("Locator", "RightNameTxt", "Toronto, ON");
                onAir.Text("Locator", "CenterNameTxt", "Rogers Centre");
                onAir.Textured("Locator", "RogersLogo", "Rogers.png");
                onAir.XPr.LocatorOff();
                onAir.Offline("Locator");
            }
        }

        [Fact]
        public void OpenTitleOnShowsTheTeamsAndRecords()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                xpr.vteamCity = "Toronto";
                xpr.vteamName = "Blue Jays";
                xpr.hteamCity = "New York";
                xpr.hteamName = "Yankees";
                // No file exists for "No Such Logo", so the sponsor image is expected to be hidden
                // rather than left showing stale content.
                xpr.OpenTitleOn("Rogers Centre", "No Such Logo", "73-89", "95-67", false);
                onAir.Online("Title Card", 0, 0);
                onAir.Text("Title Card", "LocationTxt", "Rogers Centre");
                onAir.Text("Title Card", "CityTxt1", "Toronto");
                onAir.Text("Title Card", "NameTxt1", "Blue Jays");
                onAir.Text("Title Card", "CityTxt2", "New York");
                onAir.Text("Title Card", "NameTxt2", "Yankees");
                onAir.Text("Title Card", "Away Record", "73-89");
                onAir.Text("Title Card", "Home Record", "95-67");
                onAir.Hidden("Title Card", "SponsorLogoImg");
                xpr.OpenTitleOff();
                onAir.Offline("Title Card");
            }
        }

        [Fact]
        public void ComingUpOnShowsTheTextOrTheTwoLogos()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                XPr xpr = onAir.XPr;
                onAir.MakeLogo("MLB/Logos/MLB/TOR.png", 64, 64);
                onAir.MakeLogo("MLB/Logos/MLB/NYY.png", 64, 64);
                xpr.league = "MLB";
                // With the flag true, the text "Highlights at 11" goes into InfoTxt3 and the away
                // logo is hidden. The empty second info line hides InfoTxt2.
                xpr.ComingUpOn("Coming Up", "Post-game", string.Empty, true, "Highlights at 11", "TOR", "NYY", false);
                onAir.Online("ComingUp", 0, 0);
                onAir.Text("ComingUp", "HeadTitletxt", "Coming Up");
                onAir.Text("ComingUp", "InfoTxt1", "Post-game");
                onAir.Text("ComingUp", "InfoTxt3", "Highlights at 11");
                onAir.Hidden("ComingUp", "InfoTxt2");
                onAir.Hidden("ComingUp", "Away Logo");

                onAir.ClearOutput();
                // With the flag false and empty text, the team codes pick TOR.png and NYY.png for
                // the two logos, and InfoTxt3 is hidden instead.
                xpr.ComingUpOn("Coming Up", "Next game", string.Empty, false, string.Empty, "TOR", "NYY", false);
                onAir.Textured("ComingUp", "Away Logo", "TOR.png");
                onAir.Textured("ComingUp", "Home Logo", "NYY.png");
                onAir.Hidden("ComingUp", "InfoTxt3");
                xpr.ComingUpOff();
                onAir.Offline("ComingUp");
            }
        }

        [Fact]
        public void FullPageListOnShowsTheTitleAndLines()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                // The second argument is empty and no logo is made, so the sponsor image is
                // expected to be hidden. Each list item fills the next textN object.
                onAir.XPr.FullPageListOn("Home Run Leaders", string.Empty, List("1. Bautista 54", "2. Pujols 42"), false);
                onAir.Online("Full Page Data", 0, 0);
                onAir.Text("Full Page Data", "TopLineTxt", "Home Run Leaders");
                onAir.Text("Full Page Data", "text1", "1. Bautista 54");
                onAir.Text("Full Page Data", "text2", "2. Pujols 42");
                onAir.Hidden("Full Page Data", "SponsorLogoImg");
                onAir.XPr.FullPageListOff();
                onAir.Offline("Full Page Data");
            }
        }

        [Fact]
        public void SlateOnJoinsUpToFifteenLines()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                ArrayList alsLines = new ArrayList();
                for (int i = 1; i <= 20; i++)
                    alsLines.Add("Line " + i);
                onAir.XPr.SlateOn(string.Empty, alsLines, false);
                onAir.Online("Slate", 0, 0);
                onAir.Text("Slate", "Text1", string.Join("\\n", (string[])alsLines.GetRange(0, 15).ToArray(typeof(string))));
                onAir.XPr.SlateOff();
                onAir.Offline("Slate");
            }
        }

        [Fact]
        public void StandingsOnPadsEmptyCells()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                // The second row has an empty loss value and an extra fourth cell. The expected
                // rows show that an empty cell becomes three spaces.
                ArrayList alsTeams = List(List("NYY", "95", "67"), List("BAL", "93", "", "2.0"));
                onAir.XPr.StandingsOn("AL East", string.Empty, List("W", "L"), alsTeams, false);
                onAir.Online("Standings", 0, 0);
                onAir.Text("Standings", "TopLineTxt", "AL East");
                // Cells are separated by a literal backslash-t. The two titles are followed by one
                // three-space filler cell, while each team row is padded to five cells after its
                // code: NYY has three fillers, and BAL has one filler for its empty value plus two
                // at the end.
                onAir.Text("Standings", "StatsTitles", "W\\tL\\t   ");
                onAir.Text("Standings", "Team 1", "NYY\\t95\\t67\\t   \\t   \\t   ");
                onAir.Text("Standings", "Team 2", "BAL\\t93\\t   \\t2.0\\t   \\t   ");
                onAir.XPr.StandingsOff();
                onAir.Offline("Standings");
            }
        }

        [Fact]
        public void CloseOfAStatsClientClearsTheStats()
        {
            using (OnAir onAir = new OnAir(Globals.CLIENT_TYPE_STATS))
            {
                // Three stats graphics are put up, with one name so the Single Name scene is used.
                // Close("Client") must return true and take all three scenes offline, while the
                // ChromaKey scene is not reported offline.
                onAir.XPr.CreditsOn("Credits", "A", "B", "C", false);
                onAir.XPr.NamesOn("Booth", "Ann", string.Empty, string.Empty, string.Empty);
                onAir.XPr.PlayerOn("Player", string.Empty, new ArrayList(), new ArrayList(), string.Empty);
                Assert.True(onAir.XPr.Close("Client"));
                onAir.Offline("Credits");
                onAir.Offline("Single Name");
                onAir.Offline("PlayerKey");
                Assert.False(onAir.Printed("\"ChromaKey\" offline"));
            }
        }

        [Fact]
        public void TeamTransInfoGoesToXmlAndBack()
        {
            // A team is written to XML and read back, and each of the five fields must come back
            // in the same order.
            TeamTransInfo team = TeamTransInfo.ObjectFromXMLString(new TeamTransInfo("Yankees", "NYY", "New York", "Bronx Bombers", "New York Yankees").ToXMLString());
            Assert.Equal(new[] { "Yankees", "NYY", "New York", "Bronx Bombers", "New York Yankees" }, new[] { team.Name, team.Code, team.City, team.Nickname, team.Longname });

            // A string that is not TeamTransInfo XML gives null instead of an exception, and the
            // failure is expected in the log text.
            Assert.Null(TeamTransInfo.ObjectFromXMLString("Yankees"));
            Assert.Contains("Unable to decode TeamTransInfo from string", OnAir.LogText());
        }
    }
}
