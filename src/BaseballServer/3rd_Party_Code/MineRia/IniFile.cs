/*
 * Stores settings as bracketed section headers followed by Key=Value lines. The file is re-read
 * whole on every call and rewritten whole on every write. Both reading and writing rely on
 * findKey, which either locates the key inside its section or reports where a new key belongs.
 * Reading a missing key writes its default into the file, so the first read of each setting fills
 * the file in.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MineRia
{
  //
  // Reads and writes an INI file: [Section] headers and Key=Value lines.
  // Section and key names compare without case, as on Windows.
  //
  public class IniFile
  {
    private string m_strPath;

    public IniFile(string strPath)
    {
      m_strPath = strPath;
    }

    public string ReadValueSaveIfMissing(string strSection, string strKey, string strDefault)
    {
      List<string> lstLines = readLines();
      int nInsertAt;
      int nKey = findKey(lstLines, strSection, strKey, out nInsertAt);
      if (nKey < 0)
      {
        WriteValue(strSection, strKey, strDefault);
        return strDefault;
      }
      // Everything after the first '=' is the value, so a value may itself contain '='; the line
      // "Port = 8080" gives "8080" after Trim.
      return lstLines[nKey].Substring(lstLines[nKey].IndexOf('=') + 1).Trim();
    }

    public int ReadValueSaveIfMissing(string strSection, string strKey, int nDefault)
    {
      int nValue;
      // Stored text that does not parse, such as "abc", yields nDefault and leaves the file as it
      // is.
      return int.TryParse(ReadValueSaveIfMissing(strSection, strKey, nDefault.ToString()), out nValue) ? nValue : nDefault;
    }

    public bool ReadValueSaveIfMissing(string strSection, string strKey, bool bDefault)
    {
      bool bValue;
      return bool.TryParse(ReadValueSaveIfMissing(strSection, strKey, bDefault.ToString()), out bValue) ? bValue : bDefault;
    }

    public void WriteValue(string strSection, string strKey, bool bValue)
    {
      WriteValue(strSection, strKey, bValue.ToString());
    }

    public void WriteValue(string strSection, string strKey, string strValue)
    {
      List<string> lstLines = readLines();
      int nInsertAt;
      int nKey = findKey(lstLines, strSection, strKey, out nInsertAt);
      string strLine = strKey + "=" + strValue;
      if (nKey >= 0)
        lstLines[nKey] = strLine;
      else if (nInsertAt >= 0)
        lstLines.Insert(nInsertAt, strLine);
      else
      {
        lstLines.Add("[" + strSection + "]");
        lstLines.Add(strLine);
      }
      // All other lines are written back exactly as they were read, so blank lines and unrelated
      // sections survive the rewrite.
      File.WriteAllLines(m_strPath, lstLines.ToArray());
    }

    private List<string> readLines()
    {
      return File.Exists(m_strPath) ? new List<string>(File.ReadAllLines(m_strPath)) : new List<string>();
    }

    //
    // Returns the line of the key, or -1 with nInsertAt set after the section's last line (-1 when no section).
    //
    private static int findKey(List<string> lstLines, string strSection, string strKey, out int nInsertAt)
    {
      nInsertAt = -1;
      bool bInSection = false;
      for (int i = 0; i < lstLines.Count; i++)
      {
        string strLine = lstLines[i].Trim();
        if (strLine.StartsWith("[") && strLine.EndsWith("]"))
        {
          // A repeated header of the same section turns bInSection back on, so keys in either copy
          // are found, with the first occurrence winning.
          bInSection = (String.Compare(strLine.Substring(1, strLine.Length - 2).Trim(), strSection, true) == 0);
          if (bInSection)
            nInsertAt = i + 1;
        }
        else if (bInSection && strLine.Length > 0)
        {
          int nEquals = strLine.IndexOf('=');
          if (nEquals > 0 && String.Compare(strLine.Substring(0, nEquals).Trim(), strKey, true) == 0)
            return i;
          // Each non-blank line of the section moves the insert point past itself, so a new key
          // lands right after the section's last non-blank line, ahead of any trailing blank lines
          // or the next header.
          nInsertAt = i + 1;
        }
      }
      return -1;
    }
  }
}
