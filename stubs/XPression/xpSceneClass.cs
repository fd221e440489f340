// STAND-IN: not the XPression engine. The scenes, objects, anim controllers and scene director
// of the in-memory engine in xpEngineClass.cs, made from a scene of its XML project.
namespace XPression
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    public class xpSceneClass : xpScene
    {
        private readonly List<xpBaseObjectClass> m_lstObjects = new List<xpBaseObjectClass>();
        private readonly List<xpAnimControllerClass> m_lstAnimControllers = new List<xpAnimControllerClass>();
        private readonly xpSceneDirectorClass m_director = new xpSceneDirectorClass();

        internal xpSceneClass(XElement xelScene)
        {
            Name = (string)xelScene.Attribute("Name");
            DefaultFramebufferID = (int?)xelScene.Attribute("Framebuffer") ?? 0;
            DefaultFramebufferLayer = (int?)xelScene.Attribute("Layer") ?? 0;
            Alpha = 100.0;
            addObjects(xelScene, new List<xpBaseObjectClass>());

            foreach (XElement xelAnim in xelScene.Elements("AnimController"))
                m_lstAnimControllers.Add(new xpAnimControllerClass((string)xelAnim.Attribute("Name"), (int)xelAnim.Attribute("Duration")));

            foreach (XElement xelTrack in xelScene.Elements("Track"))
            {
                xpSceneDirectorTrack track = new xpSceneDirectorTrack();
                track.Name = (string)xelTrack.Attribute("Name");
                track.Enabled = true;
                foreach (XElement xelClip in xelTrack.Elements("Clip"))
                {
                    xpSceneDirectorClip clip = new xpSceneDirectorClip();
                    clip.Name = (string)xelClip.Attribute("Name");
                    clip.ClipType = (SceneDirectorClipType)Enum.Parse(typeof(SceneDirectorClipType), "ct_" + (string)xelClip.Attribute("Type"), true);
                    clip.Position = (int)xelClip.Attribute("Position");
                    clip.Duration = (int)xelClip.Attribute("Duration");
                    track.Clips.Add(clip);
                }
                m_director.Tracks.Add(track);
            }
        }

        // Every object of the scene, groups' children included, goes into one list; siblings share one.
        private void addObjects(XElement xelParent, List<xpBaseObjectClass> lstSiblings)
        {
            foreach (XElement xel in xelParent.Elements())
            {
                string strName = (string)xel.Attribute("Name");
                xpBaseObjectClass obj;
                if (xel.Name.LocalName == "Text")
                    obj = new xpTextObjectClass(this, strName, xel.Value);
                else if (xel.Name.LocalName == "Image" || xel.Name.LocalName == "Group")
                    obj = new xpBaseObjectClass(this, strName);
                else
                    continue;

                if (xel.Name.LocalName == "Image")
                    obj.Material = new xpMaterial((string)xel.Attribute("Material") ?? strName, (string)xel.Attribute("Shaders") ?? "Texture2D", obj.Label);
                obj.Siblings = lstSiblings;
                lstSiblings.Add(obj);
                m_lstObjects.Add(obj);
                addObjects(xel, obj.Children);
            }
        }

        public string Name { get; set; }

        public int DefaultFramebufferID { get; set; }

        public int DefaultFramebufferLayer { get; set; }

        public double Alpha { get; set; }

        public bool IsOnline { get; private set; }

        public xpSceneDirector SceneDirector
        {
            get { return m_director; }
        }

        /// <summary>
        /// FrameBufferIndex and LayerIndex are only printed, and Transition is unused, whereas
        /// XPression puts the scene on air on that framebuffer and layer through the given
        /// transition.
        /// </summary>
        public bool SetOnline(int FrameBufferIndex, int LayerIndex, int DirectorPosition, xpTransition Transition)
        {
            if (DirectorPosition >= 0)
                m_director.Position = DirectorPosition;
            if (!IsOnline)
                XmlProject.Show("\"" + Name + "\" online on framebuffer " + FrameBufferIndex + ", layer " + LayerIndex);
            IsOnline = true;
            return true;
        }

        public bool SetOffline(xpTransition Transition)
        {
            if (IsOnline)
                XmlProject.Show("\"" + Name + "\" offline");
            IsOnline = false;
            return true;
        }

        public bool FadeTo(double ToAlpha, int Duration, int Offset, bool WaitFor)
        {
            Alpha = ToAlpha;
            return true;
        }

        public int ObjectCount
        {
            get { return m_lstObjects.Count; }
        }

        public bool GetObject(int Index, out xpBaseObject BaseObject)
        {
            BaseObject = (Index >= 0 && Index < m_lstObjects.Count) ? m_lstObjects[Index] : null;
            return BaseObject != null;
        }

        public bool ObjectExistsByName(string Name)
        {
            xpBaseObject obj;
            return GetObjectByName(Name, out obj);
        }

        public bool GetObjectByName(string Name, out xpBaseObject BaseObject)
        {
            BaseObject = m_lstObjects.Find(o => string.Compare(o.Name, Name, true) == 0);
            return BaseObject != null;
        }

        public bool AnimControllerExistsByName(string Name)
        {
            xpAnimController controller;
            return GetAnimControllerByName(Name, out controller);
        }

        public bool GetAnimControllerByName(string Name, out xpAnimController Controller)
        {
            Controller = m_lstAnimControllers.Find(a => string.Compare(a.Name, Name, true) == 0);
            return Controller != null;
        }
    }

    public class xpSceneDirectorClass : xpSceneDirector
    {
        internal readonly List<xpSceneDirectorTrack> Tracks = new List<xpSceneDirectorTrack>();

        public double Position { get; set; }

        // Plays to the end of the last clip.
        public bool Play(bool WaitFor, int TimeOut)
        {
            int nEnd = 0;
            foreach (xpSceneDirectorTrack track in Tracks)
                foreach (xpSceneDirectorClip clip in track.Clips)
                    nEnd = Math.Max(nEnd, clip.Position + clip.Duration);
            Position = nEnd;
            return true;
        }

        public bool PlayRange(double RangeStart, double RangeEnd, bool WaitFor)
        {
            Position = RangeEnd;
            return true;
        }

        public void Stop()
        {
        }

        public int TrackCount
        {
            get { return Tracks.Count; }
        }

        public bool GetTrack(int Index, out xpSceneDirectorTrack Track)
        {
            Track = (Index >= 0 && Index < Tracks.Count) ? Tracks[Index] : null;
            return Track != null;
        }
    }

    public class xpAnimControllerClass : xpAnimController
    {
        internal xpAnimControllerClass(string strName, int nDuration)
        {
            Name = strName;
            Duration = nDuration;
        }

        public string Name { get; set; }

        public int Duration { get; set; }

        public double Position { get; set; }

        public bool PlayRange(double RangeStart, double RangeEnd, bool WaitFor)
        {
            Position = RangeEnd;
            return true;
        }

        public void Stop()
        {
        }
    }

    public class xpBaseObjectClass : xpBaseObject
    {
        private readonly xpSceneClass m_scene;
        private bool m_bVisible = true;

        internal xpMaterial Material;
        internal List<xpBaseObjectClass> Siblings;
        internal readonly List<xpBaseObjectClass> Children = new List<xpBaseObjectClass>();

        internal xpBaseObjectClass(xpSceneClass scene, string strName)
        {
            m_scene = scene;
            Name = strName;
        }

        internal string Label
        {
            get { return "\"" + m_scene.Name + "\" " + Name; }
        }

        public string Name { get; set; }

        public bool Visible
        {
            get { return m_bVisible; }
            set
            {
                if (m_bVisible != value)
                    XmlProject.Show(Label + (value ? " visible" : " hidden"));
                m_bVisible = value;
            }
        }

        /// <summary>
        /// FaceIndex is ignored here and one material serves the whole object, whereas XPression
        /// objects can carry a separate material for each face; SetMaterial below likewise replaces
        /// that single material.
        /// </summary>
        public bool GetMaterial(int FaceIndex, out xpMaterial Material)
        {
            Material = this.Material;
            return Material != null;
        }

        public bool SetMaterial(int FaceIndex, xpMaterial Material)
        {
            if (Material == null)
                return false;
            if (this.Material != Material)
                XmlProject.Show(Label + " material " + Material.Name);
            this.Material = Material;
            return true;
        }

        public bool GetFirstChild(out xpBaseObject BaseObject)
        {
            BaseObject = (Children.Count > 0) ? Children[0] : null;
            return BaseObject != null;
        }

        public bool GetNextSibling(out xpBaseObject BaseObject)
        {
            int nNext = Siblings.IndexOf(this) + 1;
            BaseObject = (nNext < Siblings.Count) ? Siblings[nNext] : null;
            return BaseObject != null;
        }
    }

    public class xpTextObjectClass : xpBaseObjectClass, xpTextObject
    {
        private string m_strText;

        internal xpTextObjectClass(xpSceneClass scene, string strName, string strText)
            : base(scene, strName)
        {
            m_strText = strText;
        }

        public string Text
        {
            get { return m_strText; }
            set
            {
                if (m_strText != value)
                    XmlProject.Show(Label + " text \"" + (value ?? string.Empty).Replace("\n", "\\n").Replace("\t", "\\t") + "\"");
                m_strText = value;
            }
        }

        public xpFont CurrentFont { get; set; }

        // Objects have no alpha of their own in the stand-in.
        public bool FadeTo(double ToAlpha, int Duration, int Offset, bool WaitFor)
        {
            return true;
        }
    }
}
