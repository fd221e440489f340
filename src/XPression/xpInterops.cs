/*
 * Declares COM interfaces for the XPression animation controller, base object, engine and scene.
 * Each member is bound to the COM object by its DispId, and strings are marshaled as BSTR. Most
 * lookups return a bool for success and hand back the found object through an out parameter, which
 * the wrapper code checks before using it. The Guid and ComImport attributes tie each interface to
 * the COM type, and TypeIdentifier marks it for type equivalence by that Guid.
 */
namespace XPression {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// The DispId values must match the COM type's dispatch ids exactly. Renumbering a member would
    /// call a different method or fail at run time.
    /// </summary>
    [Guid("79834AD4-0339-45EB-BABF-42F287451402")]
    [ComImport()]
    [TypeIdentifier()]
    public interface IxpAnimController {
        
        double Position {
            [DispId(201)]
            get;
            [DispId(201)]
            [param: In()]
            set;
        }
        
        [DispId(203)]
        void Stop();
        
        /// <summary>
        /// WaitFor defaults to false.
        /// </summary>
        [DispId(209)]
        bool PlayRange([In()] double RangeStart, [In()] double RangeEnd, [In()] bool WaitFor=false);
        
        string Name {
            [DispId(212)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(212)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        int Duration {
            [DispId(221)]
            get;
            [DispId(221)]
            [param: In()]
            set;
        }
    }

    [Guid("E6CC1676-BD49-45DE-AD52-6D772E3193A2")]
    [ComImport()]
    [TypeIdentifier()]
    public interface IxpBaseObject {
        
        string Name {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(201)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        bool Visible {
            [DispId(203)]
            get;
            [DispId(203)]
            [param: In()]
            set;
        }
        
        [DispId(210)]
        bool GetMaterial([In()] int FaceIndex, [MarshalAs(UnmanagedType.Interface)] out xpMaterial Material);
        
        [DispId(211)]
        bool SetMaterial([In()] int FaceIndex, [MarshalAs(UnmanagedType.Interface), In()] xpMaterial Material);
        
        /// <summary>
        /// GetFirstChild and GetNextSibling together let a caller walk an object tree; a false
        /// return ends the walk.
        /// </summary>
        [DispId(256)]
        bool GetNextSibling([MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
        
        [DispId(258)]
        bool GetFirstChild([MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
    }

    [Guid("7A5FDB52-1C40-42AE-9A84-26496715D749")]
    [ComImport()]
    [TypeIdentifier()]
    public interface IxpEngine {
        
        /// <summary>
        /// AsCopy defaults to true, so a caller that wants the engine's own scene must pass false,
        /// as the non-tagged GetScene does.
        /// </summary>
        [DispId(201)]
        bool GetSceneByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpScene Scene, [In()] bool AsCopy=true);
        
        int SceneCount {
            [DispId(202)]
            get;
        }
        
        [DispId(204)]
        bool LoadProject([In(), MarshalAs(UnmanagedType.BStr)] string FileName);
        
        [DispId(207)]
        void ShowGUI([In()] bool Visible);
        
        [DispId(208)]
        bool GetMaterialByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpMaterial Material);
        
        [DispId(209)]
        void Lock();
        
        /// <summary>
        /// The method is declared as UnLock, with a capital L, to pair with Lock.
        /// </summary>
        [DispId(210)]
        void UnLock();
                
        [DispId(211)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSceneName([In()] int Index);

        string ProjectFileName {
            [DispId(218)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(220)]
        bool GetFontByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpFont Font);
        
        [DispId(225)]
        bool SceneExistsByName([In(), MarshalAs(UnmanagedType.BStr)] string Name);
        
        [DispId(231)]
        bool GetAudioFileByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpAudioFile AudioFile);
        
        [DispId(232)]
        bool MaterialExistsByName([In(), MarshalAs(UnmanagedType.BStr)] string Name);
        
        [DispId(235)]
        bool GetTransitionFactory([In()] int Index, [MarshalAs(UnmanagedType.Interface)] out xpTransitionFactory TransitionFactory);
        
        /// <summary>
        /// ProjectCount and GetProject together give index-based access, which BLXpEngine scans
        /// from 0 to ProjectCount - 1.
        /// </summary>
        int ProjectCount {
            [DispId(261)]
            get;
        }
        
        [DispId(262)]
        bool GetProject([In()] int Index, [MarshalAs(UnmanagedType.Interface)] out xpProject Project);

        xpProject ActiveProject {
            [DispId(263)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(264)]
        bool SetActiveProject([In(), MarshalAs(UnmanagedType.Interface)] xpProject Project);
        
        /// <summary>
        /// BLXpEngine passes the Activate argument explicitly as true.
        /// </summary>
        [DispId(265)]
        bool AddProject([In(), MarshalAs(UnmanagedType.BStr)] string FileName, [In(), DefaultParameterValue(true)] bool Activate);
        
        [DispId(266)]
        bool RemoveProject([In(), MarshalAs(UnmanagedType.Interface)] xpProject Project);
        
        [DispId(269)]
        bool GetVersionInformation(out int Major, out int Minor, out int Build, [MarshalAs(UnmanagedType.BStr)] out string Description);
    }

    [Guid("CA823AF9-A276-4875-B3E1-655B5076D5DB")]
    [ComImport()]
    [TypeIdentifier()]
    public interface IxpScene {
        
        [DispId(201)]
        bool GetObjectByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
        
        /// <summary>
        /// LayerIndex defaults to 0, DirectorPosition to -1, and Transition may be omitted.
        /// </summary>
        [DispId(203)]
        bool SetOnline([In()] int FrameBufferIndex, [In(), Optional(), DefaultParameterValue(0)] int LayerIndex, [In(), Optional(), DefaultParameterValue(-1)] int DirectorPosition, [In(), Optional(), MarshalAs(UnmanagedType.Interface)] xpTransition Transition);

        string Name {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(204)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(205)]
        bool ObjectExistsByName([In(), MarshalAs(UnmanagedType.BStr)] string Name);

        xpSceneDirector SceneDirector {
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(210)]
        bool GetAnimControllerByName([In(), MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.Interface)] out xpAnimController Controller);
        
        /// <summary>
        /// The transition is optional, and ClearAllScenes may pass null for it.
        /// </summary>
        [DispId(226)]
        bool SetOffline([In(), Optional(), MarshalAs(UnmanagedType.Interface)] xpTransition Transition);
        
        bool IsOnline {
            [DispId(227)]
            get;
        }
        
        double Alpha {
            [DispId(229)]
            get;
            [DispId(229)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Offset defaults to 0 and WaitFor to false.
        /// </summary>
        [DispId(231)]
        bool FadeTo([In()] double ToAlpha, [In()] int Duration, [In()] int Offset=0, [In()] bool WaitFor=false);
        
        int ObjectCount {
            [DispId(238)]
            get;
        }
        
        [DispId(241)]
        bool GetObject([In()] int Index, [MarshalAs(UnmanagedType.Interface)] out xpBaseObject BaseObject);
        
        /// <summary>
        /// DefaultFramebufferID and DefaultFramebufferLayer are separate read-write properties,
        /// each with its own dispatch id.
        /// </summary>
        int DefaultFramebufferID {
            [DispId(244)]
            get;
            [DispId(244)]
            [param: In()]
            set;
        }
        
        int DefaultFramebufferLayer {
            [DispId(245)]
            get;
            [DispId(245)]
            [param: In()]
            set;
        }
        
        [DispId(251)]
        bool AnimControllerExistsByName([In(), MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
