/*
 * Carries one team's name, code, city, nickname and long name as plain strings and converts them
 * to and from XML. ToXElement builds a TeamTransInfo element with one child per field, and
 * ToXMLString serializes it. ObjectFromXMLString parses such a string back through FromXElement,
 * so both directions rely on the same child element names.
 */
using System;
using System.Xml.Linq;

namespace BaseballServer
{
  //
  // Info class for Teams. Used to communicate teams to server.
  //
  public class TeamTransInfo
  {
    public string Name = String.Empty;
    public string Code = String.Empty;
    public string City = String.Empty;
    public string Nickname = String.Empty;
    public string Longname = string.Empty;

    // Constructors
    public TeamTransInfo() { }

    public TeamTransInfo(string strName, string strCode, string strCity, string strNickname, string strLongname)
    {
      this.Name = strName;
      this.Code = strCode;
      this.City = strCity;
      this.Nickname = strNickname;
      this.Longname = strLongname;
    }

    public XElement ToXElement()
    {
      XElement xel = new XElement("TeamTransInfo");
      xel.Add(new XElement("Name", this.Name));
      xel.Add(new XElement("Code", this.Code));
      xel.Add(new XElement("City", this.City));
      xel.Add(new XElement("Nickname", this.Nickname));
      xel.Add(new XElement("Longname", this.Longname));
      return xel;
    }

    /// <summary>
    /// Only the child names are checked, not the root element's name. A missing child leaves its
    /// field as an empty string, and when several children share a name, Element returns the first
    /// one.
    /// </summary>
    public void FromXElement(XElement xelInfo)
    {
      XElement xelName = xelInfo.Element("Name");
      this.Name = (xelName != null) ? xelName.Value.ToString() : String.Empty;
      XElement xelCode = xelInfo.Element("Code");
      this.Code = (xelCode != null) ? xelCode.Value.ToString() : String.Empty;
      XElement xelCity = xelInfo.Element("City");
      this.City = (xelCity != null) ? xelCity.Value.ToString() : String.Empty;
      XElement xelNickName = xelInfo.Element("Nickname");
      this.Nickname = (xelNickName != null) ? xelNickName.Value.ToString() : String.Empty;
      XElement xelLongName = xelInfo.Element("Longname");
      this.Longname = (xelLongName != null) ? xelLongName.Value.ToString() : String.Empty;
    }

    /// <summary>
    /// Returns a TeamTransInfo object from an XML string.
    /// </summary>
    public static TeamTransInfo ObjectFromXMLString(string strXML)
    {
      TeamTransInfo ti = null;
      try
      {
        // A malformed string makes Parse throw; the catch logs the reason and the method returns
        // null, so callers have to handle a null result.
        XElement xelCol = XElement.Parse(strXML);
        if (xelCol != null)
        {
          ti = new TeamTransInfo();
          ti.FromXElement(xelCol);
        }
      }
      catch (Exception ex)
      {
        ti = null;
        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Info, "Unable to decode TeamTransInfo from string. Reason: " + ex.Message);
      }
      return ti;
    }

    //*************************************************************************
    // Returns the object in a new XML string
    // 
    public string ToXMLString()
    {
      // XElement.ToString adds formatting whitespace between elements, which does not change the
      // leaf values that FromXElement reads back.
      XElement xelCol = ToXElement();
      return xelCol.ToString();
    }
  }
}
