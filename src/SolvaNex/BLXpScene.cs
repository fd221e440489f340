/*
 * Wraps one XPression scene: it brings the scene online or offline on a frame buffer and layer,
 * fades it, plays frame ranges, and fills named scene objects (tags) with text, fonts, visibility,
 * logo images and video files. Tags are found either by a live lookup in the scene, where '|'
 * separates a parent from nested child names, or in a cached list built by InitActiveObjectsList.
 * When that list is not empty, the setters switch to using it. InitActiveTrackAnimClips caches
 * tracks, animation clips and event clips, which EnableAnimTrack, GetTrackAnimClip and
 * GetTrackEvent then read. Waits poll every 100 ms up to a bounded count, and most failures are
 * logged and returned as false or null.
 */
using System;
using System.Collections.Generic;
using XPression;
using System.Threading;
using System.Xml.Linq;
using System.Drawing;
using System.IO;

namespace SolvaNex
{
    /// <summary>
    /// Every member that touches m_xpScene assumes a scene was passed to the constructor. Dispose
    /// sets that reference to null, so those members must not be used afterwards.
    /// </summary>
    public class BLXpScene : IDisposable
    {
        #region Valid Tag Name Code

        // can have '<#>' in place of a run of digits
        // can have '<#>+' in place of digits followed by one more char
        // can have '<#>x<#>' or '<#>_<#>' in place of digits, a separator and digits

        private static string[] ValidTagNames = new string[] {
                        "^LOGO TEAM <#>",
                        "^VIDEO TEAM <#>",
                        "^LOGO PLAYER <#>",
                        "^LOGO SPONSOR <#>",
                        "^LOGO LEAGUE",
                        "^VIDEO LEAGUE",
                        "^LOGO NETWORK",
                        "^VIDEO NETWORK",
                        "^TEAM <#>",
                        "^NAME TEAM <#>",
                        "^CODE TEAM <#>",
                        "^CITY TEAM <#>",
                        "^NICKNAME TEAM <#>",
                        "^SCORE TEAM <#>",
                        "^SCORE TEAM <#> A",
                        "^SCORE TEAM <#> B",
                        "^RANK TEAM <#>",
                        "^RECORD TEAM <#>",
                        "^HITS TEAM <#>",
                        "^ERRORS TEAM <#>",
                        "^SHOW ATBAT TEAM <#>",
                        "^SHOW BASE <#>",
                        "^COUNT",
                        "^OUTS",
                        "^BALLS",
                        "^STRIKES",
                        "^PITCHSPEED",
                        "^LEAGUE",
                        "^CODE LEAGUE",
                        "^NETWORK",
                        "^SHOW SPONSOR",
                        "^SHOW SPONSOR WIDE",
                        "^SHOW SPONSOR SQUARE",
                        "^SHOW SCORE TEAM <#>",
                        "^SHOW RECORD TEAM <#>",
                        "^SHOW QUALIFIER",
                        "^SHOW TITLE",
                        "^SHOW SUBTITLE",
                        "^SHOW MSG",
                        "^SHOW SCENE",
                        "^SHOW GAMES <#>",
                        "^GAME <#> SHOW PERIOD",
                        "^SHOW GAME <#>",
                        "^SHOW <#> INFO",
                        "^SHOW <#>+ INFO",
                        "^SHOW <#>x<#> STATS",
                        "^SHOW NETWORK NO SPONSOR",
                        "^SHOW NETWORK WITH SPONSOR",
                        "^LOCATION <#>",
                        "^MSG",
                        "^GENERIC MSG",
                        "^INN <#>",
                        "^INN DESCRIPTION",
                        "^INNING",
                        "^INNINGNUM",
                        "^INNING DESCRIPTION",
                        "^PERIOD",
                        "^NAME <#>",
                        "^INFO <#>",
                        "^INFOCOUNT <#>",
                        "^INFOLONG <#>",
                        "^INFO <#> TEAM <#>",
                        "^POSITION <#>",
                        "^QUALIFIER",
                        "^TITLE",
                        "^SUBTITLE",
                        "^PLAYER <#>",
                        "^NAME PLAYER",
                        "^NUM PLAYER <#>",
                        "^POSITION PLAYER <#>",
                        "^POSITIONLONG PLAYER <#>",
                        "^HEADSHOT PLAYER <#>",
                        "^FIRSTNAME PLAYER <#>",
                        "^LASTNAME PLAYER <#>",
                        "^HOMETOWN PLAYER <#>",
                        "^WEIGHT PLAYER <#>",
                        "^EXPERIENCE PLAYER <#>",
                        "^HEIGHT PLAYER <#>",
                        "^AGE PLAYER <#>",
                        "^PLAYER <#> TEAM <#>",
                        "^NUM PLAYER <#> TEAM <#>",
                        "^POSITION PLAYER <#> TEAM <#>",
                        "^POSITIONLONG PLAYER <#> TEAM <#>",
                        "^HEADSHOT PLAYER <#> TEAM <#>",
                        "^FIRSTNAME PLAYER <#> TEAM <#>",
                        "^LASTNAME PLAYER <#> TEAM <#>",
                        "^HOMETOWN PLAYER <#> TEAM <#>",
                        "^WEIGHT PLAYER <#> TEAM <#>",
                        "^EXPERIENCE PLAYER <#> TEAM <#>",
                        "^HEIGHT PLAYER <#> TEAM <#>",
                        "^AGE PLAYER <#> TEAM <#>",
                        "^STAT <#>",
                        "^STAT <#>_<#>",
                        "^CAT <#>",
                        "^STAT TEAM <#>",
                        "^STAT <#> TEAM <#>",
                        "^STAT <#> PLAYER <#>",
                        "^INFO PLAYER <#>",
                        "^INFO <#> PLAYER <#>",
                        "^BIOINFO PLAYER <#>",
                        "^BIOINFO <#> PLAYER <#>",
                        "^TEAMNAME PLAYER <#>",
                        "^TEAMCITY PLAYER <#>",
                        "^TEAM PLAYER <#>",
                        "^TEAMCODE PLAYER <#>",
                        "^TEAMNICKNAME PLAYER <#>",
                        "^GAME <#> ARROW TEAM 1",
                        "^GAME <#> CITY TEAM 1",
                        "^GAME <#> NAME TEAM 1",
                        "^GAME <#> TEAM 1",
                        "^GAME <#> CODE TEAM 1",
                        "^GAME <#> NICKNAME TEAM 1",
                        "^GAME <#> SCORE TEAM 1",
                        "^GAME <#> ARROW TEAM 2",
                        "^GAME <#> CITY TEAM 2",
                        "^GAME <#> NAME TEAM 2",
                        "^GAME <#> TEAM 2",
                        "^GAME <#> CODE TEAM 2",
                        "^GAME <#> NICKNAME TEAM 2",
                        "^GAME <#> SCORE TEAM 2",
                        "^GAME <#> FINAL",
                        "^GAME <#> PERIOD" };

