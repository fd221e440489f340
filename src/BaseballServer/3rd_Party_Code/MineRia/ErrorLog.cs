using System;
using System.IO;

namespace MineRia
{
  public enum ErrorLogType { Info, Warning, Error }

  //
  // Appends dated lines to the program's log file in its system data folder.
  //
  public class ErrorLog
  {
    public static string LogFile = "ErrorLog.txt";

    private static readonly object m_objLock = new object();

    public static void Log(string strMessage)
    {
      Log(ErrorLogType.Info, strMessage);
    }

    public static void Log(ErrorLogType eType, string strMessage)
    {
      try
      {
        lock (m_objLock)
        {
          File.AppendAllText(Utils.SystemDataFolder() + LogFile,
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + eType.ToString() + ": " + strMessage + Environment.NewLine);
        }
      }
      catch
      {
        // Logging must never take the server down
      }
    }
  }
}
