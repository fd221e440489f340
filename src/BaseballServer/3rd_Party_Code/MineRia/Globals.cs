/*
 * Holds the server's process-wide settings and shared state as static fields, with their defaults
 * set in the field initializers. ReadPreferences loads the settings file from the system data
 * folder into these fields. When no file exists yet, it calls WritePreferences instead, so the
 * defaults are saved to a new file. Both methods use the same section and key names, so each value
 * written by one has a matching read in the other. LstClients is the shared list of connected
 * clients that the lookup helpers in Utils search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseballServer;

namespace MineRia
{
  public class Globals
  {
    /// <summary>
    /// Client kinds stored in ClientInfo.Type; Utils.FindClientType matches against these values.
    /// </summary>
    public const int CLIENT_TYPE_SCOREBUG = 1;
    public const int CLIENT_TYPE_STATS = 2;
    public const int CLIENT_TYPE_BUG = 3;

    // Trialmode?
    public static bool EnableLockout = false;
    public static DateTime LockoutDate = new DateTime(2014, 3, 31);
    // Trialmode?
    public static bool EnableTrialShutdown = false;
    public static int TrialDuration = 1800;

    public static int Port = 65100;
    public static string ChromaKey = "Green";
    public static string LeaguesFolder = string.Empty;

    public static string ProjectFile = "\\Graphics\\Baseball.xpf";
    public static string XpStudioFile = "C:\\Program Files\\XPression\\XPression.exe";

    /// <summary>
    /// This is a bare file name; ReadPreferences and WritePreferences join it to SystemDataFolder,
    /// which already ends in a backslash.
    /// </summary>
    public static string SettingsFile = "settings.ini";

    public static bool AnimateOn = true;
    public static bool AnimateOff = false;
    public static bool AnimateOnScorebug = true;
    public static bool AnimateOffScorebug = false;
    public static bool AnimateOnStats = true;
    public static bool AnimateOffStats = false;

    public static int FramebufferOthers = 0;
    public static int FramebufferScorebar = 0;

    public static int LayerScorebar = 0;
    public static int LayerOthers = 1;

    public static bool ShowUIOnConnect = true;

    /// <summary>
    /// Shared by both Utils.FindClient overloads and by FindClientType, which scan it in list order
    /// and return the first match.
    /// </summary>
    public static List<ClientInfo> LstClients = new List<ClientInfo>();
    public static XPr XPr = null;
    public static bool LoadProject = false;

    public static bool VerifyOn = false;

    public static void ReadPreferences()
    {
      string strSettingsFile = Utils.SystemDataFolder() + Globals.SettingsFile;
      if (!File.Exists(strSettingsFile))
      {
        // With no file yet, the current defaults are written out and nothing is read, so every
        // field keeps its initializer value.
        WritePreferences();
        return;
      }

      // Each read below passes the field's current value in as the fallback for that key.
      IniFile iniFile = new IniFile(strSettingsFile);

      // Network
      Port = iniFile.ReadValueSaveIfMissing("Network", "Port", Port);
      //
      // Graphics
      ProjectFile = iniFile.ReadValueSaveIfMissing("Graphics", "ProjectFile", ProjectFile);
      LeaguesFolder = iniFile.ReadValueSaveIfMissing("Leagues", "Folder", LeaguesFolder);
      AnimateOn = iniFile.ReadValueSaveIfMissing("Output", "AnimateOn", AnimateOn);
      AnimateOnScorebug = iniFile.ReadValueSaveIfMissing("Output", "AnimateOnScorebug", AnimateOnScorebug);
      AnimateOnStats = iniFile.ReadValueSaveIfMissing("Output", "AnimateOnStats", AnimateOnStats);
      AnimateOff = iniFile.ReadValueSaveIfMissing("Output", "AnimateOff", AnimateOff);
      AnimateOffScorebug = iniFile.ReadValueSaveIfMissing("Output", "AnimateOffScorebug", AnimateOffScorebug);
      AnimateOffStats = iniFile.ReadValueSaveIfMissing("Output", "AnimateOffStats", AnimateOffStats);
      ChromaKey = iniFile.ReadValueSaveIfMissing("XPression", "ChromaKey", ChromaKey);

      ////////////////////////////////////////////////////////
      XpStudioFile = iniFile.ReadValueSaveIfMissing("Xpression", "Studio", XpStudioFile);
      ShowUIOnConnect = iniFile.ReadValueSaveIfMissing("Xpression", "ShowXpressionUI", ShowUIOnConnect);

    }

    public static void WritePreferences()
    {
      // Writes go to the same path that ReadPreferences reads, mirroring it key by key in the same
      // sections.
      IniFile iniFile = new IniFile(Utils.SystemDataFolder() + Globals.SettingsFile);

      // Network
      iniFile.WriteValue("Network", "Port", Port.ToString());
      //
      // Graphics
      iniFile.WriteValue("Graphics", "ProjectFile", ProjectFile);
      iniFile.WriteValue("Leagues", "Folder", LeaguesFolder);
      iniFile.WriteValue("Output", "AnimateOn", AnimateOn);
      iniFile.WriteValue("Output", "AnimateOnScorebug", AnimateOnScorebug);
      iniFile.WriteValue("Output", "AnimateOnStats", AnimateOnStats);
      iniFile.WriteValue("Output", "AnimateOff", AnimateOff);
      iniFile.WriteValue("Output", "AnimateOffScorebug", AnimateOffScorebug);
      iniFile.WriteValue("Output", "AnimateOffStats", AnimateOffStats);
      iniFile.WriteValue("XPression", "ChromaKey", ChromaKey);
      ////////////////////////////////////////////////////////

      iniFile.WriteValue("Xpression", "Studio", XpStudioFile);
      iniFile.WriteValue("Xpression", "ShowXpressionUI", ShowUIOnConnect.ToString());
    }

  }

 
}
