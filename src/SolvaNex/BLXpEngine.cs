/*
 * Wraps an XPression engine object to find, load and close projects and to fetch scenes,
 * materials, fonts, transitions and audio by name. Scenes fetched through GetScene and
 * GetSceneWithTag are cached in one dictionary shared by the Free and Clear methods, so a repeat
 * request returns the same BLXpScene instance. GetSceneLocal bypasses that cache. Failures are
 * mostly logged through ErrorLog and turned into null or false rather than thrown. The constructor
 * that creates an engine is the exception: it logs the error and then rethrows it.
 */
using System;
using System.Collections.Generic;
using XPression;
using MineRia;

namespace SolvaNex
{
    public class BLXpEngine
    {
        /// <summary>
        /// Every method forwards to this engine, and none of them checks it for null, so a null
        /// passed to the wrapping constructor or to Engine fails on first use.
        /// </summary>
        private XPression.xpEngine m_xpEngine;
        /// <summary>
        /// Scene cache. Non-tagged scenes are keyed by their lower-cased name; tagged scenes are
        /// keyed by name + "::Tag[" + tag + "]" with the name's case kept. For example, "Score"
        /// tagged "home" gives "Score::Tag[home]".
        /// </summary>
        private Dictionary<string, BLXpScene> m_dctScenes;

        /// <summary>
        /// constructor
        /// creates a new xpEngine instance
        /// </summary>
        public BLXpEngine()
        {
            // Creating the engine object can fail, for example when the COM component is not
            // available.
            try
            {
                m_xpEngine = new xpEngine();

                m_dctScenes = new Dictionary<string, BLXpScene>();
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Warning, "BLXpEngine - failed to create an xpEngine instance. Reason: " + e.Message);
                // Rethrows after logging, so no half-built wrapper is ever returned.
                throw;
            }
        }

        /// <summary>
        /// constructor
        /// wraps an existing xpEngine instance
        /// </summary>
        public BLXpEngine(xpEngine engine)
        {
            m_xpEngine = engine;
            m_dctScenes = new Dictionary<string, BLXpScene>();
        }
        #region Properties
        public xpEngine Engine
        {
            get { return m_xpEngine; }
            // Replacing the engine does not clear m_dctScenes, so scenes already cached still
            // refer to objects fetched from the previous engine.
            set { m_xpEngine = value; }
        }
        #endregion
        #region Project Methods
        /// <summary>
        /// Scans the engine's projects in index order and matches FileName against the path as
        /// plain strings, ignoring case only, so a relative path and an absolute path to the same
        /// file do not match.
        /// </summary>
        public xpProject GetProject(string strProjectPath)
        {
            bool bProjectFound = false;
            xpProject prjFound = null;
            if (m_xpEngine.ProjectCount > 0)
            {
                for (int i = 0; i < m_xpEngine.ProjectCount; ++i)
                {
                    // prjFound is overwritten on every successful GetProject call, so after a full
                    // scan with no match it still holds the last project. The flag is what decides
                    // the result.
                    if (m_xpEngine.GetProject(i, out prjFound))
                    {
                        if (string.Compare(prjFound.FileName, strProjectPath, true) == 0)
                        {
                            bProjectFound = true;
                            break;
                        }
                    }
                }
            }
            
            
            if (bProjectFound)
            {
                return prjFound;
            }
            return null;
        }

        public bool IsProjectLoaded(string strProjectPath)
        {
            bool bProjectFound = false;
            if (m_xpEngine.ProjectCount > 0)
            {
                xpProject prjFound = null;
                for (int i = 0; i < m_xpEngine.ProjectCount; ++i)
                {
                    if (m_xpEngine.GetProject(i, out prjFound))
                    {
                        if (string.Compare(prjFound.FileName, strProjectPath, true) == 0)
                        {
                            bProjectFound = true;
                            break;
                        }
                    }
                }
            }
            return bProjectFound;
        }

        /// <summary>
        /// Returns false both when the project is already loaded and when loading fails, so false
        /// alone does not mean the project is missing.
        /// </summary>
        public bool LoadProject(string strProjectPath)
        {
            try
            {
                bool bProjectLoaded = IsProjectLoaded(strProjectPath);
                if (!bProjectLoaded)
                {
                    // Passes true for the Activate argument on each new load.
                    return m_xpEngine.AddProject(strProjectPath, true);
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Warning, "BLXpEngine - failed to load project '" + strProjectPath + "'. Reason: " + e.Message);
            }
            return false;
        }

