// STAND-IN: not the XPression engine. XPression is a broadcast graphics renderer and host
// program that is not rebuilt here; these are the types of its API that BaseballServer calls,
// with only the members that it calls, backed by the in-memory stand-in in xpEngineClass.cs
// and xpSceneClass.cs. Where the project already declares an IxpX interface, xpX extends it.
namespace XPression
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    [ComImport()]
    [Guid("5B3E8C1A-6F2D-4C47-9A0E-3D1B7C9E2F64")]
    [CoClass(typeof(xpEngineClass))]
    public interface xpEngine : IxpEngine
    {
    }

    public interface xpScene : IxpScene
    {
    }

    public interface xpSceneDirector : IxpSceneDirector
    {
    }

    public interface xpBaseObject : IxpBaseObject
    {
    }

    public interface IxpTexturedObject
    {
    }

    public interface xpTextObject : IxpTextObject
    {
    }

    public interface xpAnimController : IxpAnimController
    {
    }

    public class xpFont
    {
    }

    public class xpProject
    {
        internal XmlProject Data;

        public string FileName { get; internal set; }
    }

    public class xpTransition
    {
        public int Duration { get; set; }
    }

    public class xpTransitionFactory
    {
        /// <summary>
        /// Index is ignored here and every call yields a new transition with Duration 0, whereas
        /// XPression's factory returns the transition defined at that index.
        /// </summary>
        public bool GetTransition(int Index, out xpTransition Transition)
        {
            Transition = new xpTransition();
            return true;
        }
    }

    public class xpAudioFile
    {
        // The stand-in's projects hold no audio files, so GetAudioFileByName never hands one out.
        public bool Play()
        {
            return false;
        }
    }

    public class xpBaseShader
    {
        private readonly xpMaterial m_material;

        internal xpBaseShader(string strName, xpMaterial material)
        {
            Name = strName;
            FileName = string.Empty;
            m_material = material;
        }

        public string Name { get; private set; }

        public string FileName { get; private set; }

        public bool SetFileName(string FileName)
        {
            this.FileName = FileName;
            if (!File.Exists(FileName))
                return false;

            XmlProject.Show(m_material.Owner + " texture " + FileName);
            return true;
        }
    }

    public class xpMaterial
    {
        private readonly List<xpBaseShader> m_lstShaders = new List<xpBaseShader>();

        internal xpMaterial(string strName, string strShaders, string strOwner)
        {
            Name = strName;
            Owner = strOwner;
            foreach (string strShader in strShaders.Split(','))
                m_lstShaders.Add(new xpBaseShader(strShader.Trim(), this));
        }

        public string Name { get; private set; }

        internal string Owner { get; private set; }

        public bool ShaderExistsByName(string Name)
        {
            xpBaseShader shader;
            return GetShaderByName(Name, out shader);
        }

        public bool GetShaderByName(string Name, out xpBaseShader Shader)
        {
            Shader = m_lstShaders.Find(s => string.Compare(s.Name, Name, true) == 0);
            return Shader != null;
        }
    }

    public class xpSceneDirectorClip
    {
        public string Name { get; internal set; }

        public SceneDirectorClipType ClipType { get; internal set; }

        public int Position { get; internal set; }

        public int Duration { get; internal set; }
    }

    public class xpSceneDirectorTrack
    {
        internal readonly List<xpSceneDirectorClip> Clips = new List<xpSceneDirectorClip>();

        public string Name { get; internal set; }

        public bool Enabled { get; set; }

        public int ClipCount
        {
            get { return Clips.Count; }
        }

        public bool GetFirstClip(out xpSceneDirectorClip Clip)
        {
            Clip = (Clips.Count > 0) ? Clips[0] : null;
            return Clip != null;
        }

        public bool GetNextClip(xpSceneDirectorClip Clip, out xpSceneDirectorClip NextClip)
        {
            int nNext = Clips.IndexOf(Clip) + 1;
            NextClip = (nNext > 0 && nNext < Clips.Count) ? Clips[nNext] : null;
            return NextClip != null;
        }
    }
}
