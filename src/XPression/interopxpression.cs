/*
 * Declares COM interop types for a scene director, a text object and a clip-type enum, with their
 * identity taken from the GUIDs so that embedded copies are treated as the same COM types. Calls
 * go through the runtime's COM binding, so each member's DispId and signature must match the COM
 * type for a call to reach the right member.
 */
namespace XPression
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [TypeIdentifierAttribute()]
    [GuidAttribute("8440BD00-52D2-4F40-9D0E-12C8974679BF")]
    [ComImportAttribute()]
    public interface IxpSceneDirector
    {
        
        /// <summary>
        /// The defaults are compiled into each caller, so changing them here leaves callers that
        /// are already built unchanged.
        /// </summary>
        [DispIdAttribute(201)]
        bool Play([In()] bool WaitFor=false, [In()] int TimeOut=-1);
        
        [DispIdAttribute(202)]
        void Stop();
        
        double Position
        {
            // The getter and setter share DispId 204, the usual COM pairing of a property's get
            // and put under one id.
            [DispIdAttribute(204)]
            get;
            [DispIdAttribute(204)]
            [param: In()]
            set;
        }
        
        [DispIdAttribute(209)]
        bool PlayRange([In()] double RangeStart, [In()] double RangeEnd, [In()] bool WaitFor=false);
        
        int TrackCount
        {
            [DispIdAttribute(214)]
            get;
        }
        
        [DispIdAttribute(215)]
        bool GetTrack([In()] int Index, [MarshalAsAttribute(UnmanagedType.Interface)] out xpSceneDirectorTrack Track);
    }
    
    [TypeIdentifierAttribute()]
    [GuidAttribute("A64CFD48-EC26-4C6F-8D7C-78F2B9F211C0")]
    [ComImportAttribute()]
    public interface IxpTextObject : IxpTexturedObject, IxpBaseObject
    {
        
        [DispIdAttribute(245)]
        bool FadeTo([In()] double ToAlpha, [In()] int Duration, [In()] int Offset=0, [In()] bool WaitFor=false);
        
        string Text
        {
            [DispIdAttribute(401)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            // The setter marshals the managed string as a BSTR, matching how the getter returns
            // it.
            [DispIdAttribute(401)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        xpFont CurrentFont
        {
            [DispIdAttribute(415)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
            [DispIdAttribute(415)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.Interface)]
            set;
        }
    }
    
    [TypeIdentifierAttribute("46a641d5-79f0-44b1-a244-a2f7a92f26a1", "XPression.SceneDirectorClipType")]
    [GuidAttribute("3C2A213C-E3AD-4C9E-8A0F-78765727DA7B")]
    public enum SceneDirectorClipType
    {
        
        ct_AnimController = 1,
        
        ct_Material = 2,
        
        ct_Audio = 3,
        
        ct_Event = 4,
        
        ct_AudioMaterial = 5,
        
        /// <summary>
        /// Although it is listed last, ct_None has the value 0, so default(SceneDirectorClipType)
        /// and an unassigned field both read as ct_None.
        /// </summary>
        ct_None = 0,
    }
}