        public bool CloseProject(string strProjectPath)
        {
            try
            {
                // Every cached scene is disposed first, even when no project matches the path, so
                // later GetScene calls fetch fresh scenes from the engine.
                FreeAllScenes();
                xpProject prjFound = GetProject(strProjectPath);
                if (prjFound != null)
                {
                    return m_xpEngine.RemoveProject(prjFound);
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Warning, "BLXpEngine - failed to close current project. Reason: " + e.Message);
            }
            return false;
        }
        #endregion
        #region Scene Methods
        /// <summary>
        /// get a non-tagged scene
        /// </summary>
        public BLXpScene GetScene(string strName)
        {
            // The overloads without an action name log failures under the prefix "BLXpEngine".
            return GetScene(strName, "BLXpEngine");
        }
        /// <summary>
        /// get a non-tagged scene
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetScene(string strName, int nFrameBufferIndex, int nLayerIndex)
        {
            return GetScene(strName, "BLXpEngine", nFrameBufferIndex, nLayerIndex);
        }
        /// <summary>
        /// get a tagged scene (as a copy)
        /// </summary>
        public BLXpScene GetSceneWithTag(string strName, string strTag)
        {
            return GetSceneWithTag(strName, strTag, "BLXpEngine");
        }

        /// <summary>
        /// get a tagged scene (as a copy)
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetSceneWithTag(string strName, string strTag, int nFrameBufferIndex, int nLayerIndex)
        {
            return GetSceneWithTag(strName, strTag, "BLXpEngine", nFrameBufferIndex, nLayerIndex);
        }
        /// <summary>
        /// get a local scene
        /// </summary>
        public BLXpScene GetSceneLocal(string strName)
        {
            return GetSceneLocal(strName, "BLXpEngine");
        }
        /// <summary>
        /// get a local scene
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetSceneLocal(string strName, int nFrameBufferIndex, int nLayerIndex)
        {
            return GetSceneLocal(strName, "BLXpEngine", nFrameBufferIndex, nLayerIndex);
        }

        /// <summary>
        /// get a non-tagged scene
        /// </summary>
        public BLXpScene GetScene(string strName, string strActionName)
        {
            BLXpScene scene = null;
            // Lower-casing makes "Scoreboard" and "SCOREBOARD" share the key "scoreboard" and
            // therefore one cached instance. The lower-cased name is also what is sent to the
            // engine.
            string sLowerCaseName = strName.ToLower();
            
            // is there such scene in our cache
            if (!m_dctScenes.TryGetValue(sLowerCaseName, out scene))
            {
                // scene was not found, retrieve it from engine
                string strError = string.Empty;
                xpScene xprScene = null;
                try
                {
                    // AsCopy is false here, so the engine's own scene is wrapped, not a copy.
                    if (!m_xpEngine.SceneExistsByName(sLowerCaseName) || !m_xpEngine.GetSceneByName(sLowerCaseName, out xprScene, false))
                    {
                        strError = "Scene not found";
                    }
                }
                catch (Exception e)
                {
                    strError = e.Message;
                }
                // An empty error string means success. A failed lookup is logged but not cached,
                // so the next call tries the engine again.
                if (strError.Length > 0)
                {
                    scene = null;
                    ErrorLog.Log(ErrorLogType.Error, strActionName + " - failed to get Scene '" + strName + "'. Reason: " + strError);
                }
                else
                {
                    scene = new BLXpScene(xprScene);
                    // Only reached after the cache miss, so Add never meets a duplicate key.
                    m_dctScenes.Add(sLowerCaseName, scene);
                }
            }

            return scene;
        }

        /// <summary>
        /// get a non-tagged scene
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetScene(string strName, string strActionName, int nFrameBufferIndex, int nLayerIndex)
        {
            // get the actual scene
            BLXpScene scene = GetScene(strName, strActionName);
            // if the actual scene is retrieved set it's new default frame buffer and layer
            if (scene != null)
            {
                // This changes the shared cached instance, so every holder of the scene sees the
                // new frame buffer and layer.
                scene.SetFrameBufferAndLayer(nFrameBufferIndex, nLayerIndex);
            }
            return scene;
        }

