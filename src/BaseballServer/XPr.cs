/*
 * Serves remote clients that drive an XPression graphics engine for baseball broadcasts. Open
 * registers a client, creates the engine wrapper on first use, checks the XPression version once,
 * loads or adds the project and turns on the chroma key; Close clears that client's graphics and
 * unregisters it. Game state such as teams, scores, count, bases, inning, sponsors and league is
 * held in fields set through properties, and the On methods copy it into scene tags or named text
 * objects before bringing a scene online. Score bar scenes are fetched once and kept in m_sceneBug
 * and m_sceneBigScore, while scenes fetched by getScene are cached in m_dctScenes and dropped
 * again when taken offline. Open must succeed before the scene methods are used, because they rely
 * on the m_xpEngine and m_dctScenes it creates.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using MineRia;
using SolvaNex;
using XPression;
using BaseballRemote;


namespace BaseballServer
{
	/// <summary>
	/// Remote server object that drives the XPression graphics scenes.
	/// </summary>
	
	public class XPr : MarshalByRefObject, IBaseballRemote
	{
		/// <summary>
		/// Returning null gives this remoting object an infinite lease, so the instance that
		/// clients talk to is not collected while it sits idle between calls.
		/// </summary>
		public override Object InitializeLifetimeService()
		{
			return(null);
		}



		/// <summary>
		/// Holds one xpScene for the m_dctScenes cache. getScene builds it from a scene it has
		/// already fetched, while the name-based constructor fetches from the engine itself and
		/// leaves Scene null, with an error logged, when the lookup returns false or throws.
		/// </summary>
		private class SceneObj
		{
			public xpScene Scene;

			public SceneObj(xpScene objScene)
			{
				Scene = objScene;
			}

			public SceneObj(string name, xpEngine engine)
			{
				try
				{
					if ( !engine.GetSceneByName(name, out Scene, true) )
					{
						ErrorLog.Log(ErrorLogType.Error, "Unable to load Scene '"+name+"' from the Xpf project");					
						Scene = null;
					}
				}
				catch(System.Exception e)
				{
					ErrorLog.Log(ErrorLogType.Error, "Unable to load Scene '"+name+"' from the Xpf project. Reason: "+ e.Message);					
					Scene = null;						
				}
			}
		}
		
		
		//---------------------------------------
		// IBaseballRemote Methods
		//---------------------------------------

		# region IBaseballRemote Methods


		private const int INTF_VERSION = 202;

		/// <summary>
		/// Names used in the Score Bar scene for the overlay animation controllers; the pitch speed
		/// and message names also serve as text tags. BugOn and BugOff look each one up and skip
		/// any that the scene lacks.
		/// </summary>
		private const string XPR_SPONSOR = "^SPONSOR";
		private const string XPR_PITCHSPEED = "^PITCHSPEED";
		private const string XPR_HOMERUN = "^HOMERUN";
		private const string XPR_MSG = "^MSG";

		/// <summary>
		/// The two- and three-argument overloads reject every caller with a version-mismatch
		/// message; only the four-argument Open below can connect a client.
		/// </summary>
		public bool Open(string strClientID, ref string strErrMsg)
		{
			strErrMsg = "The versions of BaseballBug Client and BaseballBug Server are mismatched. Please check the installation instructions.";
			ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. The BaseballBug Server and Client versions are mismatched");
			return false;
		}

		public bool Open(int nVersion, string strClientID, ref string strErrMsg)
		{
			strErrMsg = "The versions of BaseballBug Client and BaseballBug Server are mismatched. Please check the installation instructions.";
			ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. The BaseballBug Server and Client versions are mismatched");
			return false;
		}

		public bool OpenLocal(ref string strErrMsg)
		{
			// The server connects itself as a Bug-type client with the fixed ID "<Server>", which
			// is the one ID allowed through while Globals.VerifyOn is set.
			return(Open(INTF_VERSION, Globals.CLIENT_TYPE_BUG, "<Server>", ref strErrMsg));
		}

		/// <summary>
		/// Maps a client type constant to the label used in rejection messages; an unknown value
		/// gives "&lt;Unknown Type&gt;".
		/// </summary>
		private string getClientTypeDesc(int nType)
		{
			switch (nType)
			{
				case Globals.CLIENT_TYPE_SCOREBUG:
					return("Scorebug");
				case Globals.CLIENT_TYPE_STATS:
					return("Stats");					
				case Globals.CLIENT_TYPE_BUG:
					return("Bug");					
				default:
					return("<Unknown Type>");
			}
		}

		/// <summary>
		/// Admits a client after checks in a fixed order: the verification lock, a supported type,
		/// no conflicting client, and a matching interface version. It then creates and prepares
		/// the engine and project on first use and records the client. Any rejection or failure
		/// returns false with strErrMsg filled; success also resets m_bClosing.
		/// </summary>
		public bool Open(int nVersion, int nType, string strClientID, ref string strErrMsg)
		{
			// Only the server's own "<Server>" connection gets past this while verification runs,
			// so OpenLocal can still start up.
			if (Globals.VerifyOn && (strClientID != "<Server>"))
			{
				strErrMsg = "The BaseballBug Server is busy verifying the Graphics Tags and Resources. Please try connecting again later.";
				ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. The BaseballBug Server is busy verifying the Graphics Tags and Resources");
				return false;
			}
			
			// Each client type lists the types it cannot share the server with. A Scorebug client
			// excludes another Scorebug or a Bug, a Stats client excludes another Stats or a Bug,
			// and a Bug client excludes all three. For example, a Stats client joining while only
			// a Scorebug client is connected is accepted.
			List<int> alsAllowedClientTypes = new List<int>();
			if (nType == Globals.CLIENT_TYPE_SCOREBUG)
			{
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_SCOREBUG);
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_BUG);
			}
			else if (nType == Globals.CLIENT_TYPE_STATS)
			{
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_STATS);
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_BUG);
			}
			else if (nType == Globals.CLIENT_TYPE_BUG)
			{
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_BUG);
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_SCOREBUG);
				alsAllowedClientTypes.Add(Globals.CLIENT_TYPE_STATS);
			}
			else
			{
				strErrMsg = "Connection attempt by an unsupported BaseballBug Client type. Please check the installation instructions.";
				ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. An unknown Client type was specified");
				return false;
			}
			
			if (Globals.LstClients.Count > 0)
			{
				for (int i=0; i < alsAllowedClientTypes.Count; i++)
				{
					ClientInfo objClient = Utils.FindClientType(alsAllowedClientTypes[i]);				
					// A connected client of a conflicting type blocks the new one unless the IDs
					// match case-insensitively, so the same client can call Open again and
					// reconnect.
					if ((objClient != null) && (String.Compare(objClient.ClientID, strClientID, true) != 0))
					{
						string strType = getClientTypeDesc(alsAllowedClientTypes[i]);
						strErrMsg = "Another Baseball "+strType+" Client is already connected";
						ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. BaseballBug Server already has an existing Baseball "+strType+" Client");
						return(false);
					}
				}
			}
			
			// The version is checked only after the type and conflict checks, so a client with
			// both a conflict and a wrong version is told about the conflict.
			if (nVersion != INTF_VERSION)
			{
				strErrMsg = "The versions of Baseball "+getClientTypeDesc(nType)+" Client and BaseballBug Server are mismatched. Please check the installation instructions.";
				ErrorLog.Log(ErrorLogType.Error, "Connection attempt rejected. The BaseballBug Server and Client versions are mismatched");
				return false;
			}
		
			// Marks that the engine was created in this call, which forces the project and scene
			// setup below even if m_dctScenes already exists.
			bool bCreateXpEngine = false;
			
			try
			{
				// Engine setup runs only until m_xpEngine is set; later clients reuse the same
				// engine.
				if (m_xpEngine == null)
				{
					bCreateXpEngine = true;

					bool bAlreadyOpen = false;
					// Scans the running processes for XPression, or a short name starting with
					// "Xpress~", to learn whether the application was already open before the
					// engine object is created.
					Process[] alsProcesses = Process.GetProcesses();
					if (alsProcesses.Length > 0)
					{
						for (int i=0; i < alsProcesses.Length; i++)
						{
							string strProcessName;
							try { strProcessName = alsProcesses[i].ProcessName; }
							catch (InvalidOperationException) { continue; }	// the process ended after the list was taken
							if (strProcessName.Length > 0)
							{
								if ((String.Compare(strProcessName, "XPression", true) == 0)
									|| (strProcessName.StartsWith("Xpress~", StringComparison.CurrentCultureIgnoreCase)))
								{												
									bAlreadyOpen = true;
									break;
								}
							}
						}
					
					}					
						
					m_xpEngine = new BLXpEngine();
					if (bAlreadyOpen == false)
					{
						// Records that no XPression process was running when the engine object was
						// created.
						m_bLaunchedGUI = true;
					}
					
					// Show the UI according to the setting 'Show UI on Connect'
					m_xpEngine.Engine.ShowGUI(Globals.ShowUIOnConnect);		
					
					// Check that the XPression version matches the one this Server is built for
					if (!m_bXPrVersionTested)
					{
						// Set before the check runs, so the version warning appears at most once
						// per server object even if the query throws.
						m_bXPrVersionTested = true;
						
						int nMajor = 0;
						int nMinor = 0;
						int nBuild = 0;
						string strVersion = String.Empty;
						bool bResult = false;
						
						// A throwing version query is swallowed and leaves bResult false, which is
						// reported below as version information that could not be acquired.
						try
						{
							bResult = m_xpEngine.Engine.GetVersionInformation(out nMajor, out nMinor, out nBuild, out strVersion);
						}
						catch
						{
	
						}

						int nExpectedMajor = 7;
						int nExpectedMinor = 0;
						int nExpectedBuild = 3798;
						
						string strExpectedVersion = String.Format("{0}.{1}.{2}", nExpectedMajor, nExpectedMinor, nExpectedBuild);
						string strErrorMessage = String.Empty;
						// Major, minor and build must all match exactly; a different build number
						// alone produces the warning.
						if (bResult)
						{
							bool bReturnVersionOK = false;
							if ((nMajor == nExpectedMajor)
								 && (nMinor == nExpectedMinor)
								 && (nBuild == nExpectedBuild))
							{
								bReturnVersionOK = true;
							}
							
							if (!bReturnVersionOK)
							{
								strErrorMessage = "Expecting XPression " + strExpectedVersion + " but found " + nMajor.ToString() + "." + nMinor.ToString() + "." + nBuild.ToString() + " instead.";
							}
						}
						else
						{
							strErrorMessage = "Expecting XPression " +strExpectedVersion + " but version information could not be acquired.";
						}
						
						// A mismatch only warns: the message is logged and shown in a modal box,
						// which holds this Open call until it is dismissed, and then the project
						// is loaded anyway.
						if (!String.IsNullOrEmpty(strErrorMessage))
						{
							ErrorLog.Log(ErrorLogType.Warning, strErrorMessage);				
							System.Windows.Forms.MessageBox.Show(
								"Warning! "+strErrorMessage+"\n\nThe Server may not work correctly if the XPression API is different."
								, System.Windows.Forms.Application.ProductName
								, System.Windows.Forms.MessageBoxButtons.OK
								, System.Windows.Forms.MessageBoxIcon.Warning
								, System.Windows.Forms.MessageBoxDefaultButton.Button1
								, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly
							);
						}
					}															
				}
			}
			catch(System.Exception e)
			{
				// If the failure came after m_xpEngine was assigned, the next Open skips engine
				// creation but still runs the project setup, because m_dctScenes is still null.
				ErrorLog.Log(ErrorLogType.Error, "Unable to create XpEngine. Reason: "+ e.Message);					
				strErrMsg = "Unable to create XpEngine. Reason: "+ e.Message;
				
				return false;				
			}
				
			
			try
			{
				// m_dctScenes is created only at the end of this block, so its null value also
				// means project setup has not finished; a failure part way leaves it null and the
				// next Open repeats the setup.
				if (bCreateXpEngine || (m_dctScenes == null))
				{					
					// Load mode opens Globals.ProjectFile as the engine's project; leaving
					// m_bAddProject false makes IsProjectActive compare Engine.ProjectFileName
					// with that file.
					if (Globals.LoadProject)
					{						
						m_bAddProject = false;
											
						if (!m_xpEngine.Engine.LoadProject(Globals.ProjectFile))
						{
							strErrMsg = "Unable to load XPression Project File. Reason: <Unknown>";
							ErrorLog.Log(ErrorLogType.Error, strErrMsg);
							
							return false;
						}
						// Fall through
					}
					else
					{
						// Add mode keeps any project the user already has open, adds
						// Globals.ProjectFile beside it unless it is already loaded, and makes it
						// active just long enough to open its scenes.
						m_bAddProject = true;

						// Save any project that was alredy opened
						xpProject xpOpenedProject = m_xpEngine.Engine.ActiveProject;
						
						if (m_xpEngine.Engine.ProjectCount > 0)
						{
							// A copy of the project that is already loaded is reused rather than
							// added a second time.
							xpProject xpExistingProject = m_xpEngine.GetProject(Globals.ProjectFile);
							
							if (xpExistingProject != null)
							{
								m_bAddProject = false;
							}
						}

						// Check if the project needs to be added.
						if (m_bAddProject)
						{
							if (!m_xpEngine.Engine.AddProject(Globals.ProjectFile, true))
							{
								strErrMsg = "Unable to add XPression Project File. Reason: <Unknown>";
								ErrorLog.Log(ErrorLogType.Error, strErrMsg);
							
								return false;
							}
						}
						
						// Get the added project
						m_xpProject = m_xpEngine.GetProject(Globals.ProjectFile);
						// Even after AddProject succeeds, the project must also be found by file
						// name; m_xpProject is what IsProjectActive compares against in add mode.
						if (m_xpProject == null)
						{
							strErrMsg = "Failed to add XPression file. Reason: Unable to find project in XPression eventhough XPF was added successfully";
							ErrorLog.Log(ErrorLogType.Error, strErrMsg);
							
							return false;														
						}
						
						// Activate the added project
						m_xpEngine.Engine.SetActiveProject(m_xpProject);
						
						// Open every scene of the project
						for (int i=0;i<m_xpEngine.Engine.SceneCount; i++)
						{
							// Each scene is fetched once by name with the action label "Open"; the
							// returned scene objects are not kept here.
							string sceneName = m_xpEngine.Engine.GetSceneName(i);
							m_xpEngine.GetScene(sceneName, "Open");
						}
						
						// Restore the active project back to what the user had open before
						if (xpOpenedProject != null)
						{
							// The user's earlier project is made active again only if it had a
							// file name and differs from the active one, so the server's project
							// stays loaded without being active.
							if (xpOpenedProject.FileName != null)
							{							
								if (m_xpEngine.Engine.ActiveProject != null)
								{
									if (xpOpenedProject.FileName != m_xpEngine.Engine.ActiveProject.FileName)
									{
										m_xpEngine.Engine.SetActiveProject(xpOpenedProject);                                                                                                                                    
									}
								}
							}
						}
					}

					// Two fades shared by the scene changes: m_xpTransFade, built with 10, is used
					// by ClearAll and the non-animated stats offline path; m_xpTransFadeMain,
					// built with 3, switches between the two score bar scenes and serves the
					// non-animated path of setSceneOffline for BLXpScene.
					m_xpTransFade = m_xpEngine.GetFadeTransition(10);
					m_xpTransFadeMain = m_xpEngine.GetFadeTransition(3);	

					m_dctScenes = new Dictionary<string, SceneObj>();

					// The chroma key scene comes up as part of setup, before any client graphics
					// are shown.
					ChromaKeyOn();

					// Publishes this instance through Globals.XPr once the engine and project are
					// ready.
					Globals.XPr = this;
				}
			
				// A client reconnecting with an ID that is already listed is not added twice.
				if (Utils.FindClient(strClientID) == null)
				{
					Globals.LstClients.Add(new ClientInfo(strClientID, nType));
				}
				
				m_bClosing = false;
				return true;
			}
			catch(System.Exception e)
			{
				strErrMsg = "Unable to load XPression Project File. Reason: "+ e.Message;
				ErrorLog.Log(ErrorLogType.Error, strErrMsg);
			}
			return false;
		}
		
												
		/// <summary>
		/// Returns false for an unknown ID. Otherwise it clears only the graphics of the client's
		/// type: the score bar for a Scorebug client, the stats scenes for a Stats client, and
		/// every cached scene for any other type, Bug included, before removing the client.
		/// </summary>
		public bool Close(string strClientID)
		{
			try
			{
				int nNdx = -1;
				ClientInfo objClient = Utils.FindClient(strClientID, ref nNdx);
				
				if (objClient == null)
				{
					return false;
				}

				if (objClient.Type == Globals.CLIENT_TYPE_SCOREBUG)
					ClearAllScorebug();
				else if (objClient.Type == Globals.CLIENT_TYPE_STATS)
					ClearAllStats();
				else
					ClearAll();
				
				// nNdx comes from the same FindClient lookup, so the removed entry is the one
				// whose graphics were just cleared.
				Globals.LstClients.RemoveAt(nNdx);

				// Close returns only after a one-second pause following the removal.
				Thread.Sleep(1000);

				return true;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to Close connection to client. Reason: "+ e.Message);					
			}
			
			return(false);
		}
		
		
		public bool IsOpened(string strClientID)
		{
			if (Utils.FindClient(strClientID) == null)
			{
				return(false);
			}				
			return(true);
		}
		
		public BLXpEngine Engine
		{
			get {return(m_xpEngine);}
		}
		
		public bool IsTrialVersion
		{
			get {return Globals.EnableTrialShutdown; }
		}

		public int TrialVersionDuration
		{
			get {return Globals.TrialDuration; }
		}
		
		public bool LinkBugOnAndBigScore 
		{
			get { return m_bLinkBugOnAndBigScore; }
			set { m_bLinkBugOnAndBigScore = value; }
	    }

		/// <summary>
		/// These framebuffer and layer values are read from Globals: the score bar uses the
		/// Scorebar pair and other BLXpEngine scenes the Others pair, and equal pairs make
		/// isBugOnLinkedToOthers true.
		/// </summary>
		public int FramebufferScorebar
		{
			get { return Globals.FramebufferScorebar; }
		}
		
		public int FramebufferOthers
		{
			get { return Globals.FramebufferOthers; }
		}
		
		public int LayerScorebar
		{
			get { return Globals.LayerScorebar; }
		}
		
		public int LayerOthers
		{
			get { return Globals.LayerOthers; }
		}
		
		/// <summary>
		/// Reports whether the server's project is the one XPression has active, checked the way
		/// Open loaded it: by m_xpProject's file name in add mode, or by the engine's project file
		/// name against Globals.ProjectFile in load mode. Both comparisons ignore case, and a
		/// missing project or file name gives false.
		/// </summary>
		public bool IsProjectActive
		{
			get
			{				
				if (m_bAddProject)
				{
					// Simple case: The desired project is currently loaded. Just check that the correct project
					// is loaded.
					
					if (m_xpProject != null)
					{	
                        if (m_xpEngine.Engine.ActiveProject != null) {
                            string strFilename = m_xpEngine.Engine.ActiveProject.FileName;
                            
                            if (strFilename != null)
                            {	 
                                if (String.Compare(m_xpProject.FileName, strFilename, true) == 0)
                                {
                                    return(true);
                                }
                            }
                        }						
					}
				}
				else
				{
					// Simple case as above
					if (m_xpEngine.Engine.ProjectFileName != null)
					{
						if (String.Compare(m_xpEngine.Engine.ProjectFileName, Globals.ProjectFile, true) == 0)
						{
							return(true);
						}
					}
				}								
				
				return(false);
			}
		}
		
		/// <summary>
		/// Globals.ChromaKey "Green", "Blue" or "Black" selects the GreenKey, BlueKey or BlackKey
		/// material, which goes on the "Key" tag, and the tag is shown. The match is
		/// case-sensitive, so any other value, "green" or "Red" for example, hides the tag without
		/// an error. A material that cannot be found is logged with strAction and the tag is left
		/// as it was.
		/// </summary>
		private void setChromaKey(BLXpScene objScene, string strAction)
		{
			bool bOn = true;
			bool bOK = false;
			xpMaterial xpMat = null;
			
			try
			{				
				if (Globals.ChromaKey == "Green")
				{
					bOK = m_xpEngine.Engine.GetMaterialByName("GreenKey", out xpMat);
				}
				else if (Globals.ChromaKey == "Blue")
				{
					bOK = m_xpEngine.Engine.GetMaterialByName("BlueKey", out xpMat);
				}
				else if (Globals.ChromaKey == "Black")
				{
					bOK = m_xpEngine.Engine.GetMaterialByName("BlackKey", out xpMat);
				}																
				else
				{
					bOn = false;
					bOK = true;
				}
				
				if (bOK)
				{
					if (bOn)
					{
						objScene.SetTagLogoMat("Key", xpMat);
					}
					
					objScene.SetTagVisible("Key", bOn);
				}
				else
				{				
					ErrorLog.Log(ErrorLogType.Error, strAction+" - Unable to get the '"+Globals.ChromaKey+"' Chroma Key material.");					
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, strAction + " - Unable to set the Chroma Key to the '"+Globals.ChromaKey+"' material. Reason: "+ e.Message);					
			}
		}
		
		/// <summary>
		/// Does nothing before the engine exists or when the "ChromaKey" scene cannot be fetched.
		/// An empty setting takes the scene offline; otherwise the key material is set and an
		/// off-air scene is placed on its own default framebuffer and layer and brought online.
		/// Calling it again while on air only updates the material.
		/// </summary>
		public void ChromaKeyOn()
		{
			if (m_xpEngine == null) return;
			
			try
			{		
				BLXpScene objScene = m_xpEngine.GetScene("ChromaKey", "ChromaKeyOn");
	            if (objScene == null) return;
			
				// if empty or null, then take the key offline
				if (String.IsNullOrEmpty(Globals.ChromaKey))
				{
					if (objScene.IsOnline)
					{
						objScene.SetOffline();
					}

					return;
				}
																	
				setChromaKey(objScene, "ChromaKeyOn");
				
				if (!objScene.IsOnline)
				{
					objScene.SetFrameBufferAndLayer(objScene.Scene.DefaultFramebufferID, objScene.Scene.DefaultFramebufferLayer);
					objScene.SetOnline();
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "ChromaKeyOn failed. Reason: " + e.Message);
			}
		}
		
		/// <summary>
		/// Takes the "ChromaKey" scene offline if it is on air; does nothing before the engine
		/// exists or when the scene cannot be fetched.
		/// </summary>
		public void ChromaKeyOff()
		{
			if (m_xpEngine == null) return;
			
			try
			{		
				BLXpScene objScene = m_xpEngine.GetScene("ChromaKey", "ChromaKeyOff");
	            if (objScene == null) return;
	            
				if (objScene.IsOnline)
				{
					objScene.SetOffline();
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "ChromaKeyOff failed. Reason: " + e.Message);
			}
		}

		/// <summary>
		/// The score bar and the score summary are treated as mutually exclusive when the link
		/// setting is on, which is the default, or when both are set to the same framebuffer and
		/// layer.
		/// </summary>
		private bool isBugOnLinkedToOthers()
		{
			if (m_bLinkBugOnAndBigScore)
				return(true);

			if (Globals.FramebufferScorebar == Globals.FramebufferOthers
				&& Globals.LayerScorebar == Globals.LayerOthers)
			{
				return(true);
			}

			return(false);
		}
		
		// Score Bar   Methods
		# region Score Bar   Methods

		public void BugOn()
		{
			// The Score Bar scene is fetched once on the score bar framebuffer and layer and kept
			// in m_sceneBug; a failed fetch returns with nothing changed and is tried again on the
			// next call.
			if (m_sceneBug == null)
			{
				string strSceneName = "Score Bar";
				m_sceneBug = m_xpEngine.GetScene(strSceneName, "Bug On", Globals.FramebufferScorebar, Globals.LayerScorebar);
				if (m_sceneBug == null)
				{
					return;
				}
				
				m_sceneBug.InitActiveObjectsList();
				m_sceneBug.InitActiveTrackAnimClips();
			}

            // League may have changed (and network, since it's tied to league)
            if (!m_sceneBug.IsOnline && m_leagueOrNetworkChanged > m_sceneBug.LastUpdated)
            {
                updateLeagueNetworkThemes(m_sceneBug);
                m_sceneBug.LastUpdated = DateTime.Now;
            }
			
			// Turning the bug on takes the score summary off with the short fade when the two are
			// linked, and clears m_bBigScoreOn so that a later BigScoreOff does nothing.
			if (m_bBigScoreOn)
			{	
				if (isBugOnLinkedToOthers())
				{
					m_bBigScoreOn = false;
	
					// Only applicable if Bug & Big Score are linked to eachother
					// The user might be setting different Framebuffer/Layers
					// OR may have BigScore On & Bug Off and then switched them (alternating)	
					if (m_sceneBigScore != null)
					{
						try
						{
							m_sceneBigScore.SetOffline(m_xpTransFadeMain);
						}
						catch(System.Exception e)
						{
							ErrorLog.Log(ErrorLogType.Warning, "BugOn - Failed to set 'Score Summary' offline on BugOn. Reason: " + e.Message);					
						}
					}
				}
			}
			
			try
			{
				// The live tags below, namely inning, outs, count, at-bat, bases and pitch speed,
				// are written on every call; names, logos, sponsor and title are written only when
				// the scene is off air.
				m_bBugOn = true;
				
				m_sceneBug.SetTagVisible("^SHOW SCENE", true);
				
				BLXpAnimController objMsgController = m_sceneBug.GetBLXpAnimController(XPR_MSG);
				BLXpAnimController objSponsorController = m_sceneBug.GetBLXpAnimController(XPR_SPONSOR);
				BLXpAnimController objHomeRunController = m_sceneBug.GetBLXpAnimController(XPR_HOMERUN);
			    BLXpAnimController objPitchSpeedController = m_sceneBug.GetBLXpAnimController(XPR_PITCHSPEED);
				
				setPeriodTags(m_sceneBug, string.Empty);
							    
				m_sceneBug.SetTagText("^OUTS", m_outs.ToString());
				
				m_sceneBug.SetTagText("^BALLS", m_balls.ToString());
				m_sceneBug.SetTagText("^STRIKES", m_strikes.ToString());
				// Balls 2 and strikes 1 give "2-1"; with hide00Count set, a 0-0 count leaves the
				// tag empty instead of showing "0-0".
				if ((m_hide00Count == true) && (m_balls == 0) && (m_strikes == 0))
				{
					m_sceneBug.SetTagText("^COUNT", String.Empty);
				}
				else
				{
					m_sceneBug.SetTagText("^COUNT", m_balls.ToString() +"-"+ m_strikes.ToString());
				}
				
				// m_vAtBat true marks team 1, which setTeamNames fills from the visitor fields, as
				// batting; exactly one of the two at-bat tags is shown.
				m_sceneBug.SetTagVisible("^SHOW ATBAT TEAM 1", m_vAtBat);
				m_sceneBug.SetTagVisible("^SHOW ATBAT TEAM 2", !m_vAtBat);
												
				m_sceneBug.SetTagVisible("^SHOW BASE 1", m_runnerOn1st);
				m_sceneBug.SetTagVisible("^SHOW BASE 2", m_runnerOn2nd);
				m_sceneBug.SetTagVisible("^SHOW BASE 3", m_runnerOn3rd);
					
				// A speed of 0 or less leaves the tag empty. A speed of 95 with the default label
				// "MPH" becomes "95MPH" with no space; both values are read through the pitchSpeed
				// and pitchSpeedLabel properties.
				string strPitchSpeed = string.Empty;
				if (m_pitchSpeed > 0)
				{
					strPitchSpeed = pitchSpeed.ToString();
					if (pitchSpeedLabel.Length > 0)
						strPitchSpeed += pitchSpeedLabel;
				}
				
                m_sceneBug.SetTagText(XPR_PITCHSPEED, strPitchSpeed);
				
				// Off-air path: fill all the tags, rewind the overlay controllers to frame 0,
				// bring the scene up, then play each overlay in or jump it to its end according to
				// its state flag.
				if (!m_sceneBug.IsOnline)
				{
					setTeamNamesAndScores(m_sceneBug);
					setTeamLogos(m_sceneBug);
					
					setSponsorLogo(m_sceneBug, m_strBugSponsor);

					m_sceneBug.SetTagText("^TITLE", m_strBugTitle);
					if (!string.IsNullOrEmpty(m_strBugTitle))
						m_sceneBug.SetTagVisible("^SHOW TITLE", true);
					else
						m_sceneBug.SetTagVisible("^SHOW TITLE", false);
					
					// Rewinding before setSceneOnline keeps an overlay left at its end from an
					// earlier showing from appearing when the scene comes on.
					if (objHomeRunController != null)
					{
						objHomeRunController.Position = 0;
					}	
					
					if (objPitchSpeedController != null)
					{
						objPitchSpeedController.Position = 0;
					}

					if (objSponsorController != null)
					{
						objSponsorController.Position = 0;
					}

					// Determine whether BugOn should animate
					setSceneOnline(m_sceneBug, Globals.AnimateOnScorebug, "BugOn");
					
					// Overlays are handled only after the scene is online; with AnimateOnScorebug
					// off, each one whose flag is set appears at its last frame without motion.
					if (objSponsorController != null)
					{
						if (m_bBugSponsorOn)
						{
							if (Globals.AnimateOnScorebug)
							{
								objSponsorController.Play(true, objSponsorController.Duration, false);
							}
							else
							{
								// Move to the end of the animation
								objSponsorController.Position = objSponsorController.Duration;
							}
						}
					}
																						
					if (objMsgController != null)
					{
						if (m_bBugMsgOn)
						{
							if (Globals.AnimateOnScorebug)
							{
								objMsgController.Play(true, objMsgController.Duration, false);
							}
							else
							{
								// Move to the end of the animation
								objMsgController.Position = objMsgController.Duration;
							}
						}
					}
		
					if (objHomeRunController != null)
					{
						if (m_homerun)
						{
							if (Globals.AnimateOnScorebug)
							{
								objHomeRunController.Play(true, objHomeRunController.Duration, false);
							}
							else
							{
								// Move to the end of the animation
								objHomeRunController.Position = objHomeRunController.Duration;
							}
						}
					}

					if (objPitchSpeedController != null)
					{
						if (m_pitchSpeed > 0)
						{
							if (Globals.AnimateOnScorebug)
							{
								objPitchSpeedController.Play(true, objPitchSpeedController.Duration, false);
							}
							else
							{
								// Move to the end of the animation
								objPitchSpeedController.Position = objPitchSpeedController.Duration;
							}
						}
					}
			
				}
				else
				{
					// On-air path: each overlay controller is played forward when its flag is set
					// and backward when it is cleared, so the same call shows or hides the
					// message, sponsor, home run and pitch speed panels.
					if (objMsgController != null)
					{
						objMsgController.Play(m_bBugMsgOn, false);
					}
					
					if (objSponsorController != null)
					{
						objSponsorController.Play(m_bBugSponsorOn, false);
					}
					
					if (objHomeRunController != null)
					{
						objHomeRunController.Play(m_homerun, false);
					}
					
					if (objPitchSpeedController != null)
					{
						objPitchSpeedController.Play((m_pitchSpeed > 0), false);
					}
					
					// A score changed since the last call is shown with the update clip: the B tag
					// gets the new score, the clip is played, and then the A tag is set too, so
					// both hold the new score afterwards. The dirty flag is cleared first, so each
					// change is handled once even when the clip is missing.
					if (m_vscoreDirty)
					{
						BLXpAnimController objClip = m_sceneBug.GetBLXpAnimController("^UPDATE SCORE TEAM 1");
						string strVScore = m_vscore.ToString();
						m_sceneBug.SetTagText("^SCORE TEAM 1", strVScore);
						m_vscoreDirty = false;
						if (objClip != null)
						{
							m_sceneBug.SetTagText("^SCORE TEAM 1 B", strVScore);
							
							objClip.PlayForced(true, true);
					
							m_sceneBug.SetTagText("^SCORE TEAM 1 A", strVScore);
						}
					}
					
					if (m_hscoreDirty)
					{
						BLXpAnimController objClip = m_sceneBug.GetBLXpAnimController("^UPDATE SCORE TEAM 2");
						string strHScore = m_hscore.ToString();
						m_sceneBug.SetTagText("^SCORE TEAM 2", strHScore);
						m_hscoreDirty = false;
						if (objClip != null)
						{
							m_sceneBug.SetTagText("^SCORE TEAM 2 B", strHScore);	
							
							objClip.PlayForced(true, true);
							
							m_sceneBug.SetTagText("^SCORE TEAM 2 A", strHScore);
						}
					}
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugOn failed. Reason: " + e.Message);					
			}
		}

														
		/// <summary>
		/// Does nothing unless the bug is marked on. The message, sponsor, home run and pitch speed
		/// states are cleared before the scene is touched, so they start out off on the next BugOn
		/// even when the scene is missing or already off air.
		/// </summary>
		public void BugOff()
		{
			if (!m_bBugOn)
			{
				return;
			}
		
			m_bBugOn = false;
			m_bBugMsgOn = false;
			m_bBugSponsorOn = false;
			m_homerun = false;
            m_pitchSpeed = 0;
			
			try
			{
				if (m_sceneBug == null || !m_sceneBug.IsOnline)
				{
					return;
				}

				BLXpAnimController objHomeRunController = m_sceneBug.GetBLXpAnimController(XPR_HOMERUN);
				BLXpAnimController objSponsorController = m_sceneBug.GetBLXpAnimController(XPR_SPONSOR);
				BLXpAnimController objMsgController = m_sceneBug.GetBLXpAnimController(XPR_MSG);
				BLXpAnimController objPitchSpeedController = m_sceneBug.GetBLXpAnimController(XPR_PITCHSPEED);

                // With AnimateOff set, each overlay that Play reports as started is reversed, and
                // the longest duration among them is waited out before the scene goes. For
                // example, a home run clip of 20 frames and a sponsor clip of 45 give a wait of 45
                // frames, about 1.5 s. With AnimateOff cleared, the overlays are rewound to frame
                // 0.
                int nMaxDuration = 0;

				if (objHomeRunController != null)
				{
					if (Globals.AnimateOff)
					{
						if (objHomeRunController.Play(false, false))
						{
							nMaxDuration = objHomeRunController.Duration;
						}
					}
					else
					{
						objHomeRunController.Position = 0;
					}
				}
				
				if (objPitchSpeedController != null)
				{
					if (Globals.AnimateOff)
					{
						if (objPitchSpeedController.Play(false, false))
						{
							if (objPitchSpeedController.Duration > nMaxDuration)
								nMaxDuration = objPitchSpeedController.Duration;
						}
					}
					else
					{
						objPitchSpeedController.Position = 0;
					}
				}

				if (objMsgController != null)
				{
					if (Globals.AnimateOff)
					{
						if (objMsgController.Play(false, false))
						{
							if (objMsgController.Duration > nMaxDuration)
								nMaxDuration = objMsgController.Duration;
						}
					}
					else
					{
						objMsgController.Position = 0;
					}
				}
				
				if (objSponsorController != null)
				{
					if (Globals.AnimateOff)
					{
						if (objSponsorController.Play(false, false))
						{
							if (objSponsorController.Duration > nMaxDuration)
								nMaxDuration = objSponsorController.Duration;
						}
					}
					else
					{
						objSponsorController.Position = 0;
					}
				}

                if(nMaxDuration > 0)
                    sleepDuration(nMaxDuration);

				// The scene itself leaves according to AnimateOffScorebug, which is separate from
				// the AnimateOff flag used for the overlays above.
				setSceneOffline(m_sceneBug, Globals.AnimateOffScorebug, "BugOff");
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugOff failed. Reason: " + e.Message);					
			}
		}

        /// <summary>
        /// Re-runs BugOn only while the bug is marked on, so that it applies the current flags and
        /// tags; otherwise nothing happens.
        /// </summary>
        public void Refresh()
        {
            if (m_bBugOn == false)
            {
                return;
            }

            // Allow Refresh to update score bar contents
            BugOn();
        }

		/// <summary>
		/// Ignored while the Score Bar scene is missing or off air, so m_bBugMsgOn stays as it was;
		/// otherwise the text goes into the message tag and Refresh plays the message in.
		/// </summary>
		public void BugMsgOn(string strMsg)
		{
			if (m_sceneBug == null)
			{
				return;
			}
			if (!m_sceneBug.IsOnline)
			{
				return;
			}
			
			try
			{
				m_bBugMsgOn = true;

				m_sceneBug.SetTagText(XPR_MSG, strMsg);
				
				// Force a refresh on the bug
				Refresh();
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugMsgOn failed. Reason: " + e.Message);					
			}
		}

		public void BugMsgOff()
		{
			if (m_sceneBug == null)
			{
				return;
			}
			if (!m_sceneBug.IsOnline)
			{
				return;
			}
			
			try
			{
				m_bBugMsgOn = false;

				// Force a refresh on the bug
				Refresh();
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugMsgOff failed. Reason: " + e.Message);					
			}
		}

		/// <summary>
		/// Unlike the message methods, the sponsor flag is stored even while the bug is off air, so
		/// the next BugOn brings the sponsor overlay in.
		/// </summary>
		public void BugSponsorOn()
		{
			m_bBugSponsorOn = true;
			
			try
			{
				if (m_sceneBug != null && m_sceneBug.IsOnline)
				{
					// Force a refresh on the bug
					Refresh();
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugSponsorOn failed. Reason: " + e.Message);					
			}
		}
		
		public void BugSponsorOff()
		{
			m_bBugSponsorOn = false;
			
			try
			{
				if (m_sceneBug != null && m_sceneBug.IsOnline)
				{
					// Force a refresh on the bug
					Refresh();
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BugSponsorOff failed. Reason: " + e.Message);					
			}
		}
		
		/// <summary>
		/// Counterpart of BugOn for the "Score Summary" scene on the Others framebuffer and layer.
		/// When the two are linked, it clears every bug state flag and fades the score bar out with
		/// the short fade.
		/// </summary>
		public void BigScoreOn(string strTitle)
		{
			if (m_sceneBigScore == null)
			{
				string strSceneName = "Score Summary";
				m_sceneBigScore = m_xpEngine.GetScene(strSceneName, "BigScoreOn", Globals.FramebufferOthers, Globals.LayerOthers);
				if (m_sceneBigScore == null)
				{
					return;
				}
				
				m_sceneBigScore.InitActiveObjectsList();
				m_sceneBigScore.InitActiveTrackAnimClips();
			}
            
            // League may have changed (and network, since it's tied to league)
            if (!m_sceneBigScore.IsOnline && m_leagueOrNetworkChanged > m_sceneBigScore.LastUpdated)
            {
                updateLeagueNetworkThemes(m_sceneBigScore);
                m_sceneBigScore.LastUpdated = DateTime.Now;
            }
			
			if (m_bBugOn)
			{			
				if (isBugOnLinkedToOthers())
				{
					m_bBugOn = false;
					m_bBugMsgOn = false;
					m_bBugSponsorOn = false;
					m_homerun = false;
                    m_pitchSpeed = 0;

					// Only applicable if Bug & Big Score are linked to eachother
					// The user might be setting different Framebuffer/Layers
					// OR may have BigScore On & Bug Off and then switched them (alternating)	
					if (m_sceneBug != null)
					{
						try
						{
							// Use the short fade to switch between scenes
							m_sceneBug.SetOffline(m_xpTransFadeMain);
						}
						catch(System.Exception e)
						{
							ErrorLog.Log(ErrorLogType.Warning, "BigScoreOn - Failed to set 'Score Bar' offline on BigScoreOn. Reason: " + e.Message);					
						}
					}
				}
			}
			
			// Title, location, teams, logos, sponsor and period are set only when the scene comes
			// on; a call while it is on air only sets m_bBigScoreOn, so a new title shows after
			// the scene has gone off and come back.
			try
			{
				m_bBigScoreOn = true;

				if (!m_sceneBigScore.IsOnline)
				{
					m_sceneBigScore.SetTagText("^TITLE", strTitle);

					if (!string.IsNullOrEmpty(strTitle))
						m_sceneBigScore.SetTagVisible("^SHOW TITLE", true);
					else
						m_sceneBigScore.SetTagVisible("^SHOW TITLE", false);
				
					m_sceneBigScore.SetTagText("^LOCATION", m_strLocation);
					
					setTeamNamesAndScores(m_sceneBigScore);
					setTeamLogos(m_sceneBigScore);
					
					setSponsorLogo(m_sceneBigScore, m_strBigScoreSponsor);

					setPeriodTags(m_sceneBigScore, m_strPeriodDesc);
														
					// Determine whether BigScoreOn should animate
					setSceneOnline(m_sceneBigScore, Globals.AnimateOnScorebug, "BigScoreOn");
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BigScoreOn failed. Reason: " + e.Message);					
			}
		}

		/// <summary>
		/// Does nothing unless the score summary is marked on; setSceneOffline returns at once for
		/// a null or off-air scene.
		/// </summary>
		public void BigScoreOff()
		{
			if (m_bBigScoreOn == false)
			{
				return;
			}
			
			m_bBigScoreOn = false;
			
			// Determine whether BigScoreOff should animate
			setSceneOffline(m_sceneBigScore, Globals.AnimateOffScorebug, "BigScoreOff");
		} 

		#endregion Score Bar   Methods
		
		// Stats Methods
		# region Stats Methods

		public void PlayerOn(string strTitle, string strSubTitle, ArrayList alsPlayer, ArrayList alsStats, string strSponsor)
		{
			// Player and name cards come from BLXpEngine.GetScene on the Others framebuffer and
			// layer and are not kept in m_dctScenes. The content is rewritten on every call, so
			// calling again while on air updates the card in place.
			string strSceneName = "PlayerKey";
			
			BLXpScene xpScene = m_xpEngine.GetScene(strSceneName, "PlayerOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene == null) return;
			try
			{
				if (!xpScene.IsOnline)
				{
					if (!xpScene.UseLocalXpObjects)
					{
						xpScene.InitActiveObjectsList();
						xpScene.InitActiveTrackAnimClips();
					}

					// League may have changed (and network, since it's tied to league)
					if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
					{
						updateLeagueNetworkThemes(xpScene);
						xpScene.LastUpdated = DateTime.Now;
					}
				}

				setSponsorLogo(xpScene, strSponsor);
				
				// alsPlayer is a list of two-item lists holding key and value; items of any other
				// shape are skipped, and a repeated key makes the conversion throw, which ends in
				// the catch below.
				Dictionary<string, string> dctPlayer = arrayListToDictionary(alsPlayer);
				setPlayerTags(xpScene, dctPlayer, 1);
				
				setTitle(xpScene, strTitle);
				
				setSubTitle(xpScene, strSubTitle);

				// Convert arraylist to a dictionary for easier lookup
				Dictionary<string, string> dctStat = arrayListToDictionary(alsStats);
				
				// Each row takes two lookups: "StatsN" names a category and "<category>_Value1"
				// holds its value. For example, {"Stats1":"AVG", "AVG_Value1":".312"} puts AVG and
				// .312 in row 1, while a missing "Stats1" gives an empty category and a lookup of
				// "_Value1".
				string strCat = getDctValue(dctStat, "Stats1");
				xpScene.SetTagText("^CAT 1", strCat);
				xpScene.SetTagText("^STAT 1", getDctValue(dctStat, strCat+"_Value1"));
				
				strCat = getDctValue(dctStat, "Stats2");
				xpScene.SetTagText("^CAT 2", strCat);
				xpScene.SetTagText("^STAT 2", getDctValue(dctStat, strCat+"_Value1"));
				
				strCat = getDctValue(dctStat, "Stats3");
				xpScene.SetTagText("^CAT 3", strCat);
				xpScene.SetTagText("^STAT 3", getDctValue(dctStat, strCat+"_Value1"));
				
				strCat = getDctValue(dctStat, "Stats4");
				xpScene.SetTagText("^CAT 4", strCat);
				xpScene.SetTagText("^STAT 4", getDctValue(dctStat, strCat+"_Value1"));
				
				strCat = getDctValue(dctStat, "Stats5");
				xpScene.SetTagText("^CAT 5", strCat);
				xpScene.SetTagText("^STAT 5", getDctValue(dctStat, strCat+"_Value1"));

				strCat = getDctValue(dctStat, "Stats6");
				xpScene.SetTagText("^CAT 6", strCat);
				xpScene.SetTagText("^STAT 6", getDctValue(dctStat, strCat+"_Value1"));
				
				if (!xpScene.IsOnline)
				{
					setSceneOnline(xpScene, Globals.AnimateOnStats, "PlayerOn");					
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "PlayerOn failed. Reason: " + e.Message);					
			}
		}       
		        
		/// <summary>
		/// The player card goes off according to AnimateOffStats.
		/// </summary>
		public void PlayerOff()
		{
			setSceneOffline("PlayerKey", Globals.AnimateOffStats, "PlayerOff");
		}
		
		
		/// <summary>
		/// Fills the "Starting Offence" scene through named objects rather than tags: team logo,
		/// team name, hero line and nine batter rows, with the engine locked while editing. The
		/// scene is brought online and frames 0 to 80 are played only when it was off air;
		/// otherwise the text is replaced in place. bWait is passed to PlayRange.
		/// </summary>
		public void BattingOrderOn(string strTeamCode, string strTeamFull, string strHero, ArrayList alsBatters, bool bWait)
		{
			xpScene objScene = getScene("Starting Offence", "BattingOrderOn");
			if (objScene == null)
			{
				return;
			}
									
			try
			{
				// Save current online state
				bool bOnline = objScene.IsOnline;
							
				m_xpEngine.Engine.Lock();

				// Reset - hide the backgrounds
				setSceneObjectVisible(objScene, "Background1", false);
				setSceneObjectVisible(objScene, "Background2", false);
				
				// setSceneTeamLogo returns false when the TeamLogoMat material or the team's logo
				// file is missing, and the logo image is hidden in that case.
				if (setSceneTeamLogo(objScene, "TeamLogoMat", "TeamLogoImg", strTeamCode, "BattingOrderOn"))
				{
					setSceneObjectVisible(objScene, "TeamLogoImg",true);
				}
				else
				{
					setSceneObjectVisible(objScene, "TeamLogoImg", false);
				}

				setSceneTextValue(objScene, "Team Name txt", strTeamFull);
				setSceneTextValue(objScene, "Team Hero txt", strHero);


				for (int i=0; i<9; i++)
				{
					string strNum = (i+1).ToString();				
					
					bool bHaveInfo = false;
					string strPos = string.Empty;
					string strNumOnSleeve = string.Empty;
					string strBatter = string.Empty;
				
					// Each batter entry is a list of up to three strings: name, sleeve number,
					// position; shorter lists leave the missing fields empty. Rows past the end of
					// alsBatters have their group hidden, so a list of 7 hides rows 8 and 9.
					if (alsBatters.Count > i)
					{
						bHaveInfo = true;						
						ArrayList alsInfo = (ArrayList) alsBatters[i];
						
						if (alsInfo.Count > 0)
						{
							strBatter = (string) alsInfo[0];
						}
						
						if (alsInfo.Count > 1)
						{
							strNumOnSleeve = (string) alsInfo[1];
						}
						
						if (alsInfo.Count > 2)
						{
							strPos = (string) alsInfo[2];
						}											
					}
					
					
					setSceneObjectVisible(objScene, "Player "+strNum+" group", bHaveInfo);
					setSceneTextValue(objScene, "Batter"+strNum+"Txt",  strBatter);
					setSceneTextValue(objScene, "Num"+strNum+"Txt",  strNumOnSleeve);
					setSceneTextValue(objScene, "Pos"+strNum+"Txt",  strPos);										
				}
																	
				m_xpEngine.Engine.UnLock();

				if (!bOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 80, bWait);
				}

				// Batting order and fielding share one state pair, and turning one on marks the
				// other off.
				m_bBattingOrderOn = true;
				m_bFieldingOn = false;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "BattingOrderOn failed. Reason: " + e.Message);					
			}
		}
		
		public void BattingOrderOff()
		{
			setSceneOffline("Starting Offence", "BattingOrderOff", 80, 0);
			m_bBattingOrderOn = false;
		}
	
		
		/// <summary>
		/// Fills "Starting Defence" with a name and number for each of the nine positions and plays
		/// one phase of its animation; the engine is locked while the objects are edited.
		/// </summary>
		public void FieldingOn(string strTeamCode, ArrayList alsPlayers, int nPhase, bool bWait)
		{
			xpScene objScene = getScene("Starting Defence", "FieldingOn");
			if (objScene == null)
			{
				return;
			}
									
			try
			{
				bool bOnline = objScene.IsOnline;
			
				m_xpEngine.Engine.Lock();
				
				// Reset - hide the backgrounds
				setSceneObjectVisible(objScene, "Background1", false);
				setSceneObjectVisible(objScene, "Background2", false);


				if (setSceneTeamLogo(objScene, "TeamLogoMat", "TeamLogoImg", strTeamCode, "FieldingOn"))
				{
					setSceneObjectVisible(objScene, "TeamLogoImg",true);
				}
				else
				{
					setSceneObjectVisible(objScene, "TeamLogoImg", false);
				}

				

				string strPitcher = string.Empty;
				string strCatcher = string.Empty;
				string strFirst = string.Empty;
				string strSecond = string.Empty;
				string strThird = string.Empty;
				string strShort = string.Empty;
				string strLeft = string.Empty;
				string strCenter = string.Empty;
				string strRight = string.Empty;

				string strPitcherNum = string.Empty;
				string strCatcherNum = string.Empty;
				string strFirstNum = string.Empty;
				string strSecondNum = string.Empty;
				string strThirdNum = string.Empty;
				string strShortNum = string.Empty;
				string strLeftNum = string.Empty;
				string strCenterNum = string.Empty;
				string strRightNum = string.Empty;
				
				// Each player entry holds position abbreviation, sleeve number and name, in that
				// order, which differs from the batting order list. Unknown abbreviations are
				// ignored, a repeated position keeps the last entry, and an entry with fewer than
				// three items throws.
				for (int i=0; i<alsPlayers.Count; i++)
				{
					ArrayList alsInfo = (ArrayList) alsPlayers[i];
					string strPosAbbr = (string) alsInfo[0];
					
					if (strPosAbbr=="P")
					{
						strPitcher = (string) alsInfo[2];
						strPitcherNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="C")
					{
						strCatcher = (string) alsInfo[2];
						strCatcherNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="1B")
					{
						strFirst = (string) alsInfo[2];
						strFirstNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="2B")
					{
						strSecond = (string) alsInfo[2];
						strSecondNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="3B")
					{
						strThird = (string) alsInfo[2];
						strThirdNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="SS")
					{
						strShort = (string) alsInfo[2];
						strShortNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="LF")
					{
						strLeft = (string) alsInfo[2];
						strLeftNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="CF")
					{
						strCenter = (string) alsInfo[2];
						strCenterNum = (string) alsInfo[1];
					}
					else if (strPosAbbr=="RF")
					{
						strRight = (string) alsInfo[2];
						strRightNum = (string) alsInfo[1];
					}				
				}

				setSceneTextValue(objScene, "PNameTxt", strPitcher);
				setSceneTextValue(objScene, "CNameTxt", strCatcher);
				setSceneTextValue(objScene, "B1NameTxt", strFirst);
				setSceneTextValue(objScene, "B2NameTxt", strSecond);
				setSceneTextValue(objScene, "B3NameTxt", strThird);
				setSceneTextValue(objScene, "SSNameTxt", strShort);
				setSceneTextValue(objScene, "LFNameTxt", strLeft);
				setSceneTextValue(objScene, "CFNameTxt", strCenter);
				setSceneTextValue(objScene, "RFNameTxt", strRight);

				setSceneTextValue(objScene, "PNumTxt", strPitcherNum);
				setSceneTextValue(objScene, "CNumTxt", strCatcherNum);
				setSceneTextValue(objScene, "B1NumTxt", strFirstNum);
				setSceneTextValue(objScene, "B2NumTxt", strSecondNum);
				setSceneTextValue(objScene, "B3NumTxt", strThirdNum);
				setSceneTextValue(objScene, "SSNumTxt", strShortNum);
				setSceneTextValue(objScene, "LFNumTxt", strLeftNum);
				setSceneTextValue(objScene, "CFNumTxt", strCenterNum);
				setSceneTextValue(objScene, "RFNumTxt", strRightNum);

				m_xpEngine.Engine.UnLock();

				// Unlike the other stats scenes, the chosen range is played on every call, not
				// only when the scene was off air.
				if (!bOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
				}
																					
				// nPhase picks the frame range: 1 plays 0 to 49, 2 plays 50 to 100, 3 plays 101 to
				// 140, and any other value plays the whole 0 to 140.
				int nStart = 0;
				int nEnd = 140;
				
				switch (nPhase)
				{
					case 1:
						nEnd = 49;
						break;
					case 2:
						nStart = 50;
						nEnd = 100;
						break;
					case 3:
						nStart = 101;
						nEnd = 140;
						break;
				}
				
				objScene.SceneDirector.PlayRange(nStart, nEnd, bWait);

				m_bFieldingOn = true;
				m_bBattingOrderOn = false;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "FieldingOn failed. Reason: " + e.Message);					
			}
		}
		
		public void FieldingOff()
		{
			// A start of -1 makes the off animation run from wherever the scene director stands
			// back to frame 0, since FieldingOn may have stopped after any phase.
			setSceneOffline("Starting Defence", "FieldingOff", -1, 0);
			m_bFieldingOn = false;
		}

		/// <summary>
		/// Here the scene is brought online before the text is written, whereas the other stats
		/// methods write first and bring the scene online after UnLock; frames 0 to 25 play only
		/// when it was off air.
		/// </summary>
		public void CreditsOn(string strTitle, string strCredit1, string strCredit2, string strCredit3, bool bWait)
		{
			xpScene objScene = getScene("Credits", "CreditsOn");
			if (objScene == null)
			{
				return;
			}
									
			try
			{
				bool bOnline = objScene.IsOnline;
				
				if (!bOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
				}

				m_xpEngine.Engine.Lock();
				
				// Reset - hide the backgrounds
				setSceneObjectVisible(objScene, "Background1", false);
				setSceneObjectVisible(objScene, "Background2", false);

				setSceneTextValue(objScene, "HeadTitleTxt", strTitle);
				setSceneTextValue(objScene, "NameTxt1", strCredit1);
				setSceneTextValue(objScene, "NameTxt2", strCredit2);
				setSceneTextValue(objScene, "NameTxt3", strCredit3);
				
				m_xpEngine.Engine.UnLock();

				if (!bOnline)
				{
                    objScene.SceneDirector.PlayRange(0, 25, bWait);
				}

				m_bCreditsOn = true;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "CreditsOn failed. Reason: " + e.Message);					
			}
		}

		public void CreditsOff()
		{
			setSceneOffline("Credits", "CreditsOff", 25, 0);
			m_bCreditsOn = false;
		}

		public void NamesOn(string strTitle, string strName1, string strName2, string strName3, string strSponsor)
		{
			// The layout comes from which names are filled: all three non-empty use "Triple
			// Names", the first two non-empty use "Double Names", and anything else uses "Single
			// Name". For example, names "A", "" and "C" pick Single Name, and "C" is still written
			// to the ^NAME 3 tag.
			bool bIsEmpty1 = string.IsNullOrEmpty(strName1);
			bool bIsEmpty2 = string.IsNullOrEmpty(strName2);
			bool bIsEmpty3 = string.IsNullOrEmpty(strName3);
			
			string strSceneName = string.Empty;
			// checking for empty lines
			// test for triple names
			if (!bIsEmpty1 && !bIsEmpty2 && !bIsEmpty3)
			{
				strSceneName= "Triple Names";
			}
			// test for double names
			else if (!bIsEmpty1 && !bIsEmpty2)
			{
				strSceneName = "Double Names";
			}
			else
			{
				strSceneName = "Single Name";
			}
			
			if (String.IsNullOrEmpty(strSceneName))
				return;
			
			BLXpScene xpScene = m_xpEngine.GetScene(strSceneName, "NamesOn", Globals.FramebufferOthers, Globals.LayerOthers);
            if (xpScene == null) return;
			
			try
			{
				if (!xpScene.IsOnline)
				{
					if (!xpScene.UseLocalXpObjects)
					{
						xpScene.InitActiveObjectsList();
						xpScene.InitActiveTrackAnimClips();
					}

					// League may have changed (and network, since it's tied to league)
					if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
					{
						updateLeagueNetworkThemes(xpScene);
						xpScene.LastUpdated = DateTime.Now;
					}
				}
				
				setTitle(xpScene, strTitle);
				
				setSponsorLogo(xpScene, strSponsor);

				xpScene.SetTagText("^NAME", strName1);
				xpScene.SetTagText("^NAME 1", strName1);
				xpScene.SetTagText("^NAME 2", strName2);
				xpScene.SetTagText("^NAME 3", strName3);

				if (!xpScene.IsOnline)
				{
					setSceneOnline(xpScene, Globals.AnimateOnStats, "NamesOn");
				}
					
				m_bNamesOn = true;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "NamesOn ["+strSceneName+"] failed. Reason: " + e.Message);					
			}
		}
		
		/// <summary>
		/// Same flow as NamesOn for the fixed "2+1 Boxes" layout, which takes two names.
		/// </summary>
		public void Names1Plus1On(string strTitle, string strName1, string strName2, string strSponsor)
		{
			string strSceneName = "2+1 Boxes";
			
			BLXpScene xpScene = m_xpEngine.GetScene(strSceneName, "Names1Plus1On", Globals.FramebufferOthers, Globals.LayerOthers);
			if (xpScene == null) return;
			
			try
			{
				if (!xpScene.IsOnline)
				{
					if (!xpScene.UseLocalXpObjects)
					{
						xpScene.InitActiveObjectsList();
						xpScene.InitActiveTrackAnimClips();
					}

					// League may have changed (and network, since it's tied to league)
					if (m_leagueOrNetworkChanged > xpScene.LastUpdated)
					{
						updateLeagueNetworkThemes(xpScene);
						xpScene.LastUpdated = DateTime.Now;
					}
				}
				
				setTitle(xpScene, strTitle);
				
				setSponsorLogo(xpScene, strSponsor);

				xpScene.SetTagText("^NAME", strName1);
				xpScene.SetTagText("^NAME 1", strName1);
				xpScene.SetTagText("^NAME 2", strName2);

				if (!xpScene.IsOnline)
				{
					setSceneOnline(xpScene, Globals.AnimateOnStats, "Names1Plus1On");
				}
					
				m_bNamesOn = true;
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "Names1Plus1On failed. Reason: " + e.Message);					
			}
		}


		/// <summary>
		/// Which layout was last used is not stored, so all four name scenes are taken offline;
		/// those not on air return at once.
		/// </summary>
		public void NamesOff()
		{
			m_bNamesOn = false;
			setSceneOffline("Single Name", Globals.AnimateOffStats, "NamesOff");
			setSceneOffline("Double Names", Globals.AnimateOffStats, "NamesOff");
			setSceneOffline("Triple Names", Globals.AnimateOffStats, "NamesOff");
			setSceneOffline("2+1 Boxes", Globals.AnimateOffStats, "NamesOff");
		}

		/// <summary>
		/// The logo object's own material is retextured with strLogo, or the object is hidden if
		/// the file is not found; frames 0 to 60 play only when the scene was off air.
		/// </summary>
		public void LocatorOn(string strLocation, string strTitle, string strLogo, bool bWait)
		{
			xpScene objScene = getScene("Locator", "LocatorOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();
				
				setSceneLeagueLogo(objScene, "RogersLogo", strLogo, "LocatorOn");

				setSceneTextValue(objScene, "RightNameTxt", strLocation);

				setSceneTextValue(objScene, "CenterNameTxt", strTitle);

				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 60, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "LocatorOn failed. Reason: " + e.Message);					
			}
		}
		
		public void LocatorOff()
		{
			setSceneOffline("Locator", "LocatorOff", 60, 0);
		}
		
		
		public void OpenTitleOn(string strLocation, string strLogo, string strVStats, string strHStats, bool bWait)
		{
			xpScene objScene = getScene("Title Card", "OpenTitleOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();


				setSceneLeagueLogo(objScene, "SponsorLogoImg", strLogo, "OpenTitleOn");

				setSceneTextValue(objScene, "LocationTxt", strLocation);
				
				// Team logos come only from the m_xpMatVisitorLogo and m_xpMatHomeLogo fields;
				// when a field is null its logo object is hidden. The city and name text comes
				// from the team properties.
				if (m_xpMatVisitorLogo != null)
				{
					setSceneMatValue(objScene, "AwayTeamLogoImg", m_xpMatVisitorLogo);
					setSceneObjectVisible(objScene, "AwayTeamLogoImg", true);
				}
				else
				{
					setSceneObjectVisible(objScene, "AwayTeamLogoImg", false);
				}
				
				if (m_xpMatHomeLogo != null)
				{
					setSceneMatValue(objScene, "HomeTeamLogoImg", m_xpMatHomeLogo);
					setSceneObjectVisible(objScene, "HomeTeamLogoImg", true);
				}
				else
				{
					setSceneObjectVisible(objScene, "HomeTeamLogoImg", false);
				}

				

				setSceneTextValue(objScene, "CityTxt1", vteamCity);

				setSceneTextValue(objScene, "NameTxt1", vteamName);

				setSceneTextValue(objScene, "CityTxt2", hteamCity);

				setSceneTextValue(objScene, "NameTxt2", hteamName);

				setSceneTextValue(objScene, "Away Record", strVStats);
				
				setSceneTextValue(objScene, "Home Record", strHStats);
			
				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 30, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "OpenTitleOn failed. Reason: " + e.Message);					
			}
		}
		
		public void OpenTitleOff()
		{
			setSceneOffline("Title Card", "OpenTitleOff", 30, 0);
		}

		public void OfficialsOn(string strTitle, ArrayList alsOfficials, bool bWait)
		{
			xpScene objScene = getScene("Officials", "OfficialsOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();

				setSceneTextValue(objScene, "HeadTitletxt", strTitle);

				// Three name rows: officials beyond the third are ignored and missing ones leave
				// an empty string.
				for (int i=0; i<3; i++)
				{
					string strNum = (i+1).ToString();				

					string strOfficial = string.Empty;
				
					if (alsOfficials.Count > i)
					{
						strOfficial = (string) alsOfficials[i];
					}

					setSceneTextValue(objScene, "NameTxt"+strNum,  strOfficial);
				}
				
				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 25, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "OfficialsOn failed. Reason: " + e.Message);					
			}
		}
		
		public void OfficialsOff()
		{
			setSceneOffline("Officials", "OfficialsOff", 25, 0);
		}
 
		public void ComingUpOn(string strTitle, string strEvent, string strLogo, bool bUseTextInfo, string strTextInfo, string strVisitorLogo, string strHomeLogo, bool bWait)
		{
			xpScene objScene = getScene("ComingUp", "ComingUpOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();

				setSceneTextValue(objScene, "HeadTitletxt", strTitle);
				
				setSceneTextValue(objScene, "InfoTxt1", strEvent);
				
				setSceneLeagueLogo(objScene, "SponsorLogoImg", strLogo, "ComingUpOn");
				
				// bUseTextInfo chooses between a free text line in InfoTxt3 and the two team logos
				// with InfoTxt2; the objects of the other layout are hidden.
				if (bUseTextInfo)
				{
					setSceneTextValue(objScene, "InfoTxt3", strTextInfo);

					setSceneObjectVisible(objScene, "InfoTxt3",true);
					
					setSceneObjectVisible(objScene, "InfoTxt2",false);
										
					setSceneObjectVisible(objScene, "Away Logo",false);
					
					setSceneObjectVisible(objScene, "Home Logo",false);					
				}
				else
				{
					setSceneObjectVisible(objScene, "Away Logo",true);
					
					setSceneObjectVisible(objScene, "Home Logo",true);

					setSceneLeagueLogo(objScene, "Away Logo", strVisitorLogo, "ComingUpOn");
					
					setSceneLeagueLogo(objScene, "Home Logo", strHomeLogo, "ComingUpOn");	
					
					setSceneObjectVisible(objScene, "InfoTxt3",false);
					
					setSceneObjectVisible(objScene, "InfoTxt2",true);
				}
			
				m_xpEngine.Engine.UnLock();
				
				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 30, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "ComingUpOn failed. Reason: " + e.Message);					
			}
		}
		
		public void ComingUpOff()
		{
			setSceneOffline("ComingUp", "ComingUpOff", 30, 0);
		}
	
		public void FullPageListOn(string strTitle, string strLogo, ArrayList alsFullPageList, bool bWait)
		{
			xpScene objScene = getScene("Full Page Data", "FullPageListOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();
				
				setSceneTextValue(objScene, "TopLineTxt", strTitle);	
				
				// Exactly ten rows, text1 to text10, are written; list entries beyond ten are
				// ignored and missing ones clear their row.
				for (int i=0; i<10; i++)
				{
					string strValue = string.Empty;				
					if (i < alsFullPageList.Count)
					{
						strValue = (string) alsFullPageList[i];						
					}

					setSceneTextValue(objScene, "text"+(i+1).ToString(), strValue);
				}
				
				setSceneLeagueLogo(objScene, "SponsorLogoImg", strLogo, "FullPageListOn");
				
				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 30, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "FullPageListOn failed. Reason: " + e.Message);					
			}
		}
		
		public void FullPageListOff()
		{
			setSceneOffline("Full Page Data", "FullPageListOff", 30, 0);
		}	
		

		public void SlateOn(string strBackLogo, ArrayList alsLines, bool bWait)
		{
			xpScene objScene = getScene("Slate", "SlateOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();

				StringBuilder strText = new StringBuilder();

				// At most 15 lines are joined with "\n" into the single Text1 object, so the lines
				// a, b and c give "a\nb\nc"; lines past the fifteenth are dropped.
				const int MAX_SLATE_LINES = 15;
				
				int nCount = MAX_SLATE_LINES;
				if (alsLines.Count < nCount)
				{
					nCount = alsLines.Count;
				}
				
				for (int i=0; i<nCount; i++)
				{
					if (i>0)
					{
						strText.Append("\n");					
					}
					
					strText.Append((string)alsLines[i]);				
				}

				setSceneTextValue(objScene, "Text1", strText.ToString());
				
				setSceneLeagueLogo(objScene, "Background1", strBackLogo, "SlateOn");
				
				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 25, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "SlateOn failed. Reason: " + e.Message);					
			}
		}
		
		public void SlateOff()
		{
			setSceneOffline("Slate", "SlateOff", 25, 0);
		}	
				
		
		public void StandingsOn(string strTitle, string strLogo, ArrayList alsStandings, ArrayList alsTeamInfo, bool bWait)
		{
			xpScene objScene = getScene("Standings", "StandingsOn");
			if (objScene == null)
			{
				return;
			}

			try
			{
				m_xpEngine.Engine.Lock();
							
				setSceneTextValue(objScene, "TopLineTxt", strTitle);	

				setSceneLeagueLogo(objScene, "SponsorLogoImg", strLogo, "StandingsOn");

				// Column headers become three tab-separated cells; an empty header is replaced by
				// three spaces and a missing one is appended as a tab plus three spaces. For
				// example, headers "W" and "L" give "W\tL\t   ", and an empty list gives three
				// such tab-and-space cells.
				string strTitles = string.Empty;
				
				for (int i=0; i<3; i++)
				{
					if (i < alsStandings.Count)
					{		
						string strTitle1 = (string) alsStandings[i];
						if (strTitle1.Length < 1)
						{
							strTitle1 = "   ";
						}

						if (strTitles.Length > 0)
						{
							strTitles = strTitles + "\t" + strTitle1;
						}					
						else
						{
							strTitles = strTitle1;		
						}
					}
					else
					{
						strTitles += "\t   ";			
					}
				}
				
				setSceneTextValue(objScene, "StatsTitles",  strTitles);
	
				// Nine team rows of six cells are built the same way; rows beyond alsTeamInfo are
				// set to an empty string, so an empty list blanks all nine rows.
				for (int i=0; i<9; i++)
				{
					string strTeam = string.Empty;					
					
					if (i < alsTeamInfo.Count)
					{
						ArrayList alsTeam = (ArrayList) alsTeamInfo[i];
						
						for (int j=0; j<6; j++)
						{
							if (j < alsTeam.Count)
							{
								string strTeamInfo = (string) alsTeam[j];
								if (strTeamInfo.Length < 1)
								{
									strTeamInfo = "   ";
								}

								if (strTeam.Length > 0)
								{
									strTeam = strTeam + "\t" + strTeamInfo;
								}
								else
								{
									strTeam = strTeamInfo;		
								}
							}
							else
							{
								strTeam += "\t   ";			
							}
						}
					}							
					
					setSceneTextValue(objScene, "Team "+(i+1).ToString(),  strTeam);
				}
				
				m_xpEngine.Engine.UnLock();

				if (!objScene.IsOnline)
				{
					objScene.SetOnline(0, 0, 0, null);
					objScene.SceneDirector.PlayRange(0, 20, bWait);
				}
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "StandingsOn failed. Reason: " + e.Message);					
			}
		}
		
		
		public void StandingsOff()
		{
			setSceneOffline("Standings", "StandingsOff", 20, 0);
		}	

		#endregion Stats Methods
		
		// Clear Methods
		# region Clear Methods

		public void ClearAllScorebug()
		{
			// Used when a Scorebug client closes; only the two score bar scenes are affected.
			BugOff();
			BigScoreOff();
		}
		
		public void ClearAllStats()
		{
			// Every stats scene is taken off; those already off air are left as they are, and the
			// getScene-based ones are also dropped from the cache.
			PlayerOff();
			BattingOrderOff();
			FieldingOff();
			CreditsOff();
			NamesOff();
			LocatorOff();
			OpenTitleOff();
			OfficialsOff();
			ComingUpOff();
			FullPageListOff();
			SlateOff();
			StandingsOff();
		}
		
		/// <summary>
		/// Fades out every scene in the m_dctScenes cache with the long fade, runs the engine-wide
		/// clear, resets the bug, batting, fielding and credits flags and empties the cache. A
		/// scene that fails to go offline is logged and the loop continues with the next.
		/// </summary>
		public void ClearAll()
		{
			try
			{
				foreach(KeyValuePair<string, SceneObj> kvp in m_dctScenes)				
				{
	                SceneObj objScene = kvp.Value;
	                string strName = kvp.Key;
	                
	                try
					{
						if (objScene.Scene.IsOnline)
						{
							objScene.Scene.SetOffline(m_xpTransFade);
						}
					}
					catch(System.Exception e)
					{
						ErrorLog.Log(ErrorLogType.Error, "ClearAll scenes - unable to clear Scene '"+strName+"'. Reason: "+ e.Message);										
					}	
				}
				m_xpEngine.ClearAllScenes();
				
				m_bBugOn = false;
				m_bBugMsgOn = false;
				m_bBugSponsorOn = false;
				m_homerun = false;
				m_pitchSpeed = 0;		
				m_bScoreBugOn = false;
				m_bBigScoreBugOn = false;
				m_bPitcherOn = false;
				m_bBatterOn = false;
				m_bBattingOrderOn = false;
				m_bFieldingOn = false;
				m_bCreditsOn = false;
				
				m_dctScenes.Clear();
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "ClearAll scenes failed. Reason: "+ e.Message);					
			}						
		}


		# endregion Clear Methods
		
		// Properties
		# region Properties

		public string vteam
		{
			get { return(m_vteam); }
			set { m_vteam = value; }
		}
		
		public string vteamFull
		{
			get { return(m_vteamFull); }
			set { m_vteamFull = value; }
		}
		
		public string vteamCity
		{
			get { return(m_vteamCity); }
			set { m_vteamCity = value; }
		}		
		
		public string vteamLocation
		{
			get { return(m_vteamLoc); }
			set { m_vteamLoc = value; }
		}		

		public string vteamName
		{
			get { return(m_vteamName); }
			set { m_vteamName = value; }
		}		
		
		public string vteamNickname
		{
			get { return(m_vteamNickname); }
			set { m_vteamNickname = value; }
		}							
		
		public string hteam
		{
			get { return(m_hteam); }
			set { m_hteam = value; }
		}
		
		public string hteamFull
		{
			get { return(m_hteamFull); }
			set { m_hteamFull = value; }
		}
		
		public string hteamCity
		{
			get { return(m_hteamCity); }
			set { m_hteamCity = value; }
		}		

		public string hteamLocation
		{
			get { return(m_hteamLoc); }
			set { m_hteamLoc = value; }
		}		

		public string hteamName
		{
			get { return(m_hteamName); }
			set { m_hteamName = value; }
		}		
		
		public string hteamNickname
		{
			get { return(m_hteamNickname); }
			set { m_hteamNickname = value; }
		}					
		
		public int vscore
		{
			get { return(m_vscore); }
			set 
			{ 
                // Each set recomputes the dirty flag from that set alone; BugOn animates the
                // change and clears it. Setting 3 and then 3 again before the next BugOn leaves
                // the flag false.
                int nOldValue = m_vscore;
                m_vscore = value; 
                m_vscoreDirty = (nOldValue != m_vscore);                                
			
                // Allow real-time update of Bug scores. 
                if (m_sceneBug != null) 
                {
                    // While the bug is neither on air nor marked on, the A and B score tags take
                    // the new value directly, so the next showing starts from the current score
                    // without running the update clip.
                    if ((!m_sceneBug.IsOnline) && (!m_bBugOn))
                    {
                        BLXpAnimController objClip = m_sceneBug.GetBLXpAnimController("^UPDATE SCORE TEAM 1");
                        if (objClip != null)
                        {
                            string strVScore = m_vscore.ToString();
                            m_sceneBug.SetTagText("^SCORE TEAM 1 A", strVScore);
                            m_sceneBug.SetTagText("^SCORE TEAM 1 B", strVScore);
                        }
                    }
                }				
			}
		}
		
		public int hscore
		{
			get { return(m_hscore); }
			set 
			{ 
                int nOldValue = m_hscore;
				m_hscore = value; 
                m_hscoreDirty = (nOldValue != m_hscore);                                

                // Allow real-time update of Bug scores. 
                if (m_sceneBug != null) 
                {
                    if ((!m_sceneBug.IsOnline) && (!m_bBugOn))
                    {
                        BLXpAnimController objClip = m_sceneBug.GetBLXpAnimController("^UPDATE SCORE TEAM 2");
                        if (objClip != null)
                        {
                            string strHScore = m_hscore.ToString();
                            m_sceneBug.SetTagText("^SCORE TEAM 2 A", strHScore);
                            m_sceneBug.SetTagText("^SCORE TEAM 2 B", strHScore);
                        }
                    }
                }								
			}
		}
		
		
		public int balls
		{
			get { return(m_balls); }
			set { m_balls = value; }
		}
		
		public int strikes
		{
			get { return(m_strikes); }
			set { m_strikes = value; }
		}
		
		public int outs
		{
			get { return(m_outs); }
			set { m_outs = value; }
		}
		
		public bool vAtBat
		{
			get { return(m_vAtBat); }
			set { m_vAtBat = value; }
		}

		public bool runnerOn1st
		{
			get { return(m_runnerOn1st); }
			set { m_runnerOn1st = value; }
		}

		public bool runnerOn2nd
		{
			get { return(m_runnerOn2nd); }
			set { m_runnerOn2nd = value; }
		}
		
		public bool runnerOn3rd
		{
			get { return(m_runnerOn3rd); }
			set { m_runnerOn3rd = value; }
		}
		
		public int pitchSpeed
		{
			get { return(m_pitchSpeed); }
			set { m_pitchSpeed = value; }
		}

		public string pitchSpeedLabel
		{
			get { return(m_pitchSpeedLabel); }
			set { m_pitchSpeedLabel = value; }
		}
		
		public bool homerun
		{
			get { return(m_homerun); }
			set { m_homerun = value; }
		}
		
        public bool hide00Count
		{
			get { return(m_hide00Count); }
			// Setting it while the bug is on air rewrites the count tag at once, using the same
			// 0-0 rule as BugOn.
			set {m_hide00Count = value;
                // Allow real-time 0-0 count update on score bar
                try                   
                {
                    if ((m_sceneBug != null) && m_bBugOn)
                    {
                        if (m_sceneBug.IsOnline)
                        {
                            if (m_hide00Count && (m_balls == 0) && (m_strikes == 0))
                            {
                                m_sceneBug.SetTagText("^COUNT", String.Empty);
                            }
                            else
                            {
                                m_sceneBug.SetTagText("^COUNT", m_balls.ToString() +"-"+ m_strikes.ToString());
                            }                            
                        }
                    }
                }
                catch(System.Exception e)
                {
                    ErrorLog.Log(ErrorLogType.Error, "Setting hide00Count - Unable to show the update. Reason: " + e.Message);                                        
                }
            }
		}
		
		
		public int vhits
		{
			get { return(m_vhits); }
			set { m_vhits = value; }
		}
		
		public int hhits
		{
			get { return(m_hhits); }
			set { m_hhits = value; }
		}
		
		
		public int verrors
		{
			get { return(m_verrors); }
			set { m_verrors = value; }
		}
	
		public int herrors
		{
			get { return(m_herrors); }
			set { m_herrors = value; }
		}
		
		public int inning
		{
			get { return(m_inning); }
			// m_ot turns true past regulation: with m_regInnings at 9, inning 10 sets it and
			// inning 9 clears it.
			set { m_inning = value; m_ot = m_inning > m_regInnings; }
		}

		public string periodDesc
		{
			get { return(m_strPeriodDesc); }
			set { m_strPeriodDesc = value; }
		}

		
		/// <summary>
		/// While the bug is on air the new title goes to "^GENERIC MSG"; BugOn writes the stored
		/// title to "^TITLE" only when the scene comes on.
		/// </summary>
		public string bugTitle
		{
			get { return(m_strBugTitle); }
			set 
			{ 
				m_strBugTitle = value;

				// Allow real-time Title announcement updates.
                if (!m_bClosing)
				{
					try                   
					{
						if ((m_sceneBug != null) && m_bBugOn)
						{
							if (m_sceneBug.IsOnline)
							{
								// The Generic MSG tag is used for the Title (bug)
								m_sceneBug.SetTagText("^GENERIC MSG", m_strBugTitle);
							}
						}
					}
					catch(System.Exception e)
					{
						ErrorLog.Log(ErrorLogType.Error, "Setting EventTitle - Unable to show the update. Reason: " + e.Message);										
					}
				}
			}
		}
		
		
		/// <summary>
		/// Applied at once when the bug is on air; otherwise it is only stored and used by the next
		/// BugOn.
		/// </summary>
		public string bugSponsor
		{
			get { return(m_strBugSponsor); }
			set 
			{ 
				m_strBugSponsor = value;
			
				// Allow real-time sponsor updates.
                if (!m_bClosing)
				{
					try                   
					{
						if ((m_sceneBug != null) && m_bBugOn)
						{
							if (m_sceneBug.IsOnline)
							{				
								setSponsorLogo(m_sceneBug, m_strBugSponsor);				
							}
						}
					}
					catch(System.Exception e)
					{
						ErrorLog.Log(ErrorLogType.Error, "Setting BugSponsor - Unable to show the update. Reason: " + e.Message);					
					}
					
				}
			}
		}
		
		/// <summary>
		/// Applied at once when the score summary is on air; otherwise it is stored for the next
		/// BigScoreOn.
		/// </summary>
		public string bigScoreSponsor
		{
			get { return(m_strBigScoreSponsor); }
			set 
			{ 
				m_strBigScoreSponsor = value;
				
				// Allow real-time sponsor updates.
                if (!m_bClosing)
				{
					try                   
					{
						if ((m_sceneBigScore != null) && m_bBigScoreOn)
						{
							if (m_sceneBigScore.IsOnline)
							{				
								setSponsorLogo(m_sceneBigScore, m_strBigScoreSponsor);				
							}
						}
					}
					catch(System.Exception e)
					{
						ErrorLog.Log(ErrorLogType.Error, "Setting BigScoreSponsor - Unable to show the update. Reason: " + e.Message);					
					}
					
				}
			}
		}
		
		
		public string location
		{
			get { return(m_strLocation); }
			set { m_strLocation = value; }
		}

		/// <summary>
		/// Setting the league stamps m_leagueOrNetworkChanged, which makes each scene reapply
		/// themes the next time it comes on, and sets m_leaguePath by plain concatenation, so
		/// league "ABC" gives Globals.LeaguesFolder + "ABC\" and LeaguesFolder must end with a
		/// separator. Missing folders are created; a failure is logged and the new path is kept.
		/// </summary>
		public string league
		{
			get { return(m_league); }
			set 
			{ 
				m_league = value;
				m_leagueOrNetworkChanged = DateTime.Now;
				m_leaguePath = Globals.LeaguesFolder + m_league +"\\";
				
				if (!Directory.Exists(m_leaguePath))
				{
					try
					{
						if (!Directory.Exists(Globals.LeaguesFolder))
						{
							Directory.CreateDirectory(Globals.LeaguesFolder);
						}
					
						ErrorLog.Log("Creating data for League '"+m_league+"'");
						Directory.CreateDirectory(m_leaguePath);
					}
					catch(System.Exception e)
					{
						ErrorLog.Log(ErrorLogType.Error, "Unable to create data folder for the league '"+m_league+"'. Reason: "+ e.Message);					
					}
				}					 
			}
		}
		
		/// <summary>
		/// The setter only checks that the file can be found and logs if it cannot; the name is
		/// stored either way and looked up again by findLeagueLogoPath when it is used.
		/// </summary>
		public string leagueLogo
		{
			get { return(m_strLeagueLogoFile); }
			set 
			{ 
				m_strLeagueLogoFile = value;
				
				if (m_strLeagueLogoFile.Length > 0)
				{
					string strLogoPath = findLeagueLogoPath(m_strLeagueLogoFile);
					if (strLogoPath.Length < 1)
					{
						ErrorLog.Log(ErrorLogType.Error, "Unable to locate the logo file '"+m_strLeagueLogoFile+"' for '"+m_league+"'.");
					}
				}
			}
		}
		
		public bool playoffs
		{
			get { return(m_bPlayOffs); }
			set { m_bPlayOffs = value; }
		}

        /// <summary>
        /// These forward to Globals, so a change made by one client applies to every client and
        /// scene.
        /// </summary>
        public bool animateOn
		{
			get { return(Globals.AnimateOn); }
			set { Globals.AnimateOn = value; }
		}

		public bool animateOff
		{
			get { return(Globals.AnimateOff); }
			set { Globals.AnimateOff = value; }
		}

		public bool animateOnScorebug
		{
			get { return(Globals.AnimateOnScorebug); }
			set { Globals.AnimateOnScorebug = value; }
		}

		public bool animateOffScorebug
		{
			get { return(Globals.AnimateOffScorebug); }
			set { Globals.AnimateOffScorebug = value; }
		}

		public bool animateOnStats
		{
			get { return(Globals.AnimateOnStats); }
			set { Globals.AnimateOnStats = value; }
		}

		public bool animateOffStats
		{
			get { return(Globals.AnimateOffStats); }
			set { Globals.AnimateOffStats = value; }
		}

		#endregion Properties

		#endregion IBaseballRemote Methods



		//----------------
		// Private Methods
		//----------------
		# region Private Methods

		private Dictionary<string, string> arrayListToDictionary(ArrayList alsData)
		{
			// Entries that are not two-item ArrayLists are skipped; items that are not strings
			// make the cast throw, and a duplicate key makes Add throw.
			Dictionary<string, string> dctData = new Dictionary<string, string>();
			
			for (int i=0; i<alsData.Count; i++)
			{
				ArrayList alsPair = alsData[i] as ArrayList;
				if ((alsPair != null) && (alsPair.Count == 2))
				{
					dctData.Add((string) alsPair[0], (string) alsPair[1]);
				}
			}
			
			return(dctData);
		}
		
		/// <summary>
		/// For example, 15 frames give 499 ms and 3 frames give 99 ms; zero or negative frames do
		/// not sleep. The calling thread is blocked for the whole time.
		/// </summary>
		private void sleepDuration(int nFrames)
		{
			// Frames to milliseconds (30 fps)
			int nMilliseconds = (int) (nFrames * 33.333);
			if (nMilliseconds > 0)
			{
				Thread.Sleep(nMilliseconds);
			}
		}
		
		/// <summary>
		/// League logo and video tags read from m_leaguePath + "Logos\&lt;league&gt;\"; network
		/// tags are set only when m_networkPath is non-empty. Returns false, with the scene name
		/// logged, if any tag call throws.
		/// </summary>
		private bool updateLeagueNetworkThemes(BLXpScene objScene)
		{
			try
			{
				string strLeagueLogoPath = m_leaguePath + "Logos\\" + m_league + "\\";
				objScene.SetTagLogo("^LOGO LEAGUE", strLeagueLogoPath);
				objScene.SetTagVideo("^VIDEO LEAGUE", strLeagueLogoPath);
				
				if (!string.IsNullOrEmpty(m_networkPath))
				{
					objScene.SetTagLogo("^LOGO NETWORK", m_networkPath);
					objScene.SetTagVideo("^VIDEO NETWORK", m_networkPath);
				}
				
				return(true);
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, "updateLeagueNetworkThemes failed scene '"+objScene.Scene.Name+"'. Reason: " + e.Message);
			}
			
			return(false);
		}
		
		/// <summary>
		/// The visibility tag is the base tag without its first character, prefixed with "^SHOW ",
		/// so "^SUBTITLE" gives "^SHOW SUBTITLE"; the base tag must therefore start with '^'. An
		/// empty or null title hides it.
		/// </summary>
		private void setTitle(BLXpScene objScene, string strBaseTag, string strTitle)
		{
			objScene.SetTagText(strBaseTag, strTitle);
			
			string strShowTag = "^SHOW " + strBaseTag.Substring(1);
			objScene.SetTagVisible(strShowTag, !string.IsNullOrEmpty(strTitle));
		}
		
		private void setTitle(BLXpScene objScene, string strTitle)
		{
			setTitle(objScene, "^TITLE", strTitle);
		}
		
		private void setSubTitle(BLXpScene objScene, string strSubTitle)
		{
			setTitle(objScene, "^SUBTITLE", strSubTitle);
		}
		
		private void setQualifier(BLXpScene objScene, string strQualifier)
		{
			setTitle(objScene, "^QUALIFIER", strQualifier);
		}
		
		private void setTeamNamesAndScores(BLXpScene objScene)
		{
			setTeamNames(objScene);
			setTeamScores(objScene);
		}
		
		/// <summary>
		/// Points ^LOGO TEAM at the team's logo folder, or hides it when the code is empty.
		/// </summary>
		private void setTeamLogo(BLXpScene objScene, string strTeamCode)
		{
			if (string.IsNullOrEmpty(strTeamCode))
			{
				objScene.SetTagVisible("^LOGO TEAM", false);
				return;
			}
			
			string strLogoPath = m_leaguePath + "Logos\\" + strTeamCode + "\\";
			objScene.SetTagLogo("^LOGO TEAM", strLogoPath);
			objScene.SetTagVisible("^LOGO TEAM", true);
		}
		
		private void setTeamLogos(BLXpScene objScene, string strVisitorCode, string strHomeCode)
		{
			setTeamLogos(objScene, strVisitorCode, strHomeCode, string.Empty);
		}
		
		/// <summary>
		/// A non-empty prefix gets a trailing space, so prefix "BIG" yields tags such as "^BIG LOGO
		/// TEAM 1". Only tags present in the scene are touched, each is shown only when SetTagLogo
		/// or SetTagVideo reports success, and team 1 uses the visitor folder, team 2 the home
		/// folder.
		/// </summary>
		private void setTeamLogos(BLXpScene objScene, string strVisitorCode, string strHomeCode, string strTagPrefix)
		{
			string strVisitorPath = m_leaguePath + "Logos\\" + strVisitorCode + "\\";
			string strHomePath = m_leaguePath + "Logos\\" + strHomeCode + "\\";
			
			if (!string.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" "))
			{
				strTagPrefix += " ";
			}
			
			bool bFound = false;
			
			string strTag = "^" + strTagPrefix + "LOGO TEAM 1";
			if (objScene.Scene.ObjectExistsByName(strTag))
			{
				bFound = objScene.SetTagLogo(strTag, strVisitorPath);
				objScene.SetTagVisible(strTag, bFound);
			}
			
			strTag = "^" + strTagPrefix + "LOGO TEAM 2";
			if (objScene.Scene.ObjectExistsByName(strTag))
			{
				bFound = objScene.SetTagLogo(strTag, strHomePath);
				objScene.SetTagVisible(strTag, bFound);
			}
			
			strTag = "^" + strTagPrefix + "VIDEO TEAM 1";
			if (objScene.Scene.ObjectExistsByName(strTag))
			{
				bFound = objScene.SetTagVideo(strTag, strVisitorPath);
				objScene.SetTagVisible(strTag, bFound);
			}
			
			strTag = "^" + strTagPrefix + "VIDEO TEAM 2";
			if (objScene.Scene.ObjectExistsByName(strTag))
			{
				bFound = objScene.SetTagVideo(strTag, strHomePath);
				objScene.SetTagVisible(strTag, bFound);
			}
		}
		
		private void setTeamLogos(BLXpScene objScene)
		{
			setTeamLogos(objScene, m_vteam, m_hteam, string.Empty);
		}
		
		/// <summary>
		/// Team 1 tags take the visitor fields and team 2 tags the home fields, matching the at-bat
		/// and score tags written by BugOn.
		/// </summary>
		private void setTeamNames(BLXpScene objScene)
		{
			objScene.SetTagText("^TEAM 1", m_vteamFull);
			objScene.SetTagText("^CITY TEAM 1", m_vteamCity);
			objScene.SetTagText("^CODE TEAM 1", m_vteam);
			objScene.SetTagText("^NAME TEAM 1", m_vteamName);
			objScene.SetTagText("^NICKNAME TEAM 1", m_vteamNickname);
			
			objScene.SetTagText("^TEAM 2", m_hteamFull);
			objScene.SetTagText("^CITY TEAM 2", m_hteamCity);
			objScene.SetTagText("^CODE TEAM 2", m_hteam);
			objScene.SetTagText("^NAME TEAM 2", m_hteamName);
			objScene.SetTagText("^NICKNAME TEAM 2", m_hteamNickname);
		}
		
		private void setTeamNames(BLXpScene objScene, TeamTransInfo oVisitorInfo, TeamTransInfo oHomeInfo)
		{
			setTeamNames(objScene, oVisitorInfo, oHomeInfo, string.Empty);
		}
		
		private void setTeamNames(BLXpScene objScene, TeamTransInfo oVisitorInfo, TeamTransInfo oHomeInfo, string strTagPrefix)
		{
			// The prefix gets the same trailing-space rule as setTeamLogos, so "BIG" writes "^BIG
			// TEAM 1".
			if (!string.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" "))
			{
				strTagPrefix += " ";
			}
			
			objScene.SetTagText("^" + strTagPrefix + "TEAM 1", oVisitorInfo.Longname);
			objScene.SetTagText("^" + strTagPrefix + "CITY TEAM 1", oVisitorInfo.City);
			objScene.SetTagText("^" + strTagPrefix + "CODE TEAM 1", oVisitorInfo.Code);
			objScene.SetTagText("^" + strTagPrefix + "NAME TEAM 1", oVisitorInfo.Name);
			objScene.SetTagText("^" + strTagPrefix + "NICKNAME TEAM 1", oVisitorInfo.Nickname);
			
			objScene.SetTagText("^" + strTagPrefix + "TEAM 2", oHomeInfo.Longname);
			objScene.SetTagText("^" + strTagPrefix + "CITY TEAM 2", oHomeInfo.City);
			objScene.SetTagText("^" + strTagPrefix + "CODE TEAM 2", oHomeInfo.Code);
			objScene.SetTagText("^" + strTagPrefix + "NAME TEAM 2", oHomeInfo.Name);
			objScene.SetTagText("^" + strTagPrefix + "NICKNAME TEAM 2", oHomeInfo.Nickname);
		}
		
		private void setTeamScores(BLXpScene objScene, string strVScore, string strVHits, string strVErrors, string strHScore, string strHHits, string strHErrors)
		{
			setTeamScores(objScene, strVScore, strVHits, strVErrors, strHScore, strHHits, strHErrors, string.Empty);
		}
		
		private void setTeamScores(BLXpScene objScene, string strVScore, string strVHits, string strVErrors, string strHScore, string strHHits, string strHErrors, string strTagPrefix)
		{
			if (!string.IsNullOrEmpty(strTagPrefix) && !strTagPrefix.EndsWith(" "))
			{
				strTagPrefix += " ";
			}
			
			// Scores are hidden only when both strings are empty. The overload below passes
			// int.ToString values, which are never empty, so from it the score tags are always
			// shown, and the A and B tags used by BugOn's update clips both get the current score.
			bool bShowScores = !(string.IsNullOrEmpty(strVScore) && string.IsNullOrEmpty(strHScore));
			objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 1", bShowScores);
			objScene.SetTagVisible("^" + strTagPrefix + "SHOW SCORE TEAM 2", bShowScores);
			
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1", strVScore);
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2", strHScore);
			
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1 A", strVScore);
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 1 B", strVScore);
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2 A", strHScore);
			objScene.SetTagText("^" + strTagPrefix + "SCORE TEAM 2 B", strHScore);
			
			objScene.SetTagText("^" + strTagPrefix + "HITS TEAM 1", strVHits);
			objScene.SetTagText("^" + strTagPrefix + "HITS TEAM 2", strHHits);
			
			objScene.SetTagText("^" + strTagPrefix + "ERRORS TEAM 1", strVErrors);
			objScene.SetTagText("^" + strTagPrefix + "ERRORS TEAM 2", strHErrors);
		}
		
		private void setTeamScores(BLXpScene objScene)
		{
			setTeamScores(objScene, m_vscore.ToString(), m_vhits.ToString(), m_verrors.ToString(), m_hscore.ToString(), m_hhits.ToString(), m_herrors.ToString(), string.Empty);
		}
		
		/// <summary>
		/// TryGetValue leaves the out value null when the key is missing, and that is turned into
		/// an empty string, so callers never receive null.
		/// </summary>
		private string getDctValue(Dictionary<string, string> dctValues, string strKey)
		{
			string strValue = string.Empty;
			dctValues.TryGetValue(strKey, out strValue);
			if (strValue == null)
			{
				return(string.Empty);
			}
			return(strValue);
		}
		
		/// <summary>
		/// Team data is parsed from XML by TeamTransInfo, and an empty string gives a default
		/// TeamTransInfo. Index 1 also fills the unsuffixed tags, and every index fills its own
		/// suffixed set, so nNdx 2 writes "^TEAM 2".
		/// </summary>
		private void setTeamTags(BLXpScene objScene, string strTeamXML, int nNdx = 1)
		{
			TeamTransInfo objTeam = null;
			if (!string.IsNullOrEmpty(strTeamXML))
			{
				objTeam = TeamTransInfo.ObjectFromXMLString(strTeamXML);
			}
			else
			{
				objTeam = new TeamTransInfo();
			}
			
			string strLogoPath = m_leaguePath + "Logos\\" + objTeam.Code + "\\";
			
			if (nNdx == 1)
			{
				objScene.SetTagLogo("^LOGO TEAM", strLogoPath);
				objScene.SetTagText("^TEAM", objTeam.Longname);
				objScene.SetTagText("^NAME TEAM", objTeam.Name);
				objScene.SetTagText("^CODE TEAM", objTeam.Code);
				objScene.SetTagText("^CITY TEAM", objTeam.City);
				objScene.SetTagText("^NICKNAME TEAM", objTeam.Nickname);
			}
			
			string strSuffix = " " + nNdx.ToString();
			objScene.SetTagLogo("^LOGO TEAM" + strSuffix, strLogoPath);
			objScene.SetTagText("^TEAM" + strSuffix, objTeam.Longname);
			objScene.SetTagText("^NAME TEAM" + strSuffix, objTeam.Name);
			objScene.SetTagText("^CODE TEAM" + strSuffix, objTeam.Code);
			objScene.SetTagText("^CITY TEAM" + strSuffix, objTeam.City);
			objScene.SetTagText("^NICKNAME TEAM" + strSuffix, objTeam.Nickname);
		}
		
		private void setTeamTags(BLXpScene objScene, ArrayList alsTeamXMLs)
		{
			for (int i=0; i<alsTeamXMLs.Count; i++)
			{
				// List position i fills the tag set with suffix i + 1.
				setTeamTags(objScene, (string) alsTeamXMLs[i], i+1);
			}
		}
		
		/// <summary>
		/// Age gets a prefix, so "27" becomes "Age: 27" and a missing age stays empty. Team text
		/// comes from the home fields when the code equals m_hteam, otherwise from the visitor
		/// fields when it equals m_vteam; the comparison is case-sensitive, and a code matching
		/// neither leaves those tags untouched. Index 1 also fills the unsuffixed tags.
		/// </summary>
		private void setPlayerTags(BLXpScene objScene, Dictionary<string, string> dctPlayer, int nNdx = 1)
		{
			string strTeamCode = getDctValue(dctPlayer, "TeamCode");
			string strAge = getDctValue(dctPlayer, "Age");
			if (strAge.Length > 0)
			{
				strAge = "Age: " + strAge;
			}
			
			string strLogoPath = m_leaguePath + "Logos\\" + strTeamCode + "\\";
			
			if (nNdx == 1)
			{
				objScene.SetTagLogo("^LOGO PLAYER", strLogoPath);
				objScene.SetTagLogo("^LOGO TEAM", strLogoPath);
				objScene.SetTagText("^TEAMCODE PLAYER", strTeamCode);
				
				if (strTeamCode == m_hteam)
				{
					objScene.SetTagText("^TEAM PLAYER", m_hteamFull);
					objScene.SetTagText("^TEAMNAME PLAYER", m_hteamName);
					objScene.SetTagText("^TEAMCITY PLAYER", m_hteamCity);
					objScene.SetTagText("^TEAMNICKNAME PLAYER", m_hteamNickname);
					objScene.SetTagText("^TEAM", m_hteamFull);
					objScene.SetTagText("^NAME TEAM", m_hteamName);
					objScene.SetTagText("^CITY TEAM", m_hteamCity);
					objScene.SetTagText("^NICKNAME TEAM", m_hteamNickname);
				}
				else if (strTeamCode == m_vteam)
				{
					objScene.SetTagText("^TEAM PLAYER", m_vteamFull);
					objScene.SetTagText("^TEAMNAME PLAYER", m_vteamName);
					objScene.SetTagText("^TEAMCITY PLAYER", m_vteamCity);
					objScene.SetTagText("^TEAMNICKNAME PLAYER", m_vteamNickname);
					objScene.SetTagText("^TEAM", m_vteamFull);
					objScene.SetTagText("^NAME TEAM", m_vteamName);
					objScene.SetTagText("^CITY TEAM", m_vteamCity);
					objScene.SetTagText("^NICKNAME TEAM", m_vteamNickname);
				}
				
				objScene.SetTagText("^PLAYER", getDctValue(dctPlayer, "Name"));
				objScene.SetTagText("^NAME PLAYER", getDctValue(dctPlayer, "Name"));
				objScene.SetTagText("^LASTNAME PLAYER", getDctValue(dctPlayer, "Lastname"));
				objScene.SetTagText("^FIRSTNAME PLAYER", getDctValue(dctPlayer, "Firstname"));
				objScene.SetTagText("^NUM PLAYER", getDctValue(dctPlayer, "Num"));
				objScene.SetTagText("^POSITION PLAYER", getDctValue(dctPlayer, "Pos"));
				objScene.SetTagText("^POSITIONLONG PLAYER", getDctValue(dctPlayer, "PosLong"));
				objScene.SetTagText("^AGE PLAYER", strAge);
				objScene.SetTagText("^HOMETOWN PLAYER", getDctValue(dctPlayer, "Hometown"));
				objScene.SetTagText("^WEIGHT PLAYER", getDctValue(dctPlayer, "Weight"));
				objScene.SetTagText("^HEIGHT PLAYER", getDctValue(dctPlayer, "Height"));
				objScene.SetTagText("^EXPERIENCE PLAYER", getDctValue(dctPlayer, "Experience"));
				objScene.SetTagText("^INFO PLAYER", getDctValue(dctPlayer, "Info1"));
				objScene.SetTagText("^INFO 1 PLAYER", getDctValue(dctPlayer, "Info1"));
				objScene.SetTagText("^INFO 2 PLAYER", getDctValue(dctPlayer, "Info2"));
				objScene.SetTagText("^INFO 3 PLAYER", getDctValue(dctPlayer, "Info3"));
				objScene.SetTagText("^INFO 4 PLAYER", getDctValue(dctPlayer, "Info4"));
				objScene.SetTagText("^INFO 5 PLAYER", getDctValue(dctPlayer, "Info5"));
				objScene.SetTagText("^BIOINFO PLAYER", getDctValue(dctPlayer, "BioInfo1"));
				objScene.SetTagText("^BIOINFO 1 PLAYER", getDctValue(dctPlayer, "BioInfo1"));
				objScene.SetTagText("^BIOINFO 2 PLAYER", getDctValue(dctPlayer, "BioInfo2"));
				objScene.SetTagText("^BIOINFO 3 PLAYER", getDctValue(dctPlayer, "BioInfo3"));
				objScene.SetTagText("^BIOINFO 4 PLAYER", getDctValue(dctPlayer, "BioInfo4"));
				objScene.SetTagText("^BIOINFO 5 PLAYER", getDctValue(dctPlayer, "BioInfo5"));
			}
			
			string strSuffix = " " + nNdx.ToString();
			objScene.SetTagLogo("^LOGO PLAYER" + strSuffix, strLogoPath);
			objScene.SetTagText("^TEAMCODE PLAYER" + strSuffix, strTeamCode);
			
			if (strTeamCode == m_hteam)
			{
				objScene.SetTagText("^TEAM PLAYER" + strSuffix, m_hteamFull);
				objScene.SetTagText("^TEAMNAME PLAYER" + strSuffix, m_hteamName);
				objScene.SetTagText("^TEAMCITY PLAYER" + strSuffix, m_hteamCity);
				objScene.SetTagText("^TEAMNICKNAME PLAYER" + strSuffix, m_hteamNickname);
			}
			else if (strTeamCode == m_vteam)
			{
				objScene.SetTagText("^TEAM PLAYER" + strSuffix, m_vteamFull);
				objScene.SetTagText("^TEAMNAME PLAYER" + strSuffix, m_vteamName);
				objScene.SetTagText("^TEAMCITY PLAYER" + strSuffix, m_vteamCity);
				objScene.SetTagText("^TEAMNICKNAME PLAYER" + strSuffix, m_vteamNickname);
			}
			
			objScene.SetTagText("^PLAYER" + strSuffix, getDctValue(dctPlayer, "Name"));
			objScene.SetTagText("^LASTNAME PLAYER" + strSuffix, getDctValue(dctPlayer, "Lastname"));
			objScene.SetTagText("^FIRSTNAME PLAYER" + strSuffix, getDctValue(dctPlayer, "Firstname"));
			objScene.SetTagText("^NUM PLAYER" + strSuffix, getDctValue(dctPlayer, "Num"));
			objScene.SetTagText("^POSITION PLAYER" + strSuffix, getDctValue(dctPlayer, "Pos"));
			objScene.SetTagText("^AGE PLAYER" + strSuffix, strAge);
			objScene.SetTagText("^HOMETOWN PLAYER" + strSuffix, getDctValue(dctPlayer, "Hometown"));
			objScene.SetTagText("^WEIGHT PLAYER" + strSuffix, getDctValue(dctPlayer, "Weight"));
			objScene.SetTagText("^HEIGHT PLAYER" + strSuffix, getDctValue(dctPlayer, "Height"));
			objScene.SetTagText("^EXPERIENCE PLAYER" + strSuffix, getDctValue(dctPlayer, "Experience"));
			objScene.SetTagText("^INFO PLAYER" + strSuffix, getDctValue(dctPlayer, "Info1"));
			objScene.SetTagText("^INFO 1 PLAYER" + strSuffix, getDctValue(dctPlayer, "Info1"));
			objScene.SetTagText("^INFO 2 PLAYER" + strSuffix, getDctValue(dctPlayer, "Info2"));
			objScene.SetTagText("^INFO 3 PLAYER" + strSuffix, getDctValue(dctPlayer, "Info3"));
			objScene.SetTagText("^INFO 4 PLAYER" + strSuffix, getDctValue(dctPlayer, "Info4"));
			objScene.SetTagText("^INFO 5 PLAYER" + strSuffix, getDctValue(dctPlayer, "Info5"));
			objScene.SetTagText("^BIOINFO PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo1"));
			objScene.SetTagText("^BIOINFO 1 PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo1"));
			objScene.SetTagText("^BIOINFO 2 PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo2"));
			objScene.SetTagText("^BIOINFO 3 PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo3"));
			objScene.SetTagText("^BIOINFO 4 PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo4"));
			objScene.SetTagText("^BIOINFO 5 PLAYER" + strSuffix, getDctValue(dctPlayer, "BioInfo5"));
		}
		
		/// <summary>
		/// Fills only the inning tags present in the scene, using m_inning and the text from
		/// Utils.NumberTh. The description tags get a default text when strSrcDesc is blank, the
		/// description with "&lt;Current&gt;" replaced when it contains that marker, and strSrcDesc
		/// unchanged otherwise. ^INNING DESCRIPTION appends " INNING" to the inning text; ^INN
		/// DESCRIPTION uses the bare text.
		/// </summary>
		private void setPeriodTags(BLXpScene objScene, string strSrcDesc)
		{
			string strInning = Utils.NumberTh(m_inning, false);
			string strInningDesc = strInning + " INNING";
			
			if (objScene.Scene.ObjectExistsByName("^INNING"))
			{
				objScene.SetTagText("^INNING", strInning);
			}
			
			if (objScene.Scene.ObjectExistsByName("^INNINGNUM"))
			{
				objScene.SetTagText("^INNINGNUM", m_inning.ToString());
			}
			
			bool bHasInnDesc = objScene.Scene.ObjectExistsByName("^INN DESCRIPTION");
			bool bHasInningDesc = objScene.Scene.ObjectExistsByName("^INNING DESCRIPTION");
			if (!bHasInnDesc && !bHasInningDesc)
			{
				return;
			}
			
			string strDesc = strSrcDesc.Trim();
			if (string.IsNullOrEmpty(strDesc))
			{
				if (bHasInningDesc)
				{
					objScene.SetTagText("^INNING DESCRIPTION", strInningDesc);
				}
				if (bHasInnDesc)
				{
					objScene.SetTagText("^INN DESCRIPTION", strInning);
				}
				return;
			}
			
			// "<Current>" is replaced with the current inning
			int nNdx = strDesc.IndexOf("<Current>", StringComparison.CurrentCultureIgnoreCase);
			// The marker is matched case-insensitively and 9 is the length of "<Current>". For
			// example, "Top of the <Current>" has it at index 11, so the prefix is "Top of the "
			// and the suffix is empty; a description that is exactly "<Current>" skips the split
			// and yields just the inning text.
			if (nNdx >= 0)
			{
				string strPrefix = string.Empty;
				string strSuffix = string.Empty;
				if (strDesc.Length > 9)
				{
					if (nNdx > 0)
					{
						strPrefix = strDesc.Substring(0, nNdx);
					}
					strSuffix = strDesc.Substring(nNdx + 9);
				}
				
				if (bHasInningDesc)
				{
					objScene.SetTagText("^INNING DESCRIPTION", strPrefix + strInningDesc + strSuffix);
				}
				if (bHasInnDesc)
				{
					objScene.SetTagText("^INN DESCRIPTION", strPrefix + strInning + strSuffix);
				}
			}
			else
			{
				// Without a marker the untrimmed description is written exactly as it was given.
				if (bHasInningDesc)
				{
					objScene.SetTagText("^INNING DESCRIPTION", strSrcDesc);
				}
				if (bHasInnDesc)
				{
					objScene.SetTagText("^INN DESCRIPTION", strSrcDesc);
				}
			}
		}
		
		/// <summary>
		/// Shows strTag with the sponsor's folder under m_leaguePath + "Sponsors\" when the name is
		/// non-empty and SetTagLogo succeeds; otherwise it hides the tag and returns false.
		/// </summary>
		private bool setSponsorLogo(BLXpScene objScene, string strTag, string strSponsor)
		{
			string strPath = (strSponsor.Length > 0) ? m_leaguePath + "Sponsors\\" + strSponsor + "\\" : string.Empty;
			
			if ((strSponsor.Length > 0) && objScene.SetTagLogo(strTag, strPath))
			{
				objScene.SetTagVisible(strTag, true);
				return(true);
			}
			
			objScene.SetTagVisible(strTag, false);
			return(false);
		}
		
		/// <summary>
		/// After the sponsor logo is placed, scenes that have the network variants show "^SHOW
		/// NETWORK WITH SPONSOR" or "^SHOW NETWORK NO SPONSOR" according to whether a sponsor logo
		/// was set.
		/// </summary>
		private bool setSponsorLogo(BLXpScene objScene, string strSponsor)
		{
			bool bHasSponsor = setSponsorLogoDetectWidth(objScene, strSponsor);
			
			if (objScene.Scene.ObjectExistsByName("^SHOW NETWORK WITH SPONSOR") || objScene.Scene.ObjectExistsByName("^SHOW NETWORK NO SPONSOR"))
			{
				objScene.SetTagVisible("^SHOW NETWORK WITH SPONSOR", bHasSponsor);
				objScene.SetTagVisible("^SHOW NETWORK NO SPONSOR", !bHasSponsor);
			}
			
			return(bHasSponsor);
		}
		
		/// <summary>
		/// Scenes with wide and square sponsor slots show the one matching LastTagLogoWidthType,
		/// read right after SetTagLogo; other scenes use the single ^SHOW SPONSOR tag. When no logo
		/// is set, both slot tags are hidden and the code falls through to also hide ^LOGO SPONSOR
		/// and ^SHOW SPONSOR.
		/// </summary>
		private bool setSponsorLogoDetectWidth(BLXpScene objScene, string strSponsor)
		{
			string strPath = (strSponsor.Length > 0) ? m_leaguePath + "Sponsors\\" + strSponsor + "\\" : string.Empty;
			string strTag = "^LOGO SPONSOR";
			
			if (objScene.Scene.ObjectExistsByName("^SHOW SPONSOR WIDE") || objScene.Scene.ObjectExistsByName("^SHOW SPONSOR SQUARE"))
			{
				if (!string.IsNullOrEmpty(strSponsor) && objScene.SetTagLogo(strTag, strPath))
				{
					objScene.SetTagVisible(strTag, true);
					
					bool bWide = (objScene.LastTagLogoWidthType == BLXpScene.LogoWidthType.Wide);
					objScene.SetTagVisible("^SHOW SPONSOR WIDE", bWide);
					objScene.SetTagVisible("^SHOW SPONSOR SQUARE", !bWide);
					return(true);
				}
				
				objScene.SetTagVisible("^SHOW SPONSOR WIDE", false);
				objScene.SetTagVisible("^SHOW SPONSOR SQUARE", false);
			}
			else if (!string.IsNullOrEmpty(strSponsor) && objScene.SetTagLogo(strTag, strPath))
			{
				objScene.SetTagVisible(strTag, true);
				objScene.SetTagVisible("^SHOW SPONSOR", true);
				return(true);
			}
			
			objScene.SetTagVisible(strTag, false);
			objScene.SetTagVisible("^SHOW SPONSOR", false);
			return(false);
		}
		
		/// <summary>
		/// An index of 0 or less uses the plain tag, otherwise it is suffixed, so 2 gives
		/// "^HEADSHOT PLAYER 2"; an empty file name or a failed load hides the tag.
		/// </summary>
		private void setPlayerHeadshot(BLXpScene objScene, string strTeamCode, string strHeadshot, int nPlayerNdx)
		{
			string strPath = (strHeadshot.Length > 0) ? m_leaguePath + "\\Headshots\\" + strTeamCode + "\\" + strHeadshot : string.Empty;
			
			string strTag = "^HEADSHOT PLAYER";
			if (nPlayerNdx > 0)
			{
				strTag = strTag + " " + nPlayerNdx.ToString();
			}
			
			if ((strHeadshot.Length > 0) && objScene.SetTagLogo(strTag, strPath))
			{
				objScene.SetTagVisible(strTag, true);
				return;
			}
			
			objScene.SetTagVisible(strTag, false);
		}
		
		/// <summary>
		/// Tries the exact file name in the league's own logo folder first, then a wildcard search
		/// for "&lt;name&gt;.*" in the same folder through findTeamLogoPath. A blank name returns
		/// an empty string, which callers treat as not found.
		/// </summary>
		private string findLeagueLogoPath(string strLogoFile)
		{
			if (strLogoFile.Trim().Length > 0)
			{
				string strPath = m_leaguePath + "Logos\\" + m_league + "\\" + strLogoFile;
				if (File.Exists(strPath))
				{
					return(strPath);
				}
				
				return(findTeamLogoPath(m_league, strLogoFile));
			}
			
			return(string.Empty);
		}
		
		private string findTeamLogoPath(string strTeam)
		{
			return(findTeamLogoPath(strTeam, "Team Logo"));
		}
		
		/// <summary>
		/// Returns the first file matching "&lt;type&gt;.*" in Logos\&lt;team&gt;\, such as "Team
		/// Logo.png" for the default type; with several matches, the one returned depends on the
		/// directory listing order. An empty team code or a missing folder gives an empty string.
		/// </summary>
		private string findTeamLogoPath(string strTeam, string strLogoType)
		{
			if (strTeam.Length > 0)
			{
				string strFolder = m_leaguePath + "Logos\\" + strTeam + "\\";
				DirectoryInfo objDir = new DirectoryInfo(strFolder);
				if (objDir.Exists)
				{
					FileInfo[] alsFiles = objDir.GetFiles(strLogoType + ".*", SearchOption.TopDirectoryOnly);
					if (alsFiles.Length > 0)
					{
						return(alsFiles[0].FullName);
					}
				}
			}
			
			return(string.Empty);
		}
		
		/// <summary>
		/// Same wildcard search as findTeamLogoPath, in the league's Sponsors folder.
		/// </summary>
		private string findSponsorLogoPath(string strFile)
		{
			string strFolder = m_leaguePath + "Sponsors\\";
			DirectoryInfo objDir = new DirectoryInfo(strFolder);
			if (objDir.Exists)
			{
				FileInfo[] alsFiles = objDir.GetFiles(strFile + ".*", SearchOption.TopDirectoryOnly);
				if (alsFiles.Length > 0)
				{
					return(alsFiles[0].FullName);
				}
			}
			
			return(string.Empty);
		}
		
		private string findHeadshotPath(string strFile, string strSubFolder)
		{
			string strFolder = m_leaguePath + "Headshots\\";
			if (strSubFolder.Length > 0)
			{
				strFolder = strFolder + strSubFolder + "\\";
			}
			
			DirectoryInfo objDir = new DirectoryInfo(strFolder);
			if (objDir.Exists)
			{
				FileInfo[] alsFiles = objDir.GetFiles(strFile + ".*", SearchOption.TopDirectoryOnly);
				if (alsFiles.Length > 0)
				{
					return(alsFiles[0].FullName);
				}
			}
			
			return(string.Empty);
		}
		
		/// <summary>
		/// The overloads without an animate flag use Globals.AnimateOn; all of them end in the
		/// five-argument form.
		/// </summary>
		private void setSceneOnline(string strSceneName, string strActionName)
		{
			BLXpScene objScene = m_xpEngine.GetScene(strSceneName, strActionName);
			if (objScene != null)
			{
				setSceneOnline(objScene, strActionName);
			}
		}
		
		private void setSceneOnline(BLXpScene objScene, string strActionName)
		{
			bool bPlayedSceneDir = false;
			bool bPlayedOnAnim = false;
			setSceneOnline(objScene, Globals.AnimateOn, strActionName, out bPlayedSceneDir, out bPlayedOnAnim);
		}
		
		private void setSceneOnline(BLXpScene objScene, bool bAnimateOn, string strActionName)
		{
			bool bPlayedSceneDir = false;
			bool bPlayedOnAnim = false;
			setSceneOnline(objScene, bAnimateOn, strActionName, out bPlayedSceneDir, out bPlayedOnAnim);
		}
		
		private void setSceneOnline(BLXpScene objScene, bool bAnimateOn, string strActionName, out bool bPlayedSceneDir, out bool bPlayedOnAnim)
		{
			BLXpAnimController objOnController = null;
			bPlayedOnAnim = bPlayedSceneDir = false;
			
			// Prefer an ON clip of the scene director, then an ON animation controller
			xpSceneDirectorClip xpOnClip = objScene.GetTrackAnimClip("^ON");
			if (xpOnClip == null)
			{
				xpOnClip = objScene.GetTrackAnimClip("@ON");
				if (xpOnClip == null)
				{
					objOnController = objScene.GetBLXpAnimController("^ON");
				}
			}
			
			if (!objScene.IsOnline)
			{
				if (xpOnClip != null)
				{
					objScene.SceneDirector.Position = xpOnClip.Position;
				}
				else if (objOnController != null)
				{
					objOnController.Position = 0;
				}
				
				objScene.SetOnline();
			}
			
			if (xpOnClip != null)
			{
				int nStart = xpOnClip.Position;
				int nEnd = nStart + xpOnClip.Duration;
				
				if (bAnimateOn)
				{
					objScene.Play(nStart, nEnd, true);
				}
				else
				{
					objScene.SceneDirector.Position = nEnd;
				}
				
				bPlayedSceneDir = true;
				return;
			}
			
			if (objOnController != null)
			{
				if (bAnimateOn)
				{
					objOnController.PlayForced(true, true);
				}
				else
				{
					objOnController.Position = objOnController.Duration;
				}
				
				bPlayedOnAnim = true;
			}
		}
		
		/// <summary>
		/// Variant with a given frame range that drives an animation controller named "^On";
		/// without such a controller the scene just comes online.
		/// </summary>
		private void setSceneOnline(BLXpScene objScene, int nStart, int nEnd, string strActionName)
		{
			BLXpAnimController objOnController = objScene.GetBLXpAnimController("^On");
			
			if (!objScene.IsOnline)
			{
				if (objOnController != null)
				{
					objOnController.Position = 0;
				}
				
				objScene.SetOnline();
			}
			
			if (objOnController != null)
			{
				objOnController.PlayForced(true, nStart, nEnd, true);
			}
		}
		
		/// <summary>
		/// The name-based overloads treat a scene that cannot be fetched as already offline and
		/// return true.
		/// </summary>
		private bool setSceneOffline(string strSceneName, string strActionName)
		{
			BLXpScene objScene = m_xpEngine.GetScene(strSceneName, strActionName);
			if (objScene == null)
			{
				return(true);
			}
			return(setSceneOffline(objScene, Globals.AnimateOff, strActionName));
		}
		
		private bool setSceneOffline(string strSceneName, bool bAnimateOff, string strActionName)
		{
			BLXpScene objScene = m_xpEngine.GetScene(strSceneName, strActionName);
			if (objScene == null)
			{
				return(true);
			}
			return(setSceneOffline(objScene, bAnimateOff, strActionName));
		}
		
		private bool setSceneOffline(BLXpScene objScene, bool bAnimateOff, string strActionName)
		{
			if (objScene == null || !objScene.IsOnline)
			{
				return(true);
			}
			
			try
			{
				bool bForward = true;
				BLXpAnimController objController = null;
				
				// An OFF clip is played forward, an ON clip is played in reverse
				string[] alsClipNames = new string[] { "^OFF", "@OFF", "^ON", "@ON" };
				xpSceneDirectorClip xpClip = null;
				for (int i=0; i<alsClipNames.Length; i++)
				{
					xpClip = objScene.GetTrackAnimClip(alsClipNames[i]);
					if (xpClip != null)
					{
						if (xpClip.Name.EndsWith("ON", StringComparison.CurrentCultureIgnoreCase))
						{
							bForward = false;
						}
						break;
					}
				}
				
				if (xpClip == null)
				{
					objController = objScene.GetBLXpAnimController("^OFF");
					if (objController == null)
					{
						objController = objScene.GetBLXpAnimController("^ON");
						if (objController != null)
						{
							bForward = false;
						}
					}
				}
				
				// With bAnimateOff the chosen clip or controller is played before SetOffline; a
				// scene with neither is cut off directly.
				if (bAnimateOff)
				{
					if (xpClip != null)
					{
						int nStart = xpClip.Position;
						int nEnd = xpClip.Position;
						if (bForward)
						{
							nEnd += xpClip.Duration;
						}
						else
						{
							nStart += xpClip.Duration;
						}
						
						objScene.Play(nStart, nEnd, true);
					}
					else if (objController != null)
					{
						objController.Play(bForward, true);
					}
					
					objScene.SetOffline();
				}
				else
				{
					// Without animation the short fade is used and the thread then sleeps for its
					// duration, counted as frames, so the method returns only after the fade has
					// run.
					objScene.SetOffline(m_xpTransFadeMain);
					sleepDuration(m_xpTransFadeMain.Duration);
				}
				
				return(true);
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed. Reason: " + e.Message);
			}
			
			return(false);
		}
		
		/// <summary>
		/// Asks only the first process named "Xpression" to close its main window and then waits 6
		/// s; errors are shown in a message box.
		/// </summary>
		private void closeXpression()
		{
			Process[] alsProcesses = Process.GetProcessesByName("Xpression");
			if (alsProcesses.Length > 0)
			{
				try
				{
					alsProcesses[0].CloseMainWindow();
					Thread.Sleep(6000);
				}
				catch(System.Exception e)
				{
					MessageBox.Show("Unable to close Xpression Studio.\nReason: " + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Starts Globals.XpStudioFile only when no "Xpression" process runs, waits 6 s, then polls
		/// once a second up to 30 times and adds 3 s once the process appears. When it never
		/// appears the caller is blocked about 36 s before the failure message.
		/// </summary>
		private void launchXpression()
		{
			Process[] alsProcesses = Process.GetProcessesByName("Xpression");
			if (alsProcesses.Length == 0)
			{
				if (Globals.XpStudioFile.Length < 1)
				{
					MessageBox.Show("Unable to launch Xpression Studio.\nReason: Application path not specified.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				if (!File.Exists(Globals.XpStudioFile))
				{
					MessageBox.Show("Unable to launch Xpression Studio.\nReason: Application file is missing.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				try
				{
					Process objProcess = new Process();
					objProcess.StartInfo.FileName = Globals.XpStudioFile;
					objProcess.StartInfo.CreateNoWindow = false;
					objProcess.Start();
					
					Thread.Sleep(6000);
					
					// Wait until the application shows up
					bool bStarted = false;
					for (int i=0; i<30; i++)
					{
						alsProcesses = Process.GetProcessesByName("Xpression");
						if (alsProcesses.Length > 0)
						{
							bStarted = true;
							Thread.Sleep(3000);
							break;
						}
						
						Thread.Sleep(1000);
					}
					
					if (!bStarted)
					{
						MessageBox.Show("Unable to launch Xpression Studio for some unknown reason.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch(System.Exception e)
				{
					MessageBox.Show("Unable to launch Xpression Studio.\nReason: " + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Drops a scene from the cache only; the scene itself is not changed, and any exception is
		/// swallowed so the result is just false.
		/// </summary>
		private bool deleteScene(string strSceneName)
		{
			bool bDeleted = false;
			try
			{
				bDeleted = m_dctScenes.Remove(strSceneName);
			}
			catch
			{
			}
			return(bDeleted);
		}
		
		/// <summary>
		/// Cache-first lookup for the stats scenes: a hit returns the cached xpScene, a miss
		/// fetches it by name from the engine and caches it. A missing scene or an exception is
		/// logged with the action name and returns null without caching, so the next call tries
		/// again.
		/// </summary>
		private xpScene getScene(string strSceneName, string strActionName)
		{
			SceneObj objSceneObj = null;
			
			if (!m_dctScenes.TryGetValue(strSceneName, out objSceneObj))
			{
				xpScene objXpScene = null;
				string strError = string.Empty;
				
				try
				{
					m_xpEngine.Engine.GetSceneByName(strSceneName, out objXpScene, true);
					if (objXpScene == null)
					{
						strError = "Scene not found";
					}
				}
				catch(System.Exception e)
				{
					strError = e.Message;
				}
				
				if (strError.Length > 0)
				{
					objSceneObj = null;
					ErrorLog.Log(ErrorLogType.Error, strActionName + " failed to get Scene '" + strSceneName + "'. Reason: " + strError);
				}
				else
				{
					objSceneObj = new SceneObj(objXpScene);
					m_dctScenes.Add(strSceneName, objSceneObj);
				}
			}
			
			if (objSceneObj != null)
			{
				return(objSceneObj.Scene);
			}
			
			return(null);
		}
		
		/// <summary>
		/// A missing object is logged and gives null, which the visibility helpers then ignore.
		/// </summary>
		private xpBaseObject getSceneObject(xpScene objScene, string strObjName)
		{
			xpBaseObject objBase = null;
			if (!objScene.GetObjectByName(strObjName, out objBase))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get scene object '" + strObjName + "'");
				return(null);
			}
			return(objBase);
		}
		
		private xpAnimController getSceneAnimController(xpScene objScene, string strAnimName)
		{
			xpAnimController objAnim = null;
			if (!objScene.GetAnimControllerByName(strAnimName, out objAnim))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get animController '" + strAnimName + "'");
				return(null);
			}
			return(objAnim);
		}
		
		private void setSceneObjectVisible(xpScene objScene, string strObjName, bool bVisible)
		{
			xpBaseObject objBase = getSceneObject(objScene, strObjName);
			if (objBase != null)
			{
				objBase.Visible = bVisible;
			}
		}
		
		private void setObjectVisible(xpBaseObject objBase, bool bVisible)
		{
			if (objBase != null)
			{
				objBase.Visible = bVisible;
			}
		}
		
		/// <summary>
		/// Case-insensitive match on the two score bar scene names, used to choose between the
		/// scorebug and stats animate-off flags.
		/// </summary>
		private bool isScoreBugScene(string strSceneName)
		{
			if (String.Compare(strSceneName, "Score Bar", true) == 0)
			{
				return(true);
			}
			
			if (String.Compare(strSceneName, "Score Summary", true) == 0)
			{
				return(true);
			}
			
			return(false);
		}
		
		/// <summary>
		/// Plays the given frame range and then goes offline, or fades with the long fade when
		/// animation is off. The flag is AnimateOffScorebug for the two score bar scenes and
		/// AnimateOffStats otherwise, so AnimateOffStats true with "Credits" animates. A negative
		/// frame means the current director position. The scene is removed from the cache whether
		/// it was on air or not, so the next On fetches it again; a missing scene returns false.
		/// </summary>
		private bool setSceneOffline(string strSceneName, string strActionName, int nStart, int nEnd)
		{
			xpScene objScene = getScene(strSceneName, strActionName);
			if (objScene == null)
			{
				return(false);
			}
			
			try
			{
				if (objScene.IsOnline)
				{
					bool bAnimate = false;
					if (Globals.AnimateOffStats || Globals.AnimateOffScorebug)
					{
						bAnimate = isScoreBugScene(strSceneName) ? Globals.AnimateOffScorebug : Globals.AnimateOffStats;
					}
					
					if (bAnimate)
					{
						// A negative frame means the current position
						if (nStart < 0)
						{
							nStart = (int) objScene.SceneDirector.Position;
						}
						if (nEnd < 0)
						{
							nEnd = (int) objScene.SceneDirector.Position;
						}
						
						objScene.SceneDirector.PlayRange(nStart, nEnd, true);
						objScene.SetOffline(null);
					}
					else
					{
						objScene.SetOffline(m_xpTransFade);
					}
				}
				
				deleteScene(strSceneName);
				return(true);
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed. Reason: " + e.Message);
			}
			
			return(false);
		}
		
		/// <summary>
		/// Brings a cached scene online at nStart and plays nStart to nEnd with the wait argument
		/// set.
		/// </summary>
		private bool setSceneOnline(string strSceneName, string strActionName, int nStart, int nEnd)
		{
			xpScene objScene = getScene(strSceneName, strActionName);
			if (objScene == null)
			{
				return(false);
			}
			
			try
			{
				if (!objScene.IsOnline)
				{
					objScene.SetOnline(nStart, 0, 0, null);
				}
				
				objScene.SceneDirector.PlayRange(nStart, nEnd, true);
				return(true);
			}
			catch(System.Exception e)
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + " failed. Reason: " + e.Message);
			}
			
			return(false);
		}
		
		/// <summary>
		/// A missing object gives an empty string, and an object of another type makes the cast to
		/// xpTextObject throw.
		/// </summary>
		private string getSceneTextValue(xpScene objScene, string strTextName)
		{
			xpBaseObject objBase = null;
			objScene.GetObjectByName(strTextName, out objBase);
			if (objBase != null)
			{
				xpTextObject objText = (xpTextObject) objBase;
				return(objText.Text);
			}
			return(string.Empty);
		}
		
		private bool setSceneTextValue(xpScene objScene, string strTextName, string strValue)
		{
			xpBaseObject objBase = null;
			objScene.GetObjectByName(strTextName, out objBase);
			if (objBase != null)
			{
				xpTextObject objText = (xpTextObject) objBase;
				objText.Text = strValue;
				return(true);
			}
			return(false);
		}
		
		/// <summary>
		/// Fades the text out, swaps it and fades it back in, but only when it differs; an
		/// unchanged value returns true without any fade.
		/// </summary>
		private bool setSceneTextValueWithFade(xpScene objScene, string strTextName, string strValue)
		{
			xpBaseObject objBase = null;
			objScene.GetObjectByName(strTextName, out objBase);
			if (objBase != null)
			{
				xpTextObject objText = (xpTextObject) objBase;
				if (objText.Text != strValue)
				{
					objText.FadeTo(0.0, 1, 0, true);
					objText.Text = strValue;
					objText.FadeTo(100.0, 1, 0, false);
				}
				return(true);
			}
			return(false);
		}
		
		/// <summary>
		/// On-air scenes skip unchanged values and fade otherwise; off-air scenes get the value set
		/// directly without fading.
		/// </summary>
		private bool setSceneTextValueWithFadeIfOnline(xpScene objScene, string strTextName, string strValue)
		{
			if (objScene.IsOnline)
			{
				if (strValue == getSceneTextValue(objScene, strTextName))
				{
					return(true);
				}
				return(setSceneTextValueWithFade(objScene, strTextName, strValue));
			}
			
			return(setSceneTextValue(objScene, strTextName, strValue));
		}
		
		private bool setSceneTextValue(xpBaseObject objBaseText, string strValue)
		{
			if (objBaseText != null)
			{
				xpTextObject objText = (xpTextObject) objBaseText;
				objText.Text = strValue;
				return(true);
			}
			return(false);
		}
		
		private bool setSceneTextValue(xpScene objScene, string strTextName, string strValue, out xpBaseObject objBase)
		{
			objScene.GetObjectByName(strTextName, out objBase);
			if (objBase != null)
			{
				xpTextObject objText = (xpTextObject) objBase;
				objText.Text = strValue;
				return(true);
			}
			return(false);
		}
		
		/// <summary>
		/// Assigns the material to slot 0 of the named object; a null matValue is passed through as
		/// given.
		/// </summary>
		private bool setSceneMatValue(xpScene objScene, string strMatName, xpMaterial matValue)
		{
			xpBaseObject objBase = null;
			objScene.GetObjectByName(strMatName, out objBase);
			if (objBase != null)
			{
				objBase.SetMaterial(0, matValue);
				return(true);
			}
			return(false);
		}
		
		/// <summary>
		/// Points the engine material strMatName at the team's "Team Logo.*" file through its
		/// Texture2D shader, then assigns it to the image object. When the material or the logo
		/// file is missing, xpMat ends up null, the null is still passed to setSceneMatValue, and
		/// the false result tells the caller to hide the image. Shader errors are logged but still
		/// return true.
		/// </summary>
		private bool setSceneTeamLogo(xpScene objScene, string strMatName, string strImgName, string strTeamCode, string strActionName)
		{
			if (strMatName.Length < 1)
			{
				return(false);
			}
			
			xpMaterial xpMat = null;
			if (!m_xpEngine.Engine.GetMaterialByName(strMatName, out xpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to get '" + strMatName + "'");
			}
			
			string strLogoPath = string.Empty;
			if (xpMat != null)
			{
				strLogoPath = findTeamLogoPath(strTeamCode);
				if (strLogoPath.Length < 1)
				{
					xpMat = null;
				}
			}
			
			if (xpMat != null)
			{
				try
				{
					xpBaseShader xpShader = null;
					if (xpMat.GetShaderByName("Texture2D", out xpShader))
					{
						xpShader.SetFileName(strLogoPath);
					}
				}
				catch(System.Exception e)
				{
					ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the Team Logo. Reason: " + e.Message);
				}
			}
			
			setSceneMatValue(objScene, strImgName, xpMat);
			return(xpMat != null);
		}
		
		/// <summary>
		/// Looks for the sponsor file first and falls back to the league logo; returns true only
		/// when a file was found and the material has a Texture2D shader.
		/// </summary>
		private bool setMatSponsorLogo(string strMatName, string strSponsorFile, string strActionName)
		{
			xpMaterial xpMat = null;
			if (!m_xpEngine.Engine.GetMaterialByName(strMatName, out xpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Sponsor Material '" + strMatName + "'");
			}
			
			if (xpMat != null)
			{
				string strLogoPath = string.Empty;
				if (strSponsorFile.Length > 0)
				{
					strLogoPath = findSponsorLogoPath(strSponsorFile);
				}
				
				// Fall back to the league logo
				if (strLogoPath.Length < 1)
				{
					strLogoPath = findLeagueLogoPath(m_strLeagueLogoFile);
				}
				
				if (strLogoPath.Length > 0)
				{
					xpBaseShader xpShader = null;
					if (xpMat.GetShaderByName("Texture2D", out xpShader))
					{
						xpShader.SetFileName(strLogoPath);
						return(true);
					}
				}
			}
			
			return(false);
		}
		
		/// <summary>
		/// Same as setMatSponsorLogo for headshots, without a fallback: an empty name or a file
		/// that is not found returns false.
		/// </summary>
		private bool setMatHeadshot(string strMatName, string strHeadshotFile, string strHSFolder, string strActionName)
		{
			xpMaterial xpMat = null;
			if (!m_xpEngine.Engine.GetMaterialByName(strMatName, out xpMat))
			{
				ErrorLog.Log(ErrorLogType.Error, "Unable to get " + strActionName + " Headshot Material '" + strMatName + "'");
			}
			
			if (xpMat != null)
			{
				string strHeadshotPath = string.Empty;
				if (strHeadshotFile.Length > 0)
				{
					strHeadshotPath = findHeadshotPath(strHeadshotFile, strHSFolder);
				}
				
				if (strHeadshotPath.Length > 0)
				{
					xpBaseShader xpShader = null;
					if (xpMat.GetShaderByName("Texture2D", out xpShader))
					{
						xpShader.SetFileName(strHeadshotPath);
						return(true);
					}
				}
			}
			
			return(false);
		}
		
		/// <summary>
		/// Uses the image object's own slot 0 material rather than a named engine material,
		/// retextures it with the league logo file and shows the object. A missing object, material
		/// or file hides the object and returns false; shader errors are logged but the result is
		/// still true.
		/// </summary>
		private bool setSceneLeagueLogo(xpScene objScene, string strImgName, string strLogoFile, string strActionName)
		{
			xpMaterial xpMat = null;
			xpBaseObject objBase = getSceneObject(objScene, strImgName);
			if (objBase != null)
			{
				objBase.GetMaterial(0, out xpMat);
			}
			
			string strLogoPath = string.Empty;
			if (xpMat != null)
			{
				strLogoPath = findLeagueLogoPath(strLogoFile);
				if (strLogoPath.Length < 1)
				{
					xpMat = null;
				}
			}
			
			if (xpMat != null)
			{
				try
				{
					xpBaseShader xpShader = null;
					if (xpMat.GetShaderByName("Texture2D", out xpShader))
					{
						xpShader.SetFileName(strLogoPath);
					}
					
					setSceneObjectVisible(objScene, strImgName, true);
					setSceneMatValue(objScene, strImgName, xpMat);
				}
				catch(System.Exception e)
				{
					ErrorLog.Log(ErrorLogType.Error, strActionName + ": Unable to change the League Logo. Reason: " + e.Message);
				}
			}
			else
			{
				setSceneObjectVisible(objScene, strImgName, false);
			}
			
			return(xpMat != null);
		}
		
		#endregion Private Methods


		//----------------
		// Private Members
		//----------------
		# region Private Members
		
		private bool m_bBugOn;
		/// <summary>
		/// State flags for the score bar overlays and scenes: BugOn reads them to decide which
		/// overlays play in, and BugOff, BigScoreOn and ClearAll clear them.
		/// </summary>
		private bool m_bBugMsgOn;
		private bool m_bBugSponsorOn;
		private bool m_bBigScoreOn;
		private bool m_bNamesOn;
		/// <summary>
		/// While set, the title and sponsor setters skip their live updates; Open clears it.
		/// </summary>
		private bool m_bClosing;
		
		private int m_vscore;
		/// <summary>
		/// Set by the score setters when a score changes and cleared by BugOn once the update clip
		/// has shown it.
		/// </summary>
		private bool m_vscoreDirty;
		private bool m_hscoreDirty;
		private int m_hscore;
		/// <summary>
		/// True once inning exceeds m_regInnings; set only by the inning setter.
		/// </summary>
		private bool m_ot;
		private int m_outs;
		private int m_balls;
		private int m_strikes;
		private int m_pitchSpeed;
		private bool m_runnerOn1st;
		private bool m_runnerOn2nd;
		private bool m_runnerOn3rd;
		private bool m_homerun;
		private bool m_hide00Count;
		private int m_vhits;
		private int m_hhits;
		private int m_verrors;
		private int m_herrors;
		
		private bool m_bScoreBugOn;
		private bool m_bBigScoreBugOn;
		private bool m_bBattingOrderOn;
		private bool m_bFieldingOn;
		private bool m_bPitcherOn;
		private bool m_bBatterOn;
		private bool m_bCreditsOn;
		private bool m_bPlayOffs;
		
        /// <summary>
        /// The default true keeps the score bar and the score summary mutually exclusive whatever
        /// the framebuffer settings are.
        /// </summary>
        private bool m_bLinkBugOnAndBigScore = true;
		
		private string m_league = string.Empty;
		/// <summary>
		/// Folder of the current league, ending in a separator; every logo, sponsor and headshot
		/// path is built from it.
		/// </summary>
		private string m_leaguePath = string.Empty;
		private string m_network = string.Empty;
		private string m_networkPath = string.Empty;
		/// <summary>
		/// Time of the last league change: scenes whose LastUpdated is older reapply themes when
		/// they next come on, and MinValue means no change yet.
		/// </summary>
		private DateTime m_leagueOrNetworkChanged = DateTime.MinValue;

		private string m_vteam = string.Empty;
		private string m_vteamFull = string.Empty;
		private string m_vteamCity = string.Empty;
		private string m_vteamLoc = string.Empty;
		private string m_vteamName = string.Empty;
		private string m_vteamNickname = string.Empty;
		private string m_hteam = string.Empty;
		private string m_hteamFull = string.Empty;
		private string m_hteamCity = string.Empty;
		private string m_hteamLoc = string.Empty;
		private string m_hteamName = string.Empty;
		private string m_hteamNickname = string.Empty;
		
		/// <summary>
		/// Regulation innings used by the inning setter to decide m_ot.
		/// </summary>
		private int m_regInnings = 9;
		private int m_inning = 1;
		
		private string m_pitchSpeedLabel = "MPH";

		private bool m_vAtBat = true;

		private string m_strPeriodDesc = String.Empty;
		
		private string m_strBugTitle = String.Empty;
		private string m_strBugSponsor = String.Empty;
		
		private string m_strBigScoreSponsor = String.Empty;
		
		private string m_strLocation = String.Empty;

		private string m_strLeagueLogoFile = String.Empty;
		
		/// <summary>
		/// Cache of getScene scenes keyed by name, emptied entry by entry by the stats offline
		/// helper and wholly by ClearAll; Open creates it, and its null value also marks project
		/// setup as not yet done.
		/// </summary>
		private Dictionary<string, SceneObj> m_dctScenes;
				
		/// <summary>
		/// Score bar scenes fetched on first use by BugOn and BigScoreOn and then kept; ClearAll
		/// does not reset them.
		/// </summary>
		private BLXpScene m_sceneBug;
		private BLXpScene m_sceneBigScore;
		
		/// <summary>
		/// Created by Open on the first connection and null until then, which ChromaKeyOn and
		/// ChromaKeyOff check.
		/// </summary>
		private BLXpEngine m_xpEngine = null;
		private bool m_bLaunchedGUI = false;
		
		/// <summary>
		/// True when Open added the project beside others, which makes IsProjectActive compare
		/// m_xpProject instead of Engine.ProjectFileName.
		/// </summary>
		private bool m_bAddProject;
		private xpProject m_xpProject;

		private xpMaterial m_xpMatHomeLogo;
		private xpMaterial m_xpMatVisitorLogo;
		
		private xpTransition m_xpTransFade;
		private xpTransition m_xpTransFadeMain;

		/// <summary>
		/// Makes Open check the XPression version only once.
		/// </summary>
		private bool m_bXPrVersionTested = false;
		
		#endregion Private Members
	}
}
