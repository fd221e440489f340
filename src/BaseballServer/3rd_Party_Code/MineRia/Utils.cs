/*
 * Shared helpers: the system data folder path, English ordinal suffixes for numbers, and lookups
 * over Globals.LstClients by client ID or by type.
 */
using System;
using BaseballServer;
using SolvaNex;
using MineRia;


namespace MineRia
{
  public class Utils
  {

    public static string SystemDataFolder()
    {
      // The trailing backslash lets callers append a bare file name such as Globals.SettingsFile
      // directly.
      return Utilities.BaseCommonAppPath() + "\\";
    }

   
    public static string NumberTh(int nNum, bool bPostfixOnly)
    {
      int n = nNum;
      // Only the last two digits decide the suffix, so 112 becomes 12 and gets "th", while 101
      // becomes 1 and gets "st".
      if (n > 99)
        n = n % 100;

      int rem = n % 10;
      string th = "th";
      // The n > 20 test keeps 11, 12 and 13 on "th"; 23 gives rem 3 and so "rd".
      if (n == 1 || ((n > 20) && (rem == 1)))
        th = "st";
      else if (n == 2 || ((n > 20) && (rem == 2)))
        th = "nd";
      else if (n == 3 || ((n > 20) && (rem == 3)))
        th = "rd";

      if (bPostfixOnly)
        return th;
      else
        return nNum.ToString() + th;
    }


    //
    // Finds a client based on its ClientID.
    //
    public static ClientInfo FindClient(string strClientID, ref int nNdx)
    {
      for (int i = 0; i < Globals.LstClients.Count; i++)
      {
        // Matching ignores case and stops at the first hit; with no match, nNdx is set to -1 and
        // null is returned.
        if (String.Compare(strClientID, Globals.LstClients[i].ClientID, true) == 0)
        {
          nNdx = i;
          return Globals.LstClients[i];
        }
      }

      nNdx = -1;
      return null;
    }

    //
    // Convenience method when index is not needed.
    //
    public static ClientInfo FindClient(string strClientID)
    {
      int nNotNeeded = -1;
      return Utils.FindClient(strClientID, ref nNotNeeded);
    }

    //
    // Finds a client based on its Type.
    //
    public static ClientInfo FindClientType(int nType)
    {
      for (int i = 0; i < Globals.LstClients.Count; i++)
      {
        if (Globals.LstClients[i].Type == nType)
          return Globals.LstClients[i];
      }

      return null;
    }

    //+++++++++++++++++++++++++++++++++++++++
    // Returns the 0-based index for the specified client.
    //
    public static int FindClientIndex(string strClientID)
    {
      int i = -1;
      Utils.FindClient(strClientID, ref i);
      return i;
    }

  }

  public class ClientInfo
  {
    public string ClientID = String.Empty;
    /// <summary>
    /// Stays -1 when the one-argument constructor is used, so such clients never match a
    /// CLIENT_TYPE constant in FindClientType.
    /// </summary>
    public int Type = -1;

    public ClientInfo(string strClientID)
    {
      this.ClientID = strClientID;
    }

    public ClientInfo(string strClientID, int nType)
    {
      this.ClientID = strClientID;
      this.Type = nType;
    }
  }



}