        /// <summary>
        /// get a tagged scene (as a copy)
        /// </summary>
        public BLXpScene GetSceneWithTag(string strName, string strTag, string strActionName)
        {
            BLXpScene scene = null;
            // The key is case-sensitive, and FreeSceneWithTag must build exactly the same string
            // to find the entry.
            string sSceneKey = strName + "::Tag[" + strTag + "]";

            // is there such scene in our cache
            if (!m_dctScenes.TryGetValue(sSceneKey, out scene))
            {
                // scene was not found, retrieve it from engine
                string strError = string.Empty;
                xpScene xprScene = null;
                try
                {
                    // AsCopy is true, so each distinct tag gets its own copy of the scene.
                    // Repeated calls with the same tag return that same copy from the cache.
                    if (!m_xpEngine.SceneExistsByName(strName) || !m_xpEngine.GetSceneByName(strName, out xprScene, true))
                    {
                        strError = "Scene not found";
                    }
                }
                catch (Exception e)
                {
                    strError = e.Message;
                }
                if (strError.Length > 0)
                {
                    scene = null;
                    ErrorLog.Log(ErrorLogType.Warning, strActionName + " - failed to get Scene '" + strName + "'. Reason: " + strError);
                }
                else
                {
                    scene = new BLXpScene(xprScene);
                    m_dctScenes.Add(sSceneKey, scene);
                }
            }

            return scene;
        }

        /// <summary>
        /// get a tagged scene (as a copy)
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetSceneWithTag(string strName, string strTag, string strActionName, int nFrameBufferIndex, int nLayerIndex)
        {
            // get the actual scene
            BLXpScene scene = GetSceneWithTag(strName, strTag, strActionName); 
            // if the actual scene is retrieved set it's new default frame buffer and layer
            if (scene != null)
            {
                scene.SetFrameBufferAndLayer(nFrameBufferIndex, nLayerIndex);
            }
            
            return scene;
        }

        /// <summary>
        /// get a local scene
        /// </summary>
        public BLXpScene GetSceneLocal(string strName, string strActionName)
        {
            // retrieve the scene from engine
            string strError = string.Empty;
            xpScene xprScene = null;
            try
            {
                if (!m_xpEngine.SceneExistsByName(strName) || !m_xpEngine.GetSceneByName(strName, out xprScene, true))
                {
                    strError = "Scene not found";
                }
            }
            catch (Exception e)
            {
                strError = e.Message;
            }
            if (strError.Length > 0)
            {
                ErrorLog.Log(ErrorLogType.Warning, strActionName + " - failed to get Scene '" + strName + "'. Reason: " + strError);
            }
            else
            {
                // Every call makes a new copy that is never cached, so nothing in this class frees
                // or disposes it, and FreeScene cannot find it.
                return new BLXpScene(xprScene);
            }

            return null;
        }

        /// <summary>
        /// get a local scene
        /// sets the default buffer and layer
        /// </summary>
        public BLXpScene GetSceneLocal(string strName, string strActionName, int nFrameBufferIndex, int nLayerIndex)
        {
            // get the actual scene
            BLXpScene scene = GetSceneLocal(strName, strActionName); 
            // if the actual scene is retrieved set it's new default frame buffer and layer
            if (scene != null)
            {
                scene.SetFrameBufferAndLayer(nFrameBufferIndex, nLayerIndex);
            }
            
            return scene;
        }