        /// <summary>
        /// Returns true if the given tag name matches one of the valid tag name patterns.
        /// </summary>
        private static bool IsTagValid(string strTag)
        {
            // Determine whether strTag matches any element in ValidTagNames
            string[] strSegments = strTag.Split(' ');
            // Each pattern is split on single spaces and compared with the tag segment by segment,
            // and the first pattern that matches wins. The leading '^' belongs to the first
            // segment, so it is compared literally like any other word.
            for (int i = 0; i < ValidTagNames.Length; i++)
            {
                string[] strValidSegments = ValidTagNames[i].Split(' ');
                // Set when the tag is one segment shorter than a pattern that ends in '<#>'. The
                // missing number is then treated as optional, so '^LOGO TEAM' matches '^LOGO TEAM
                // <#>'.
                bool bAllowSkipLast = false;
                if (strSegments.Length != strValidSegments.Length)
                {
                    // check for and allow skipping the last segment
                    int nLast = strValidSegments.Length - 1;
                    // Any other difference in length rules the pattern out. For example, '^SCORE
                    // TEAM 1 A' (four segments) cannot match '^SCORE TEAM <#>' (three), but it is
                    // still checked against '^SCORE TEAM <#> A'.
                    if ((strValidSegments[nLast] != "<#>") || (strSegments.Length != nLast)) continue;

                    // Alright to skip the last token, if that is the token type
                    bAllowSkipLast = true;
                }

                // Starts true and is cleared by the first segment that fails. The loop condition
                // then stops any further segment checks for this pattern.
                bool bFoundIt = true;
                for (int j = 0; (j < strValidSegments.Length) && (bFoundIt != false); j++)
                {
                    
                    // A '<#>' segment passes when every character satisfies Char.IsNumber, which
                    // also accepts numeric characters outside 0-9. '12' passes and '1A' fails.
                    // When the last number may be skipped, the check stops at the final pattern
                    // segment.
                    if (strValidSegments[j] == "<#>")
                    {
                        // segments must be whole numbers only
                        if (bAllowSkipLast && j == strValidSegments.Length - 1) break;
                        for (int k = 0; k < strSegments[j].Length; k++)
                        {
                            if (!Char.IsNumber(strSegments[j][k]))
                            {
                                bFoundIt = false;
                                break;
                            }
                        }
                    }
                    else if (strValidSegments[j] == "<#>+")
                    {
                        // Remove the '+' sign and verify all remaining chars are digits

                        for (int k = 0; k < strSegments[j].Length - 1; k++)  // do not do the last char as should be a + to designate an additional amount
                        {
                            // For '<#>+', only the characters before the last one are tested as
                            // digits and the last character itself is not examined. So '3+'
                            // passes, and the final character may be anything.
                            if (!Char.IsNumber(strSegments[j][k]))
                            {
                                bFoundIt = false;
                                break;
                            }
                        }
                    }
                    else if (strValidSegments[j] == "<#>x<#>" || 
                             strValidSegments[j] == "<#>X<#>" || 
                             strValidSegments[j] == "<#>_<#>")
                    {
                        // Segment format must be <#>x<#> or <#>_<#> - leadin digit is required, embedded x or _ follows lead digits and then trailing digts must follow the x or _
                        // example:  9x9   SERIES 9x9 INFO

                        if (!Char.IsNumber(strSegments[j][0]))
                        {
                            bFoundIt = false;
                            break;
                        }

                        // find x, X or _
                        int nSep = -1;
                        // A compound segment must start with a digit. Its separator is the first
                        // non-digit after the leading digits; in '12x3' the scan stops at index 2.
                        for (int k = 1; k < strSegments[j].Length; k++)
                        {
                            if (!Char.IsNumber(strSegments[j][k]))
                            {
                                nSep = k;
                                break;
                            }
                        }
                        // A segment made only of digits, such as '123', has no separator and
                        // fails.
                        if (nSep < 0)                   // no separator
                        {
                            bFoundIt = false;
                            break;
                        }
                        char cSep = strSegments[j][nSep];
                        // Only 'x', 'X' or '_' are accepted as the separator, whichever of the
                        // three spellings the pattern uses. So '4X2' and '4_2' both match
                        // '<#>x<#>'.
                        if (cSep != 'x' && cSep != 'X' && cSep != '_')              // wrong character (not a separator)
                        {
                            bFoundIt = false;
                            break;
                        }

                        // check first char after separator
                        nSep++;
                        // At least one character must follow the separator, so '9x' fails while
                        // '9x9' goes on to the trailing-digit check.
                        if (strSegments[j].Length <= nSep)              // no char after separator
                        {
                            bFoundIt = false;
                            break;
                        }

                        // now check trailing digits required to finish the series <#>x<#>.  Verify the rest are numbers
                        for (int k = nSep; k < strSegments[j].Length; k++)
                        {
                            // Every character after the separator must be numeric, so '9x9a' fails
                            // at the 'a'.
                            if (!Char.IsNumber(strSegments[j][k]))
                            {
                                bFoundIt = false;
                                break;
                            }
                        }
                    }

                    else if (String.Compare(strValidSegments[j], strSegments[j], true) != 0)
                    {
                        // Literal words are compared case-insensitively, so '^score team 1'
                        // matches '^SCORE TEAM <#>'.
                        bFoundIt = false;
                    }
                }

                // Found the element, so return success
                if (bFoundIt) return true;
            }

            // No match was found, so return failure
            return false;
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Shape class of the last logo loaded by SetTagLogo in cached-tag mode, taken from the
        /// image's width divided by its height.
        /// </summary>
        public enum LogoWidthType { None = 0, Square = 1, Wide = 2, Narrow = 3 };

        /// <summary>
        /// Reset to None on every SetTagLogo(string, string) call and changed only by the
        /// cached-tag branch, so after a live-lookup call it stays None.
        /// </summary>
        private LogoWidthType m_eLastTagLogoWidthType = LogoWidthType.None;

        /// <summary>
        /// Cached tag objects, filled by InitActiveObjectsList with scene objects whose names start
        /// with '^' and pass IsTagValid. It is null until that method runs. Duplicate names are
        /// kept, and the setters update every entry whose name matches.
        /// </summary>
        List<XpObjInfo> XpObjects;
        /// <summary>
        /// When true, the tag setters search XpObjects instead of looking objects up in the scene.
        /// InitActiveObjectsList sets it to whether any tag was cached, and UseLocalXpObjects can
        /// override it.
        /// </summary>
        bool m_bUseLocalXpObjects;

        /// <summary>
        /// Keys are lowercased; each value holds the animation-controller clips that
        /// InitActiveTrackAnimClips kept for that track.
        /// </summary>
        Dictionary<string, List<XPression.xpSceneDirectorClip>> m_XpAnimClips;  // key: track name
        Dictionary<string, List<XPression.xpSceneDirectorTrack>> m_XpTracks;  // key: track name
        /// <summary>
        /// Event clips whose names start with '^' from the three reserved tracks, pooled in one
        /// list and searched by GetTrackEvent.
        /// </summary>
        List<XPression.xpSceneDirectorClip> m_XpTrackEvents;

        /// <summary>
        /// The wrapped scene. It is supplied from outside, and Dispose only drops the reference.
        /// </summary>
        XPression.xpScene m_xpScene;
        /// <summary>
        /// Layer and frame buffer are passed to XPression only when SetOnline takes the scene
        /// online, so set them through SetFrameBufferAndLayer or the properties before that.
        /// </summary>
        int m_nLayerIndex;
        int m_nFrameBufferIndex;

        /// <summary>
        /// Kept only for callers through LastUpdated; nothing else in this class reads or changes
        /// it.
        /// </summary>
        DateTime m_dtLastUpdated = DateTime.MinValue;

        /// <summary>
        /// Pairs a cached tag name with its scene object. Name is the object's name at caching
        /// time, and it is what the cached-mode setters compare against.
        /// </summary>
        public class XpObjInfo
        {
            public String Name = String.Empty;
            public xpBaseObject XpObj;

            public XpObjInfo(string strName, xpBaseObject xpBaseObj)
            {
                Name = strName;
                XpObj = xpBaseObj;
            }
        }

        #endregion

        // Constructors/Destructors
        public BLXpScene(XPression.xpScene scene)
        {
            m_xpScene = scene;
        }
        /// <summary>
        /// The finalizer only marks the instance as disposed; the cached lists are cleared only
        /// through Dispose.
        /// </summary>
        ~BLXpScene()
        {
            dispose(false);
        }

        // Public Properties
        public XPression.xpScene Scene
        {
            get { return m_xpScene; }
            set { m_xpScene = value; }
        }
        public int FrameBufferIndex
        {
            get { return m_nFrameBufferIndex; }
            set { m_nFrameBufferIndex = value; }
        }
        public int LayerIndex
        {
            get { return m_nLayerIndex; }
            set { m_nLayerIndex = value; }
        }
        public XPression.xpSceneDirector SceneDirector
        {
            get
            {
                // Returns null instead of throwing when no scene is set, unlike IsOnline and the
                // other members that use m_xpScene directly.
                if (m_xpScene == null)
                    return null;
                return m_xpScene.SceneDirector;
            }
        }
        /// <summary>
        /// Only stores the indices. A scene that is already online is not moved, because SetOnline
        /// uses these values only when it takes the scene online.
        /// </summary>
        public void SetFrameBufferAndLayer(int nFrameBufferIndex, int nLayerIndex)
        {
            m_nLayerIndex = nLayerIndex;
            m_nFrameBufferIndex = nFrameBufferIndex;
        }

        /// <summary>
        /// Reads the scene directly, so it throws if no scene was set or after Dispose.
        /// </summary>
        public bool IsOnline
        {
            get { return m_xpScene.IsOnline; }
        }

        #region Online/Offline

        public bool SetOnline()
        {
            return SetOnline(null);
        }
        /// <summary>
        /// Returns true without doing anything when the scene is already online. Otherwise it
        /// requests online with the optional transition (null for none) and polls up to 20 times at
        /// 100 ms, about two seconds. It returns false if the scene still reports offline, or if an
        /// exception is caught and logged.
        /// </summary>
        public bool SetOnline(xpTransition xpTrans)
        {
            try
            {
                if (!m_xpScene.IsOnline)
                {
                    MineRia.ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOnline - Fb=" + m_nFrameBufferIndex.ToString() + " Lyr=" + m_nLayerIndex.ToString());
                    // The frame buffer and layer come from the fields; the third argument is
                    // passed as 0.
                    m_xpScene.SetOnline(m_nFrameBufferIndex, m_nLayerIndex, 0, xpTrans);
                    for (int i = 0; !m_xpScene.IsOnline && i < 20; i++) Thread.Sleep(100);

                    if (!m_xpScene.IsOnline)
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: <Unknown>");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Brings the scene online and then plays frames. If both start and end are negative, it
        /// plays from the current position with Play(false, 50) and returns at once. If only the
        /// start or only the end is negative, that value is replaced by the current director
        /// position.
        /// </summary>
        public bool SetOnline(int nStartFrame, int nEndFrame)
        {
            try
            {
                // The result of going online is ignored, so this overload can return true even if
                // the scene stayed offline.
                SetOnline();

                if (nStartFrame < 0)
                {
                    if (nEndFrame < 0)
                    {
                        m_xpScene.SceneDirector.Play(false, 50);
                        return true;
                    }
                    else
                        nStartFrame = (int)m_xpScene.SceneDirector.Position;
                }
                if (nEndFrame < 0) nEndFrame = (int)m_xpScene.SceneDirector.Position;
                m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);

                int nCount = 0;
                // Allows one 100 ms poll per three frames, plus one. Playing frames 0 to 60 waits
                // at most 21 polls, about 2.1 seconds, which matches 30 frames per second. The
                // method returns true whether or not the end frame was reached.
                int nMax = (nEndFrame - nStartFrame) / 3 + 1;
                while (m_xpScene.SceneDirector.Position < nEndFrame && nCount < nMax)
                {
                    Thread.Sleep(100);
                    nCount++;
                }
                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOnline failed. Reason: " + ex.Message);
            }
            return false;
        }

        public bool SetOffline()
        {
            return SetOffline(null);
        }
        /// <summary>
        /// Returns true at once when the scene is already offline. Otherwise the wait budget is 10
        /// polls (about one second) without a transition, or Duration / 3 + 1 polls with one, so a
        /// Duration of 30 gives 11 polls.
        /// </summary>
        public bool SetOffline(xpTransition xpTrans)
        {
            try
            {
                if (m_xpScene.IsOnline)
                {
                    MineRia.ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOffline");

                    m_xpScene.SetOffline(xpTrans);
                    int nCount = 0;
                    int nMax = 10;
                    if (xpTrans != null) nMax = xpTrans.Duration / 3 + 1;
                    while (m_xpScene.IsOnline && nCount < nMax)
                    {
                        Thread.Sleep(100);
                        nCount++;
                    }

                    if (m_xpScene.IsOnline)
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: <Unknown>");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Plays the given range first, using the current director position in place of a negative
        /// start or end. It waits for the range, then takes the scene offline with no transition. A
        /// scene that is already offline returns true without playing anything.
        /// </summary>
        public bool SetOffline(int nStartFrame, int nEndFrame)
        {
            try
            {
                if (m_xpScene.IsOnline)
                {
                    int nStart = (nStartFrame < 0) ? (int)m_xpScene.SceneDirector.Position : nStartFrame;
                    int nEnd = (nEndFrame < 0) ? (int)m_xpScene.SceneDirector.Position : nEndFrame;
                    m_xpScene.SceneDirector.PlayRange(nStart, nEnd, false);

                    int nCount = 0;
                    int nMax = (nEndFrame - nStartFrame) / 3 + 1;
                    while (m_xpScene.SceneDirector.Position < nEndFrame && nCount < nMax)
                    {
                        Thread.Sleep(100);
                        nCount++;
                    }

                    MineRia.ErrorLog.Log("Scene[" + m_xpScene.Name + "]::SetOffline");
                    // The offline request gets its own budget of 10 polls, about one second. If
                    // the scene still reports online after that, false is returned.
                    m_xpScene.SetOffline(null);
                    nCount = 0;
                    while (m_xpScene.IsOnline && nCount < 10)
                    {
                        Thread.Sleep(100);
                        nCount++;
                    }

                    if (m_xpScene.IsOnline)
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: <Unknown>");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::SetOffline failed. Reason: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Fades the scene's alpha to 0 over nDuration. With bWait it polls until alpha reaches 0
        /// or nDuration / 3 + 1 polls have passed; a duration of 90 gives 31 polls. The result is
        /// true even when the wait runs out, and only a caught exception gives false.
        /// </summary>
        public bool FadeOff(int nDuration, bool bWait)
        {
            try
            {
                m_xpScene.FadeTo(0.0, nDuration, 0, false);
                if (bWait)
                {
                    int nCount = 0;
                    int nMax = nDuration / 3 + 1;
                    while (m_xpScene.Alpha > 0.0 && nCount < nMax)
                    {
                        Thread.Sleep(100);
                        nCount++;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::FadeOff failed. Reason: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Mirror of FadeOff toward alpha 100, the fully visible end of the 0-100 scale passed to
        /// FadeTo here.
        /// </summary>
        public bool FadeOn(int nDuration, bool bWait)
        {
            try
            {
                m_xpScene.FadeTo(100.0, nDuration, 0, false);
                if (bWait)
                {
                    int nCount = 0;
                    int nMax = nDuration / 3 + 1;
                    while (m_xpScene.Alpha < 100.0 && nCount < nMax)
                    {
                        Thread.Sleep(100);
                        nCount++;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + m_xpScene.Name + "]::FadeOn failed. Reason: " + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Brings the scene online if needed and plays nStartFrame to nEndFrame; the start may be
        /// greater than the end. Exceptions are logged and swallowed, and nothing tells the caller
        /// whether the scene went online or played.
        /// </summary>
        public void Play(int nStartFrame, int nEndFrame, bool bWait)
        {
            try
            {
                // Recorded before SetOnline so that a scene already online is stopped before the
                // new range starts, while a scene just brought online is not stopped.
                bool bIsOnline = m_xpScene.IsOnline;
                if (!m_xpScene.IsOnline)
                {
                    SetOnline();
                }

                if (m_xpScene.IsOnline)
                {
                    if (bIsOnline)
                        m_xpScene.SceneDirector.Stop();

                    if (nStartFrame > nEndFrame)
                        m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);
                    else
                        m_xpScene.SceneDirector.PlayRange(nStartFrame, nEndFrame, false);

                    if (bWait)
                    {
                        // WaitFor returns after the end frame is reached or its poll budget runs
                        // out. The director is then stopped and set to nEndFrame, so the scene
                        // rests on the final frame even after a timeout.
                        WaitFor(nStartFrame, nEndFrame);
                        m_xpScene.SceneDirector.Stop();
                        m_xpScene.SceneDirector.Position = nEndFrame;
                    }
                }
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Play scene '" + m_xpScene.Name + "' failed. Reason: " + ex.Message);
            }
        }
        #endregion

        #region Tag Visuals
        /// <summary>
        /// Walks the direct children of objBase and hides each one except objChildVisible. With a
        /// non-empty prefix, only children whose names start with it (case-sensitive) are hidden,
        /// and the rest keep their state. objChildVisible is made visible at the end even if it is
        /// not a child of objBase.
        /// </summary>
        public void HideAllChildrenExcept(xpBaseObject objBase, xpBaseObject objChildVisible, String strChildPrefix)
        {
            try
            {
                xpBaseObject xpChild;
                if (objBase.GetFirstChild(out xpChild))
                {
                    xpBaseObject xpFirstChild = xpChild;
                    xpBaseObject xpNextChild;
                    do
                    {
                        if (xpChild != objChildVisible)
                        {
                            if (strChildPrefix.Length > 0)
                            {
                                if (xpChild.Name.StartsWith(strChildPrefix))
                                {
                                    xpChild.Visible = false;
                                }
                            }
                            else
                                xpChild.Visible = false;
                        }
                        if (xpChild.GetNextSibling(out xpNextChild))
                        {
                            xpChild = xpNextChild;
                            // Stops if the sibling chain leads back to the first child, so a
                            // circular sibling list ends after one pass.
                            if (xpChild == xpFirstChild) xpChild = null;
                        }
                        else
                            xpChild = null;
                    } while (xpChild != null);
                }
                if (objChildVisible != null) objChildVisible.Visible = true;
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Unable to hide all tag children. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the first direct child whose name matches case-insensitively. It returns null
        /// when there is no match, when objBase has no children, or when a call throws (logged).
        /// Only one level is searched; TagObject handles nested paths.
        /// </summary>
        public xpBaseObject GetXpChildByName(xpBaseObject objBase, String strName)
        {
            try
            {
                xpBaseObject xpChild;
                if (objBase.GetFirstChild(out xpChild))
                {
                    xpBaseObject xpFirstChild = xpChild;
                    xpBaseObject xpNextChild;
                    do
                    {
                        if (String.Compare(xpChild.Name, strName, true) == 0)
                            return xpChild;

                        if (xpChild.GetNextSibling(out xpNextChild))
                        {
                            xpChild = xpNextChild;
                            if (xpChild == xpFirstChild) xpChild = null;
                        }
                        else
                            xpChild = null;
                    } while (xpChild != null);
                }
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Unable to find child named '" + strName + "'. Reason: " + ex.Message);
            }
            return null;
        }
        #endregion

        #region Tag Functions
        /// <summary>
        /// Resolves a tag name to a scene object. For 'A|B|C' it finds the top-level object A, then
        /// A's child named B, then B's child named C, comparing each child name case-insensitively.
        /// A name without '|' is looked up directly. The result is null when any level is missing.
        /// </summary>
        public xpBaseObject TagObject(string strTagName)
        {
            xpBaseObject xpObj = null;

            // This is a parent | child format
            // first confirm the parent exists
            int nb = strTagName.IndexOf('|');
            // A '|' at index 0 sends the whole string, pipe included, to the direct lookup in the
            // else branch.
            if (nb > 0)     // there must be a parent so index must be > 0
            {
                // Split the parent child parts and test the parent for existance.
                string[] aNames = strTagName.Split('|');

                if (m_xpScene.ObjectExistsByName(aNames[0]))
                    m_xpScene.GetObjectByName(aNames[0], out xpObj);          // set the parent into xpObj

                // Now, if xpObj is not null, then iteratively find and set the children into xpObj (next level move as we iterate the names loop)
                for (int i = 1; xpObj != null && i < aNames.Length; i++)
                {
                    xpBaseObject xpChild = null;
                    xpObj.GetFirstChild(out xpChild);      // assign xpChild to the first child of xpObj
                    // Each level scans only the direct children of the object found at the
                    // previous level, moving from sibling to sibling until a name matches.
                    while ((xpChild != null) && (String.Compare(xpChild.Name, aNames[i], true) != 0))   // while not null compare the names and advance as necessary
                        xpChild.GetNextSibling(out xpChild);  // assign xpChild to the next sibling of xpChild

                    // we are at the end of the list, exit
                    if (xpChild == null)
                    {
                        // A missing child makes the whole path fail, rather than returning the
                        // deepest object found so far.
                        xpObj = null;
                        break;
                    }

                    // only on an exact match do we reassign xpObj to be the match (and go to the next level and repeat)
                    xpObj = xpChild;
                }
            }
            else if (m_xpScene.ObjectExistsByName(strTagName))
                m_xpScene.GetObjectByName(strTagName, out xpObj);

            return xpObj;
        }

        /// <summary>
        /// Null when the tag is missing or the object is not a text object.
        /// </summary>
        public xpTextObject TagTextObject(string strTagName)
        {
            return TagObject(strTagName) as xpTextObject;
        }

        /// <summary>
        /// In cached mode, every cached entry whose name matches case-insensitively is updated, and
        /// the result is true if any assignment succeeded. Entries that are not text objects are
        /// skipped without logging. Pipe paths are resolved only in live mode, because cached names
        /// are compared as whole strings.
        /// </summary>
        public bool SetTagText(string strTagName, string strText)
        {
            bool bSuccess = false;

            if (m_bUseLocalXpObjects)
            {
                for (int i = 0; i < XpObjects.Count; i++)
                {
                    if (String.Compare(XpObjects[i].Name, strTagName, true) == 0)
                    {
                        xpTextObject xpTextObj = XpObjects[i].XpObj as xpTextObject;
                        if (xpTextObj != null)
                        {
                            try
                            {
                                xpTextObj.Text = strText;
                                bSuccess = true;
                            }
                            catch (Exception ex)
                            {
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + Scene.Name + "]::SetTagText '" + strTagName + "' failed. Reason: " + ex.Message);
                            }
                        }
                    }
                }
            }
            else
            {
                // Live mode updates only the single object that TagObject resolves.
                xpTextObject xpTextObj = TagTextObject(strTagName);
                if (xpTextObj != null)
                {
                    try
                    {
                        xpTextObj.Text = strText;
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Scene[" + Scene.Name + "]::SetTagText '" + strTagName + "' failed. Reason: " + ex.Message);
                    }
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Always looks the tag up live through TagObject, even in cached mode. It returns an empty
        /// string when the tag is missing or is not a text object.
        /// </summary>
        public string GetTagText(string strTagName)
        {
            xpTextObject xpTextObj = TagTextObject(strTagName);
            if (xpTextObj != null)
                return xpTextObj.Text;
            return String.Empty;
        }

        /// <summary>
        /// Uses the same cached or live choice as SetTagText. A null font returns false before any
        /// lookup. There is no exception handling here, so a failing assignment reaches the caller.
        /// </summary>
        public bool SetTagTextFont(string strTagName, XPression.xpFont objFont)
        {
            if (objFont == null) return false;

            bool bSuccess = false;
            if (m_bUseLocalXpObjects)
            {
                for (int i = 0; i < XpObjects.Count; i++)
                {
                    if (String.Compare(XpObjects[i].Name, strTagName, true) == 0)
                    {
                        xpTextObject xpTextObj = XpObjects[i].XpObj as xpTextObject;
                        if (xpTextObj != null)
                        {
                            // The current text is saved and cleared, the font is set, and the same
                            // text is assigned again, so the text is written after the new font is
                            // in place.
                            string strText = xpTextObj.Text;
                            xpTextObj.Text = String.Empty;
                            xpTextObj.CurrentFont = objFont;
                            xpTextObj.Text = strText;
                            bSuccess = true;
                        }
                    }
                }
            }
            else
            {
                xpTextObject xpTextObj = TagTextObject(strTagName);
                if (xpTextObj != null)
                {
                    string strText = xpTextObj.Text;
                    xpTextObj.Text = String.Empty;
                    xpTextObj.CurrentFont = objFont;
                    xpTextObj.Text = strText;
                    bSuccess = true;
                }
            }

            return bSuccess;
        }
        /// <summary>
        /// In cached mode all matching entries change; in live mode a missing tag is ignored
        /// without logging.
        /// </summary>
        public void SetTagVisible(string strTagName, bool bVisible)
        {
            if (m_bUseLocalXpObjects)
            {
                for (int i = 0; i < XpObjects.Count; i++)
                {
                    if (String.Compare(XpObjects[i].Name, strTagName, true) == 0)
                    {
                        XpObjects[i].XpObj.Visible = bVisible;
                    }
                }
            }
            else
            {
                xpBaseObject xpObj = TagObject(strTagName);
                if (xpObj != null) xpObj.Visible = bVisible;
            }
        }

        /// <summary>
        /// Overload for an object already in hand; null is ignored.
        /// </summary>
        public void SetTagVisible(xpBaseObject objBase, bool bVisible)
        {
            if (objBase != null) objBase.Visible = bVisible;
        }

        /// <summary>
        /// Returns null when no controller has that name, when retrieval reports failure (logged),
        /// or when a call throws (logged). A missing name is not logged.
        /// </summary>
        public xpAnimController GetAnimController(string strAnimName)
        {
            xpAnimController xpAnimObj = null;
            try
            {
                if (m_xpScene.AnimControllerExistsByName(strAnimName))
                {
                    if (!m_xpScene.GetAnimControllerByName(strAnimName, out xpAnimObj))
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'. Reason: Controller not found");
                        xpAnimObj = null;
                    }
                }
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'. Reason: " + ex.Message);
            }

            return xpAnimObj;
        }

        /// <summary>
        /// Wraps the controller in a BLXpAnimController; null passes through when the controller is
        /// not found.
        /// </summary>
        public BLXpAnimController GetBLXpAnimController(String strAnimName)
        {
            xpAnimController xpAnimObj = GetAnimController(strAnimName);
            if (xpAnimObj != null) return new BLXpAnimController(xpAnimObj);

            return null;
        }

        #region Tag - set logo
        public LogoWidthType LastTagLogoWidthType { get { return m_eLastTagLogoWidthType; } }
        /// <summary>
        /// Points a tag's texture at an image. In cached mode, strLogoPath may be a file, used as
        /// is, or a folder searched with a name taken from the material. In live mode it must be an
        /// existing file. Returns true if at least one matching object ends up showing the image.
        /// </summary>
        public bool SetTagLogo(string strTagName, string strLogoPath)
        {
            // Cleared first so that a failure or a live-mode call never leaves the previous logo's
            // shape behind.
            m_eLastTagLogoWidthType = LogoWidthType.None;

            // An empty tag name or path returns false before any lookup.
            if (strTagName.Length < 1 || strLogoPath.Length < 1) return false;

            bool bSuccess = false;
            string strLoggingError = "Scene[" + Scene.Name + "]::SetTagLogo '" + strTagName + "' failed. Reason: ";

            // Handling local tags for these renderings
            if (m_bUseLocalXpObjects)
            {
                // Both objects are built from the same path. Whichever exists decides below
                // whether the path is treated as a file or a folder, and the file is tested first.
                DirectoryInfo logoFolder = new DirectoryInfo(strLogoPath);
                FileInfo logoFile = new FileInfo(strLogoPath);

                for (int i = 0; i < XpObjects.Count; i++)
                {
                    if (String.Compare(XpObjects[i].Name, strTagName, true) == 0)
                    {
                        xpBaseObject xpObj = XpObjects[i].XpObj;

                        xpMaterial xpMat = null;
                        if (!xpObj.GetMaterial(0, out xpMat))
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the material");
                            // A tag without a readable first material is logged and skipped; other
                            // matching entries are still processed.
                            continue;
                        }

                        // Conditionally handle the path as a single file or folder
                        string strLogoFilename = String.Empty;
                        string strTestName = String.Empty;
                        if (logoFile.Exists)
                        {
                            strLogoFilename = strLogoPath;
                        }
                        else if (logoFolder.Exists)
                        {
                            // The base file name comes from the material name, which must start
                            // with '^'. The text up to the next '^' is used, or the rest of the
                            // name if there is no second '^'. '^HOME^1' gives 'HOME', '^HOME'
                            // gives 'HOME', and a name without a leading '^' gives nothing, so no
                            // search is made.
                            strTestName = xpMat.Name;

                            int nLoc = strTestName.IndexOf('^');
                            if (nLoc == 0)
                            {
                                int nLocEnd = strTestName.IndexOf('^', 1);
                                if (nLocEnd > nLoc)
                                    strTestName = strTestName.Substring(1, nLocEnd - 1);
                                else
                                    strTestName = strTestName.Substring(1);
                            }
                            else
                                strTestName = String.Empty;

                            if (!String.IsNullOrEmpty(strTestName))
                            {
                                // Only the top level of the folder is searched for base.*, and the
                                // first entry returned is taken. If 'HOME.png' and 'HOME.jpg' both
                                // exist, the choice depends on the order GetFiles returns.
                                FileInfo[] files = logoFolder.GetFiles(strTestName + ".*", SearchOption.TopDirectoryOnly);
                                if (files.Length > 0)
                                    strLogoFilename = files[0].FullName;
                            }
                        }
                        else
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - Logo folder '" + strLogoPath + "' not found");
                        }

                        // A file name is available only when the path was a file or the folder
                        // search found a match.
                        if (!String.IsNullOrEmpty(strLogoFilename))
                        {
                            try
                            {
                                xpBaseShader xpShader = null;

                                // Three shader names are tried in order: 'Texture2D', 'Texture
                                // 2D', then 'Texture'. The first one present on the material is
                                // used.
                                string strShader = "Texture2D";
                                if (!xpMat.ShaderExistsByName(strShader))
                                {
                                    strShader = "Texture 2D";
                                    if (!xpMat.ShaderExistsByName(strShader))
                                    {
                                        strShader = "Texture";
                                        if (!xpMat.ShaderExistsByName(strShader))
                                            strShader = String.Empty;
                                    }
                                }

                                if (strShader.Length > 0)
                                {
                                    if (xpMat.GetShaderByName(strShader, out xpShader))
                                    {
                                        try  // analyze the logo file aspect ratio
                                        {
                                            System.Drawing.Image img = System.Drawing.Image.FromFile(strLogoFilename);

                                            // Width over height classifies the image: above 1.25
                                            // is Wide, below 0.75 is Narrow, and anything else is
                                            // Square. 400x200 gives 2.0 (Wide), 200x400 gives 0.5
                                            // (Narrow), and 300x280 gives about 1.07 (Square). The
                                            // image is disposed straight away so the file is not
                                            // left open.
                                            double dRatio = (double)img.Width / (double)img.Height;
                                            img.Dispose();
                                            if (dRatio > 1.25)
                                                m_eLastTagLogoWidthType = LogoWidthType.Wide;
                                            else if (dRatio < 0.75)
                                                m_eLastTagLogoWidthType = LogoWidthType.Narrow;
                                            else
                                                m_eLastTagLogoWidthType = LogoWidthType.Square;
                                        }
                                        catch  // default to wide
                                        {
                                            // Any failure to read the image, such as an
                                            // unsupported format, sets Wide.
                                            m_eLastTagLogoWidthType = LogoWidthType.Wide;
                                        }

                                        // The shape is measured even when the file is unchanged.
                                        // The shader is reassigned, and the material written back,
                                        // only when its current file differs case-insensitively;
                                        // otherwise the call counts as success as it stands.
                                        if (String.Compare(xpShader.FileName, strLogoFilename, true) != 0)
                                        {
                                            if (xpShader.SetFileName(strLogoFilename))
                                            {
                                                // The material is written back to slot 0 only after
                                                // SetFileName reports success.
                                                xpObj.SetMaterial(0, xpMat);
                                                bSuccess = true;
                                            }
                                            else
                                            {
                                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename");
                                            }
                                        }
                                        else
                                        {
                                            bSuccess = true;
                                        }
                                    }
                                    else
                                    {
                                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the shader");
                                    }
                                }
                                else
                                {
                                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the shader - Unable to find shader 'Texture2D' nor 'Texture'");
                                }
                            }
                            catch (Exception ex)
                            {
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - " + ex.Message);
                            }
                        }
                        else if (logoFolder.Exists)
                        {
                            // With a folder path, a failed search is logged as 'File not found'
                            // when the material gave no base name, or with the searched pattern
                            // otherwise. A missing folder was already logged above.
                            if (String.IsNullOrEmpty(strTestName))
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - File not found");
                            else
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - No matches for file '" + strTestName + ".*' was found");
                        }
                    }
                }
            }
            else  // everything else
            {
                // Live mode resolves the tag through TagObject, requires an existing file, uses
                // only the 'Texture2D' shader and always reassigns the file. It does not measure
                // the image, so LastTagLogoWidthType stays None.
                xpBaseObject xpTag = TagObject(strTagName);
                if (xpTag != null)
                {
                    if (!File.Exists(strLogoPath))
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - File not found");
                    }
                    else
                    {
                        xpMaterial xpMat = null;
                        if (xpTag.GetMaterial(0, out xpMat))
                        {
                            try
                            {
                                xpBaseShader xpShader = null;
                                if (xpMat.GetShaderByName("Texture2D", out xpShader))
                                {
                                    if (xpShader.SetFileName(strLogoPath))
                                    {
                                        xpTag.SetMaterial(0, xpMat);
                                        bSuccess = true;
                                    }
                                    else
                                    {
                                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename");
                                    }
                                }
                                else
                                {
                                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the shader");
                                }
                            }
                            catch (Exception ex)
                            {
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - " + ex.Message);
                            }
                        }
                        else
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the material");
                        }
                    }
                }
            }
            return bSuccess;
        }
        #endregion

        #region Tag - set video
        /// <summary>
        /// Same structure as SetTagLogo(string, string) but for the 'Video' shader. It does no
        /// shape measurement and uses a different rule for taking the base file name from the
        /// material in folder mode.
        /// </summary>
        public bool SetTagVideo(string strTagName, string strVideoPath)
        {
            if (strTagName.Length < 1 || strVideoPath.Length < 1) return false;

            bool bSuccess = false;
            string strLoggingError = "Scene[" + Scene.Name + "]::SetTagVideo '" + strTagName + "' failed. Reason: ";

            // Handling local tags for these renderings
            if (m_bUseLocalXpObjects)
            {
                DirectoryInfo videoFolder = new DirectoryInfo(strVideoPath);
                FileInfo videoFile = new FileInfo(strVideoPath);

                for (int i = 0; i < XpObjects.Count; i++)
                {
                    if (String.Compare(XpObjects[i].Name, strTagName, true) == 0)
                    {
                        xpBaseObject xpObj = XpObjects[i].XpObj;

                        xpMaterial xpMat = null;
                        if (!xpObj.GetMaterial(0, out xpMat))
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the material");
                            continue;
                        }

                        // Conditionally handle the path as a single file or folder
                        string strVideoFilename = String.Empty;
                        if (videoFile.Exists)
                        {
                            strVideoFilename = strVideoPath;
                        }
                        else if (videoFolder.Exists)
                        {
                            // The base name is cut from the material name around '^'. It is the
                            // text between the first and second '^' when both exist; otherwise the
                            // text before a single '^', or the text after it when '^' is the first
                            // character. With no '^' the whole name is used. So 'A^CLIP^',
                            // 'CLIP^', '^CLIP' and 'CLIP' all give 'CLIP'.
                            string strTestName = xpMat.Name;

                            int nLoc = strTestName.IndexOf('^');
                            if (nLoc >= 0)
                            {
                                int nLocEnd = strTestName.IndexOf('^', nLoc + 1);
                                if (nLocEnd > nLoc)
                                    strTestName = strTestName.Substring(nLoc + 1, nLocEnd - nLoc - 1);
                                else if (nLoc > 0)
                                    strTestName = strTestName.Substring(0, nLoc);
                                else
                                    strTestName = strTestName.Substring(nLoc + 1);
                            }

                            if (!String.IsNullOrEmpty(strTestName))
                            {
                                // As for logos, the first entry of a top-level base.* search is
                                // used.
                                FileInfo[] files = videoFolder.GetFiles(strTestName + ".*", SearchOption.TopDirectoryOnly);
                                if (files.Length > 0)
                                    strVideoFilename = files[0].FullName;
                            }
                        }
                        else
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - Video folder '" + strVideoPath + "' not found");
                        }

                        if (!String.IsNullOrEmpty(strVideoFilename))
                        {
                            try
                            {
                                xpBaseShader xpShader = null;
                                // Only a shader named 'Video' is accepted; there is no list of
                                // fallback names as there is for logos.
                                if (xpMat.GetShaderByName("Video", out xpShader))
                                {
                                    // An unchanged file name (compared case-insensitively) is
                                    // reported as success without touching the shader.
                                    if (String.Compare(xpShader.FileName, strVideoFilename, true) != 0)
                                    {
                                        if (xpShader.SetFileName(strVideoFilename))
                                        {
                                            xpObj.SetMaterial(0, xpMat);
                                            bSuccess = true;
                                        }
                                        else
                                        {
                                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename");
                                        }
                                    }
                                    else
                                    {
                                        bSuccess = true;
                                    }
                                }
                                else
                                {
                                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the shader");
                                }
                            }
                            catch (Exception ex)
                            {
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - " + ex.Message);
                            }
                        }
                        else if (videoFolder.Exists)
                        {
                            // Reached with a folder path when no file matched. A missing folder
                            // was already logged above, and a file path always yields a file name.
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - File not found");
                        }
                    }
                }
            }
            else  // everything else
            {
                // Live mode mirrors SetTagLogo: an existing file is required, only the 'Video'
                // shader is used, and the file is always reassigned.
                xpBaseObject xpTag = TagObject(strTagName);
                if (xpTag != null)
                {
                    if (!File.Exists(strVideoPath))
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - File not found");
                    }
                    else
                    {
                        xpMaterial xpMat = null;
                        if (xpTag.GetMaterial(0, out xpMat))
                        {
                            try
                            {
                                xpBaseShader xpShader = null;
                                if (xpMat.GetShaderByName("Video", out xpShader))
                                {
                                    if (xpShader.SetFileName(strVideoPath))
                                    {
                                        xpTag.SetMaterial(0, xpMat);
                                        bSuccess = true;
                                    }
                                    else
                                    {
                                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename");
                                    }
                                }
                                else
                                {
                                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the shader");
                                }
                            }
                            catch (Exception ex)
                            {
                                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to set the shader filename - " + ex.Message);
                            }
                        }
                        else
                        {
                            MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, strLoggingError + "Unable to get the material");
                        }
                    }
                }
            }
            return bSuccess;
        }
        #endregion



        // set logo passing the rendering object itself
        public bool SetTagLogo(xpBaseObject objLogo, string strLogoPath)
        {
            // For an object already in hand: the file must exist and only the 'Texture2D' shader
            // is used. Each failure is logged and returns false. LastTagLogoWidthType is not
            // touched here.
            if (strLogoPath.Length < 1) return false;

            if (objLogo == null)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Logo object is null");
                return false;
            }

            // The name is read up front only for use in log messages.
            string strLogoName = objLogo.Name;

            if (!File.Exists(strLogoPath))
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strLogoName + "' to '" + strLogoPath + "'. File not found");
                return false;
            }

            xpMaterial xpMat = null;

            if (!objLogo.GetMaterial(0, out xpMat))
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Unable to get the material for '" + strLogoName + "'");
                return false;
            }

            try
            {
                xpBaseShader xpShader = null;
                if (xpMat.GetShaderByName("Texture2D", out xpShader))
                {
                    if (xpShader.SetFileName(strLogoPath))
                    {
                        objLogo.SetMaterial(0, xpMat);
                        return true;
                    }
                    else
                    {
                        MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strLogoName + "' to '" + strLogoPath + "'");
                    }
                }
                else
                {
                    MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Unable to get the shader for '" + strLogoName + "'");
                }
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "SetTagLogo - Unable to set the shader filename for '" + strLogoName + "' - Reason: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads the file name from the 'Texture2D' shader of the tag, resolved live. An empty
        /// string means the tag, material or shader could not be reached, and each of these cases
        /// is logged.
        /// </summary>
        public string GetTagLogo(string strTagName)
        {
            xpBaseObject xpTag = TagObject(strTagName);
            if (xpTag == null)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "GetTagLogo - Unable to find the object '" + strTagName + "'");
                return String.Empty;
            }

            xpMaterial xpMat = null;

            if (!xpTag.GetMaterial(0, out xpMat))
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "GetTagLogo - Unable to get the material for '" + strTagName + "'");
                return String.Empty;
            }

            try
            {
                xpBaseShader xpShader = null;
                if (xpMat.GetShaderByName("Texture2D", out xpShader))
                    return xpShader.FileName;

                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "GetTagLogo - Unable to get the shader for '" + strTagName + "'");
            }
            catch (Exception ex)
            {
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "GetTagLogo - Unable to get the image file for '" + strTagName + "' - Reason: " + ex.Message);
            }

            return String.Empty;
        }

        /// <summary>
        /// Replaces material slot 0 of the live-resolved tag and returns what SetMaterial reports.
        /// A missing tag gives false without logging, and the cached list is not consulted.
        /// </summary>
        public bool SetTagLogoMat(string strTagName, xpMaterial xpMatObj)
        {
            xpBaseObject xpTag = TagObject(strTagName);
            if (xpTag == null) return false;

            return xpTag.SetMaterial(0, xpMatObj);
        }
        #endregion

        #region Local Tag Support
        public DateTime LastUpdated
        {
            set { m_dtLastUpdated = value; }
            get { return m_dtLastUpdated; }
        }
        /// <summary>
        /// Builds the tag cache and logs any invalid tag names as one warning; the overload does
        /// the work.
        /// </summary>
        public int InitActiveObjectsList()
        {
            return InitActiveObjectsList(null);
        }

        /// <summary>
        /// Rebuilds the three track caches from scratch. Call it before EnableAnimTrack,
        /// GetTrackEvent or GetTrackAnimClip, which otherwise see no data, or stale data from an
        /// earlier call.
        /// </summary>
        public void InitActiveTrackAnimClips()
        {
            if (m_XpAnimClips == null)
                m_XpAnimClips = new Dictionary<String, List<XPression.xpSceneDirectorClip>>();
            else
                m_XpAnimClips.Clear();

            if (m_XpTracks == null)
                m_XpTracks = new Dictionary<String, List<XPression.xpSceneDirectorTrack>>();
            else
                m_XpTracks.Clear();

            if (m_XpTrackEvents == null)
                m_XpTrackEvents = new List<xpSceneDirectorClip>();
            else
                m_XpTrackEvents.Clear();

            // Only these three reserved tracks supply '^' animation and event clips. Below, track
            // names are matched against them as case-insensitive prefixes.
            string[] aValidAnimTrks = { "@SCENE", "@SCORE", "@BONUS" };
            foreach (string strValidAnimTrk in aValidAnimTrks)
            {
                // Clips are gathered through BLXpTrackEvent.GetActiveClipsOnTracks; a null or
                // empty result skips that track.
                List<xpSceneDirectorClip> aClips = BLXpTrackEvent.GetActiveClipsOnTracks(this, strValidAnimTrk, SceneDirectorClipType.ct_AnimController);

                if (aClips != null && aClips.Count > 0)
                {
                    List<xpSceneDirectorClip> aACs = new List<xpSceneDirectorClip>();
                    foreach (xpSceneDirectorClip anAC in aClips)
                    {
                        if (anAC.Name.StartsWith("^"))
                            aACs.Add(anAC);
                    }
                    // Stored under '@scene', '@score' or '@bonus'. The key is added whenever any
                    // clip came back, even if none started with '^', which leaves an empty list.
                    m_XpAnimClips.Add(strValidAnimTrk.ToLower(), aACs);
                }

                // Event clips are kept only if their names start with '^', and all of them go into
                // one list whatever track they came from.
                aClips = BLXpTrackEvent.GetActiveClipsOnTracks(this, strValidAnimTrk, SceneDirectorClipType.ct_Event);
                if (aClips != null && aClips.Count > 0)
                {
                    foreach (xpSceneDirectorClip trkEvent in aClips)
                    {
                        if (trkEvent.Name.StartsWith("^"))
                            m_XpTrackEvents.Add(trkEvent);
                    }
                }
            }

            // Second pass over every director track. A track with clips and a name is grouped for
            // enabling when its name starts with '@'; otherwise its '@' animation clips are
            // collected.
            for (int d = 0; d < m_xpScene.SceneDirector.TrackCount; d++)
            {
                xpSceneDirectorTrack track;
                if (m_xpScene.SceneDirector.GetTrack(d, out track))
                {
                    List<xpSceneDirectorTrack> aTrackList = null;
                    if (track.ClipCount > 0 && track.Name != null)
                    {
                        if (track.Name.StartsWith("@"))
                        {
                            bool bIsValidTrackName = false;
                            for (int n = 0; n < aValidAnimTrks.Length; n++)
                            {
                                // This is a prefix match, so a track named '@Score Home' qualifies
                                // under '@SCORE' and is stored under its own full lowercased name.
                                if (track.Name.StartsWith(aValidAnimTrks[n], StringComparison.CurrentCultureIgnoreCase))
                                {
                                    bIsValidTrackName = true;
                                    break;
                                }
                            }
                            if (bIsValidTrackName)
                            {
                                bool bAddNewKey = false;
                                aTrackList = null;
                                String strKey = track.Name.ToLower();
                                // Tracks whose lowercased names are equal share one list, so
                                // EnableAnimTrack switches all of them together.
                                if (!m_XpTracks.TryGetValue(strKey, out aTrackList))
                                {
                                    aTrackList = new List<xpSceneDirectorTrack>();
                                    bAddNewKey = true;
                                }
                                aTrackList.Add(track);
                                if (bAddNewKey)
                                    m_XpTracks.Add(strKey, aTrackList);
                            }
                        }
                        else
                        {
                            // For other tracks, only animation clips whose names start with '@'
                            // are kept, the opposite prefix from the one used on the reserved
                            // tracks.
                            List<xpSceneDirectorClip> aClips = BLXpTrackEvent.GetActiveClipsOnTracks(this, track.Name, SceneDirectorClipType.ct_AnimController);

                            if (aClips != null && aClips.Count > 0)
                            {
                                List<xpSceneDirectorClip> aACs = new List<xpSceneDirectorClip>();
                                foreach (xpSceneDirectorClip anAC in aClips)
                                {
                                    if (anAC.Name.StartsWith("@"))
                                        aACs.Add(anAC);
                                }
                                // Track names must be unique once lowercased here: Dictionary.Add
                                // throws on a repeated key, and the exception is not caught in
                                // this method.
                                m_XpAnimClips.Add(track.Name.ToLower(), aACs);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds XpObjects from the scene's objects whose names start with '^'. Names that pass
        /// IsTagValid are cached and the rest go to lstInvalidTags. Passing null makes the method
        /// collect and log them itself as a warning. Passing a list leaves reporting to the caller
        /// and appends to whatever the list already holds. Returns the number cached.
        /// </summary>
        public int InitActiveObjectsList(List<string> lstInvalidTags)
        {
            if (XpObjects == null)
                XpObjects = new List<XpObjInfo>();
            else
                XpObjects.Clear();

            bool bResolveInvalidTags = (lstInvalidTags == null);
            if (bResolveInvalidTags)
                lstInvalidTags = new List<string>();

            try
            {
                xpBaseObject objBase;
                for (int i = 0; i < Scene.ObjectCount; i++)
                {
                    // GetObject's result is checked before the name is read, so an index that
                    // yields no object is skipped.
                    if (Scene.GetObject(i, out objBase) && objBase.Name.StartsWith("^"))
                    {
                        if (IsTagValid(objBase.Name))
                            XpObjects.Add(new XpObjInfo(objBase.Name, objBase));
                        else
                            lstInvalidTags.Add(objBase.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan but keeps the entries cached so far, and the mode
                // flag below is still set from them.
                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Error, "InitActiveObjectsList failed for Scene '" + Scene.Name + "'. Reason: " + ex.Message);
            }

            if (bResolveInvalidTags && lstInvalidTags.Count > 0)
            {
                // Builds a comma-separated list of quoted names, such as '^FOO', '^BAR' for two
                // invalid tags.
                String strInvTags = "'" + lstInvalidTags[0] + "'";
                for (int i = 1; i < lstInvalidTags.Count; i++)
                {
                    strInvTags += ", '" + lstInvalidTags[i] + "'";
                }

                MineRia.ErrorLog.Log(MineRia.ErrorLogType.Warning, "Scene '" + Scene.Name + "' has invalid tag(s): " + strInvTags);
            }

            // Cached mode turns on exactly when at least one valid tag was found; a scene with
            // none falls back to live lookups.
            m_bUseLocalXpObjects = (XpObjects.Count > 0);
            return XpObjects.Count;
        }
        /// <summary>
        /// Waits only if the director position already lies between nStart and nEnd inclusive, and
        /// otherwise returns at once. It then polls every 100 ms until the position passes nEnd in
        /// the direction of play or nRange / 3 + 1 polls have passed.
        /// </summary>
        public void WaitFor(int nStart, int nEnd)
        {
            bool bForward = nEnd > nStart;
            // Example: nStart 100 and nEnd 40 means backward play with nRange 60 and nMax 21, so
            // it waits while the position is above 40, for at most about 2.1 seconds.
            int nRange = nEnd > nStart ? nEnd - nStart : nStart - nEnd;
            int nMax = nRange / 3 + 1;
            int nCurrentPos = (int)m_xpScene.SceneDirector.Position;

            if ((bForward && nCurrentPos >= nStart && nCurrentPos <= nEnd) ||
                (!bForward && nCurrentPos >= nEnd && nCurrentPos <= nStart))
            {
                for (int i = 0; (bForward && (m_xpScene.SceneDirector.Position < nEnd)
                    || (!bForward && (m_xpScene.SceneDirector.Position > nEnd))) && i < nMax; ++i)
                {
                    Thread.Sleep(100);
                }
            }
        }
        /// <summary>
        /// Setting this to true by hand requires XpObjects to have been built by
        /// InitActiveObjectsList, because the cached setters loop over it.
        /// </summary>
        public bool UseLocalXpObjects
        {
            get { return m_bUseLocalXpObjects; }
            set { m_bUseLocalXpObjects = value; }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Calling it more than once changes nothing after the first call, because dispose finds
        /// m_bDisposed already set.
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        private void dispose(bool disposing)
        {
            // The caches are cleared only on an explicit Dispose. From the finalizer, disposing is
            // false and only the flag is set.
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    if (XpObjects != null)
                    {
                        for (int i = 0; i < XpObjects.Count; i++)
                        {
                            // Each cached entry's object reference is nulled before the list is
                            // dropped; the XPression objects themselves are not released here.
                            XpObjects[i].XpObj = null;
                        }
                        XpObjects.Clear();
                        XpObjects = null;
                    }

                    if (m_XpAnimClips != null)
                    {
                        foreach (KeyValuePair<String, List<XPression.xpSceneDirectorClip>> aTrack in m_XpAnimClips)
                        {
                            List<XPression.xpSceneDirectorClip> lstClips = aTrack.Value;
                            if (lstClips != null && lstClips.Count > 0)
                            {
                                for (int i = 0; i < lstClips.Count; i++)
                                    lstClips[i] = null;
                                lstClips.Clear();
                            }
                        }
                        m_XpAnimClips.Clear();
                        m_XpAnimClips = null;
                    }

                    if (m_XpTracks != null)
                    {
                        foreach (KeyValuePair<String, List<XPression.xpSceneDirectorTrack>> aTrack in m_XpTracks)
                        {
                            List<XPression.xpSceneDirectorTrack> lstTrks = aTrack.Value;
                            if (lstTrks != null && lstTrks.Count > 0)
                            {
                                for (int i = 0; i < lstTrks.Count; i++)
                                    lstTrks[i] = null;
                                lstTrks.Clear();
                            }
                        }
                        m_XpTracks.Clear();
                        m_XpTracks = null;
                    }

                    if (m_XpTrackEvents != null)
                    {
                        for (int i = 0; i < m_XpTrackEvents.Count; i++)
                            m_XpTrackEvents[i] = null;
                        m_XpTrackEvents.Clear();
                        m_XpTrackEvents = null;
                    }

                    // Do not delete objects that were not allocated by C# using 'new'
                    if (m_xpScene != null)
                        m_xpScene = null;
                }
            }

            // Set outside the check, so it is true after either path.
            m_bDisposed = true;
        }

        /// <summary>
        /// Gives index-based access to the cached tags in the order the scene listed them, for
        /// callers looping from 0 to the count returned by InitActiveObjectsList. An index out of
        /// range, or a list not yet built, gives null.
        /// </summary>
        public xpBaseObject GetActiveTagObject(int nNdx)
        {
            if (XpObjects != null && nNdx >= 0 && nNdx < XpObjects.Count)
                return XpObjects[nNdx].XpObj;
            return null;
        }

        public void EnableAnimTrack(bool bEnable, Object objTracks)
        {
            // Returns early until InitActiveTrackAnimClips has cached at least one '@' track.
            if (m_XpTracks == null || m_XpTracks.Count < 1)
                return;

            List<String> aTrk = new List<string>();
            String strTrk = objTracks as String;
            if (strTrk != null)
            {
                aTrk.Add(strTrk);
            }
            else
            {
                List<String> aTrkStrings = objTracks as List<String>;
                if (aTrkStrings != null)
                {
                    aTrk.AddRange(aTrkStrings);
                }
                else
                {
                    String[] aTrkStrArray = objTracks as String[];
                    if (aTrkStrArray != null)
                    {
                        aTrk.AddRange(aTrkStrArray);
                    }
                }
            }

            if (aTrk.Count < 1)
                return;

            for (int i = 0; i < aTrk.Count; i++)
            {
                strTrk = aTrk[i].ToLower();
                List<xpSceneDirectorTrack> aTrks = null;
                if (m_XpTracks.TryGetValue(strTrk, out aTrks))
                {
                    for (int n = 0; n < aTrks.Count; n++)
                    {
                        aTrks[n].Enabled = bEnable;
                    }
                }
            }
        }

        /// <summary>
        /// Linear, case-insensitive search of the cached '^' event clips. The first match wins, and
        /// null means there was no match or the cache was never built.
        /// </summary>
        public xpSceneDirectorClip GetTrackEvent(string strEventName)
        {
            if (m_XpTrackEvents != null)
            {
                for (int i = 0; i < m_XpTrackEvents.Count; i++)
                {
                    if (String.Compare(m_XpTrackEvents[i].Name, strEventName, true) == 0)
                        return m_XpTrackEvents[i];
                }
            }

            return null;
        }
        /// <summary>
        /// Searches every cached clip list in dictionary enumeration order and returns the first
        /// clip whose name matches case-insensitively. A name present on two tracks yields the one
        /// from whichever list is enumerated first.
        /// </summary>
        public xpSceneDirectorClip GetTrackAnimClip(string strName)
        {
            if (m_XpAnimClips == null)
                return null;

            strName = strName.ToLower();
            foreach (KeyValuePair<String, List<XPression.xpSceneDirectorClip>> kvp in m_XpAnimClips)
            {
                List<xpSceneDirectorClip> aNames = kvp.Value;
                if (aNames != null)
                {
                    for (int i = 0; i < aNames.Count; i++)
                    {
                        if (String.Compare(strName, aNames[i].Name, true) == 0)
                        {
                            return aNames[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checked by dispose so the caches are cleared only once.
        /// </summary>
        private bool m_bDisposed;
        #endregion
    }
}
