using System;
using System.IO;
using System.Windows.Forms;

namespace MineRia
{
  public class Utilities
  {
    //
    // The program's folder under the machine's common application data folder, created if missing.
    //
    public static string BaseCommonAppPath()
    {
      string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Application.ProductName);
      Directory.CreateDirectory(strPath);
      return strPath;
    }
  }
}