        /// <summary>
        /// free scene (non-tagged)
        /// </summary>
        public bool FreeScene(string strName)
        {
            // Exceptions are swallowed. If Dispose throws, Remove is skipped and the entry stays
            // in the cache while false is returned.
            try
            {
                if (m_dctScenes.Count > 0)
                {
                    BLXpScene scene = null;
                    string sLowerCaseName = strName.ToLower();
                    // Uses the same lower-cased key as GetScene, so any casing of the name frees
                    // the same entry.
                    if (m_dctScenes.TryGetValue(sLowerCaseName, out scene))
                    {
                        scene.Dispose();
                        return m_dctScenes.Remove(sLowerCaseName);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// free scene (tagged)
        /// </summary>
        public bool FreeSceneWithTag(string strName, string strTag)
        {
            try
            {
                if (m_dctScenes.Count > 0)
                {
                    string sKey = strName + "::Tag[" + strTag + "]";
                    BLXpScene scene = null;
                    if (m_dctScenes.TryGetValue(sKey, out scene))
                    {
                        scene.Dispose();
                        return m_dctScenes.Remove(sKey);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        public void FreeAllScenes()
        {
            try
            {
                if (m_dctScenes.Count > 0)
                {
                    // If any Dispose throws, the loop stops and Clear is skipped, leaving every
                    // entry, including those already disposed, in the cache.
                    foreach (KeyValuePair<string, BLXpScene> keyPair in m_dctScenes)
                    {
                        keyPair.Value.Dispose();
                    }
                    m_dctScenes.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only cached scenes are affected. Scenes from GetSceneLocal stay online, and no entry is
        /// removed or disposed.
        /// </summary>
        public void ClearAllScenes()
        {
            // take all online cached scenes offline using a short fade transition,
            // scenes that are already offline are left alone
            if (m_dctScenes.Count > 0)
            {
                xpTransitionFactory xprTransitionFactory = null;
                xpTransition xprTransition = null;
                try
                {
                    // Transition index 0 of factory 0 is used, with a duration of 10. If any step
                    // throws, xprTransition may stay null and SetOffline receives null.
                    m_xpEngine.GetTransitionFactory(0, out xprTransitionFactory);
                    xprTransitionFactory.GetTransition(0, out xprTransition);
                    xprTransition.Duration = 10;
                }
                catch
                {
                }
                foreach (KeyValuePair<string, BLXpScene> keyPair in m_dctScenes)
                {
                    BLXpScene blScene = keyPair.Value;
                    string sSceneName = keyPair.Key;
                    try
                    {
                        // Each scene is handled in its own try, so one failure is logged and the
                        // remaining scenes are still processed.
                        if (blScene.Scene.IsOnline)
                        {
                            blScene.Scene.SetOffline(xprTransition);
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorLog.Log(ErrorLogType.Warning, "ClearAllScenes - unable to clear Scene '" + sSceneName + "'. Reason: " + e.Message);
                    }
                }
            }
        }
        #endregion
        #region Transition Methods
        public xpTransition GetFadeTransition(int nDuration)
        {
            xpTransition xpTran = null;
            // A duration of zero or less returns null without touching the engine. Unlike
            // ClearAllScenes, exceptions from the engine are not caught here.
            if (nDuration > 0)
            {
                xpTransitionFactory xprTransitionFactory = null;
                m_xpEngine.GetTransitionFactory(0, out xprTransitionFactory);
                if (xprTransitionFactory != null)
                {
                    xprTransitionFactory.GetTransition(0, out xpTran);
                    if (xpTran != null)
                    {
                        xpTran.Duration = nDuration;
                    }
                }
            }

            return xpTran;
        }
        #endregion
        #region Material Methods
        public xpMaterial GetMaterial(string strMaterialName)
        {
            xpMaterial xpMaterial = null;
            // An empty name returns null without asking the engine. A null name throws on Length.
            if (strMaterialName.Length > 0 && 
                m_xpEngine.MaterialExistsByName(strMaterialName) && 
                m_xpEngine.GetMaterialByName(strMaterialName, out xpMaterial))
            {
                return xpMaterial;
            }
            return null;
        }
        #endregion
        #region Font Methods
        public xpFont GetFont(string strFontName)
        {
            xpFont xpFont = null;
            // There is no existence check; the result rests only on GetFontByName's return value.
            if (strFontName.Length > 0 && m_xpEngine.GetFontByName(strFontName, out xpFont))
            {
                return xpFont;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// for internal use only
        /// </summary>
        public void Lock()
        {
            try
            {
                // Failures are ignored, so a caller cannot tell whether the engine was actually
                // locked.
                m_xpEngine.Lock();
            }
            catch
            {
            }
        }

        /// <summary>
        /// for internal use only
        /// </summary>
        public void Unlock()
        {
            try
            {
                // The engine method is spelled UnLock, and errors are swallowed just as in Lock.
                m_xpEngine.UnLock();
            }
            catch
            {
            }
        }

        #region Audio Methods
        public bool PlayAudio(string strName)
        {
            xpAudioFile xprAudioFile = null;
            try
            {
                // Returns true once Play has been called without throwing. A name that is not
                // found returns false without logging.
                if (m_xpEngine.GetAudioFileByName(strName, out xprAudioFile))
                {
                    xprAudioFile.Play();
                    return true;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Log(ErrorLogType.Warning, "PlayAudio - unable to play '" + strName + "'. Reason: " + e.Message);
            }
            return false;
        }
        #endregion
    }
}
