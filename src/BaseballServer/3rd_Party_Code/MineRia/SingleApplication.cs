using System;
using System.IO;
using System.Windows.Forms;

namespace MineRia
{
  public class SingleApplication
  {
    //
    // Runs the form as the application, one instance at a time: the running instance holds a
    // lock on a file in the system data folder, and a second instance that can't take it ends.
    //
    public static void Run(Form frmMain)
    {
      using (FileStream fsLock = new FileStream(Utils.SystemDataFolder() + "SingleApplication.lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
      {
        try
        {
          fsLock.Lock(0, 1);
        }
        catch (IOException)
        {
          ErrorLog.Log(ErrorLogType.Warning, Application.ProductName + " is already running");
          MessageBox.Show(Application.ProductName + " is already running.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        Application.Run(frmMain);
      }
    }
  }
}
