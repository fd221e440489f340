/*
 * Declares the remote contract only and holds no code. It has three Open overloads plus Close and
 * IsOpened, each taking a client ID string. It has paired On and Off calls for each graphic, three
 * Clear calls, and a long block of settable properties for team names, score, count, runners,
 * inning and animation switches. Clients call these members across a remoting channel, so any
 * change to a signature has to be matched on both the server and the clients.
 */
using System.Collections;

namespace BaseballRemote
{
	/// <summary>
	/// The remoting interface that the BaseballBug Server publishes (as "BaseballRemote")
	/// and that the Scorebug and Stats clients call.
	/// </summary>
	public interface IBaseballRemote
	{
		/// <summary>
		/// A ref string is marshaled back to the caller when the call returns, so the server can
		/// hand text back in it alongside the bool result.
		/// </summary>
		bool Open(string strClientID, ref string strErrMsg);
		/// <summary>
		/// The two later overloads insert an int version, and then an int type, ahead of the client
		/// ID; nothing here restricts which values are valid.
		/// </summary>
		bool Open(int nVersion, string strClientID, ref string strErrMsg);
		bool Open(int nVersion, int nType, string strClientID, ref string strErrMsg);
		bool Close(string strClientID);
		bool IsOpened(string strClientID);
		/// <summary>
		/// These members are read-only over the interface, apart from LinkBugOnAndBigScore below,
		/// so clients can query them but not change them.
		/// </summary>
		bool IsTrialVersion { get; }
		int TrialVersionDuration { get; }
		bool LinkBugOnAndBigScore { get; set; }
		int FramebufferScorebar { get; }
		int FramebufferOthers { get; }
		int LayerScorebar { get; }
		int LayerOthers { get; }
		bool IsProjectActive { get; }
		void ChromaKeyOn();
		void ChromaKeyOff();
		void BugOn();
		void BugOff();
		void Refresh();
		void BugMsgOn(string strMsg);
		void BugMsgOff();
		void BugSponsorOn();
		void BugSponsorOff();
		void BigScoreOn(string strTitle);
		void BigScoreOff();
		/// <summary>
		/// Each ArrayList is serializable and not marshaled by reference, so it crosses the channel
		/// as a copy; every element put in it must also be serializable, or the call fails before
		/// reaching the server.
		/// </summary>
		void PlayerOn(string strTitle, string strSubTitle, ArrayList alsPlayer, ArrayList alsStats, string strSponsor);
		void PlayerOff();
		void BattingOrderOn(string strTeamCode, string strTeamFull, string strHero, ArrayList alsBatters, bool bWait);
		void BattingOrderOff();
		void FieldingOn(string strTeamCode, ArrayList alsPlayers, int nPhase, bool bWait);
		void FieldingOff();
		void CreditsOn(string strTitle, string strCredit1, string strCredit2, string strCredit3, bool bWait);
		void CreditsOff();
		void NamesOn(string strTitle, string strName1, string strName2, string strName3, string strSponsor);
		void Names1Plus1On(string strTitle, string strName1, string strName2, string strSponsor);
		void NamesOff();
		void LocatorOn(string strLocation, string strTitle, string strLogo, bool bWait);
		void LocatorOff();
		void OpenTitleOn(string strLocation, string strLogo, string strVStats, string strHStats, bool bWait);
		void OpenTitleOff();
		void OfficialsOn(string strTitle, ArrayList alsOfficials, bool bWait);
		void OfficialsOff();
		void ComingUpOn(string strTitle, string strEvent, string strLogo, bool bUseTextInfo, string strTextInfo, string strVisitorLogo, string strHomeLogo, bool bWait);
		void ComingUpOff();
		void FullPageListOn(string strTitle, string strLogo, ArrayList alsFullPageList, bool bWait);
		void FullPageListOff();
		void SlateOn(string strBackLogo, ArrayList alsLines, bool bWait);
		void SlateOff();
		void StandingsOn(string strTitle, string strLogo, ArrayList alsStandings, ArrayList alsTeamInfo, bool bWait);
		void StandingsOff();
		void ClearAllScorebug();
		void ClearAllStats();
		void ClearAll();
		/// <summary>
		/// From here to the end every property has both get and set, and through a remoting proxy
		/// each single get or set is its own round trip to the server.
		/// </summary>
		string vteam { get; set; }
		string vteamFull { get; set; }
		string vteamCity { get; set; }
		string vteamLocation { get; set; }
		string vteamName { get; set; }
		string vteamNickname { get; set; }
		string hteam { get; set; }
		string hteamFull { get; set; }
		string hteamCity { get; set; }
		string hteamLocation { get; set; }
		string hteamName { get; set; }
		string hteamNickname { get; set; }
		int vscore { get; set; }
		int hscore { get; set; }
		int balls { get; set; }
		int strikes { get; set; }
		int outs { get; set; }
		bool vAtBat { get; set; }
		bool runnerOn1st { get; set; }
		bool runnerOn2nd { get; set; }
		bool runnerOn3rd { get; set; }
		int pitchSpeed { get; set; }
		string pitchSpeedLabel { get; set; }
		bool homerun { get; set; }
		bool hide00Count { get; set; }
		int vhits { get; set; }
		int hhits { get; set; }
		int verrors { get; set; }
		int herrors { get; set; }
		int inning { get; set; }
		string periodDesc { get; set; }
		string bugTitle { get; set; }
		string bugSponsor { get; set; }
		string bigScoreSponsor { get; set; }
		string location { get; set; }
		string league { get; set; }
		string leagueLogo { get; set; }
		bool playoffs { get; set; }
		bool animateOn { get; set; }
		bool animateOff { get; set; }
		bool animateOnScorebug { get; set; }
		bool animateOffScorebug { get; set; }
		bool animateOnStats { get; set; }
		bool animateOffStats { get; set; }
	}
}
