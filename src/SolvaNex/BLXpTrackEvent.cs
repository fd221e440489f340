/*
 * Classifies scene director clips as track events by the prefix of their name, and walks every
 * track of a BLXpScene to collect either those events or clips of a given type. GetTrackEventType
 * is the single test used by IsTrackEvent, GetTrackEvents and the constructor, so a clip's
 * classification cannot differ between them. The list helpers return the first match in list
 * order, or null.
 */
using System;
using System.Collections.Generic;
using XPression;

namespace SolvaNex
{
    public enum TrackEventType
    {
        /// <summary>
        /// The default value of a Type field, and the result for anything that is not an event
        /// clip.
        /// </summary>
        None = 0,
        On = 1,
        Loop = 2,
        Off = 3
    }
    
    internal class BLXpTrackEvent
    {
        private const string mc_strEventOn = "OnEvent";
        private const string mc_strEventOff = "OffEvent";
        private const string mc_strEventLoop = "LoopEvent";

        public string Name = string.Empty;
        public int Position = -1;
        public TrackEventType Type;
        public object Event;
        #region Static Methods
        public static TrackEventType GetTrackEventType(object xprTrackObj)
        {
            if(xprTrackObj != null)
            {
                // Any non-null object is cast directly, so passing something that is not an
                // xpSceneDirectorClip throws InvalidCastException.
                xpSceneDirectorClip xprClip = (xpSceneDirectorClip)xprTrackObj;
                if(xprClip.ClipType == SceneDirectorClipType.ct_Event)
                {
                    string clipName = xprClip.Name;
                    // Prefix checks are case-sensitive. For example, "OnEvent_Intro" gives On,
                    // while "onEvent_Intro" gives None.
                    if(clipName.StartsWith(mc_strEventOn))
                    {
                        return TrackEventType.On;
                    }
                    if(clipName.StartsWith(mc_strEventOff))
                    {
                        return TrackEventType.Off;
                    }
                    if(clipName.StartsWith(mc_strEventLoop))
                    {
                        return TrackEventType.Loop;
                    }
                }
            }
            return TrackEventType.None;
        }
        public static bool IsTrackEvent(object xprTrackObject)
        {
            TrackEventType eType = GetTrackEventType(xprTrackObject);
            return eType != TrackEventType.None;
        }
        public static BLXpTrackEvent GetTrackEventFromList(TrackEventType type, List<BLXpTrackEvent> lstEvents)
        {
            if(lstEvents != null)
            {
                foreach(BLXpTrackEvent blEvent in lstEvents)
                {
                    if(blEvent.Type == type)
                    {
                        return blEvent;
                    }
                }
            }
            return null;
        }
        public static List<BLXpTrackEvent> GetTrackEvents(BLXpScene scene)
        {
            List<BLXpTrackEvent> lstEvents = new List<BLXpTrackEvent>();
            // Disabled tracks are included, unlike in GetActiveClipsOnTracks.
            for (int i = 0; i < scene.SceneDirector.TrackCount; ++i)
            {
                xpSceneDirectorTrack xprTrack = null;
                if (scene.SceneDirector.GetTrack(i, out xprTrack) && xprTrack.ClipCount >= 1)
                {
                    xpSceneDirectorClip xprClip = null;
                    // Walks clips with GetFirstClip and GetNextClip, stopping when either call
                    // returns false or yields a null clip.
                    for(bool bHasClip = xprTrack.GetFirstClip(out xprClip); bHasClip && xprClip != null; bHasClip = xprTrack.GetNextClip(xprClip, out xprClip))
                    {
                        if (IsTrackEvent(xprClip))
                        {
                            lstEvents.Add(new BLXpTrackEvent(xprClip));
                        }
                    }
                }
            }
            return lstEvents;
        }

        public static List<xpSceneDirectorClip> GetActiveClipsOnTracks(BLXpScene scene, string strTrackName, SceneDirectorClipType eType)
        {
            List<xpSceneDirectorClip> lstActiveClips = new List<xpSceneDirectorClip>();
            for (int i = 0; i < scene.SceneDirector.TrackCount; ++i)
            {
                xpSceneDirectorTrack xprTrack = null;
                // Only enabled tracks are scanned. An empty or null filter matches every track,
                // and a track with a null name is always included. Otherwise the track name must
                // start with the filter, ignoring case: "Home" matches "home_score".
                if (scene.SceneDirector.GetTrack(i, out xprTrack) && xprTrack.Enabled && xprTrack.ClipCount >= 1 && (string.IsNullOrEmpty(strTrackName) || xprTrack.Name == null || xprTrack.Name.StartsWith(strTrackName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    xpSceneDirectorClip xprClip = null;
                    for (bool bHasClip = xprTrack.GetFirstClip(out xprClip); bHasClip && xprClip != null; bHasClip = xprTrack.GetNextClip(xprClip, out xprClip))
                    {
                        if(xprClip.ClipType == eType)
                        {
                            lstActiveClips.Add(xprClip);
                        }
                    }
                }
            }
            return lstActiveClips;
        }
        public static List<xpSceneDirectorClip> GetClips(BLXpScene scene, SceneDirectorClipType eType)
        {
            List<xpSceneDirectorClip> lstActiveClips = new List<xpSceneDirectorClip>();
            for (int i = 0; i < scene.SceneDirector.TrackCount; ++i)
            {
                xpSceneDirectorTrack xprTrack = null;
                if (scene.SceneDirector.GetTrack(i, out xprTrack) && xprTrack.ClipCount >= 1)
                {
                    xpSceneDirectorClip xprClip = null;
                    for (bool bHasClip = xprTrack.GetFirstClip(out xprClip); bHasClip && xprClip != null; bHasClip = xprTrack.GetNextClip(xprClip, out xprClip))
                    {
                        if (xprClip.ClipType == eType)
                        {
                            lstActiveClips.Add(xprClip);
                        }
                    }
                }
            }
            return lstActiveClips;
        }
        public static xpSceneDirectorClip GetClipFromList(string strName, List<xpSceneDirectorClip> lstClips)
        {
            if (lstClips != null)
            {
                foreach (xpSceneDirectorClip clipObj in lstClips)
                {
                    // Names are compared for whole equality, ignoring case, and the first match
                    // wins.
                    if (string.Compare(clipObj.Name, strName, true) == 0)
                    {
                        return clipObj;
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Leaves Name empty, Position at -1, Type at None and Event null.
        /// </summary>
        public BLXpTrackEvent()
        {
        }
        public BLXpTrackEvent(object xprTrackObj)
        {
            if(xprTrackObj != null)
            {
                xpSceneDirectorClip xprClip = (xpSceneDirectorClip)xprTrackObj;
                
                Name = xprClip.Name;
                Position = xprClip.Position;
                Type = GetTrackEventType(xprTrackObj);
                // Keeps the original clip object so callers can act on it later.
                Event = xprTrackObj;
            }
        }
    }
}
