// STAND-IN: not the XPression engine. An in-memory engine that loads a project of scene and
// object names and prints, one line per change, what it would put on air. No art is rendered.
//
// A project file is an XML document of its own (see Baseball.xpf beside this file):
//
//   <Project>
//     <Material Name="GreenKey" Shaders="Texture2D" />            a project material (GetMaterialByName)
//     <Scene Name="Score Bar" Framebuffer="0" Layer="0">           a scene, with its default framebuffer and layer
//       <Text Name="^OUTS">0</Text>                                a text object with its text
//       <Image Name="^LOGO TEAM 1" Material="^Team Logo^" />       an image object with its own material
//                                                                  (Shaders: comma separated, "Texture2D" when left out)
//       <Group Name="^SHOW TITLE"> ...objects... </Group>          a group with its child objects
//       <AnimController Name="^MSG" Duration="15" />               an anim controller
//       <Track Name="@SCENE">                                      a scene director track with its clips
//         <Clip Name="^ON" Type="AnimController" Position="0" Duration="20" />
//       </Track>                                                   (Type: a SceneDirectorClipType without "ct_")
//     </Scene>
//   </Project>
//
// Names are found without regard to case. Playing is instant: Play and PlayRange set Position
// to their end frame; SetOnline, SetOffline and FadeTo take effect at once.
namespace XPression
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    internal class XmlProject
    {
        private readonly List<XElement> m_lstScenes = new List<XElement>();
        private readonly List<xpMaterial> m_lstMaterials = new List<xpMaterial>();
        private readonly Dictionary<string, xpSceneClass> m_dctScenes = new Dictionary<string, xpSceneClass>();

        public XmlProject(string strFileName)
        {
            XElement xelProject;
            using (FileStream stream = File.OpenRead(strFileName))
            {
                xelProject = XElement.Load(stream);
            }

            m_lstScenes.AddRange(xelProject.Elements("Scene"));
            foreach (XElement xelMaterial in xelProject.Elements("Material"))
            {
                string strName = (string)xelMaterial.Attribute("Name");
                m_lstMaterials.Add(new xpMaterial(strName, (string)xelMaterial.Attribute("Shaders") ?? "Texture2D", "material " + strName));
            }
        }

        public static void Show(string strLine)
        {
            Console.WriteLine("[XPression] " + strLine);
        }

        public static bool IsNamed(XElement xel, string strName)
        {
            return string.Compare((string)xel.Attribute("Name"), strName, true) == 0;
        }

        public List<XElement> Scenes
        {
            get { return m_lstScenes; }
        }

        public xpMaterial GetMaterial(string strName)
        {
            return m_lstMaterials.Find(m => string.Compare(m.Name, strName, true) == 0);
        }

        // A copy is a fresh scene; otherwise the project's own scene, made once.
        public xpSceneClass GetScene(string strName, bool bAsCopy)
        {
            XElement xelScene = m_lstScenes.Find(x => IsNamed(x, strName));
            if (xelScene == null)
                return null;
            if (bAsCopy)
                return new xpSceneClass(xelScene);

            string strKey = strName.ToLower();
            xpSceneClass scene;
            if (!m_dctScenes.TryGetValue(strKey, out scene))
            {
                scene = new xpSceneClass(xelScene);
                m_dctScenes.Add(strKey, scene);
            }
            return scene;
        }
    }

    public class xpEngineClass : xpEngine
    {
        private readonly List<xpProject> m_lstProjects = new List<xpProject>();
        private xpProject m_activeProject;

        public bool AddProject(string FileName, bool Activate)
        {
            xpProject project = new xpProject();
            try
            {
                project.Data = new XmlProject(FileName);
            }
            catch (Exception)
            {
                return false;
            }

            project.FileName = FileName;
            m_lstProjects.Add(project);
            if (Activate)
                m_activeProject = project;
            return true;
        }

        public bool LoadProject(string FileName)
        {
            m_lstProjects.Clear();
            m_activeProject = null;
            return AddProject(FileName, true);
        }

        public bool RemoveProject(xpProject Project)
        {
            if (m_activeProject == Project)
                m_activeProject = null;
            return m_lstProjects.Remove(Project);
        }

        public int ProjectCount
        {
            get { return m_lstProjects.Count; }
        }

        public bool GetProject(int Index, out xpProject Project)
        {
            Project = (Index >= 0 && Index < m_lstProjects.Count) ? m_lstProjects[Index] : null;
            return Project != null;
        }

        public xpProject ActiveProject
        {
            get { return m_activeProject; }
        }

        public bool SetActiveProject(xpProject Project)
        {
            if (!m_lstProjects.Contains(Project))
                return false;
            m_activeProject = Project;
            return true;
        }

        public string ProjectFileName
        {
            get { return (m_activeProject != null) ? m_activeProject.FileName : null; }
        }

        public int SceneCount
        {
            get { return (m_activeProject != null) ? m_activeProject.Data.Scenes.Count : 0; }
        }

        public string GetSceneName(int Index)
        {
            return (string)m_activeProject.Data.Scenes[Index].Attribute("Name");
        }

        public bool SceneExistsByName(string Name)
        {
            return m_activeProject != null && m_activeProject.Data.Scenes.Exists(x => XmlProject.IsNamed(x, Name));
        }

        public bool GetSceneByName(string Name, out xpScene Scene, bool AsCopy)
        {
            Scene = (m_activeProject != null) ? m_activeProject.Data.GetScene(Name, AsCopy) : null;
            return Scene != null;
        }

        public bool MaterialExistsByName(string Name)
        {
            xpMaterial material;
            return GetMaterialByName(Name, out material);
        }

        public bool GetMaterialByName(string Name, out xpMaterial Material)
        {
            Material = (m_activeProject != null) ? m_activeProject.Data.GetMaterial(Name) : null;
            return Material != null;
        }

        // The stand-in's projects hold no fonts and no audio files.
        public bool GetFontByName(string Name, out xpFont Font)
        {
            Font = null;
            return false;
        }

        public bool GetAudioFileByName(string Name, out xpAudioFile AudioFile)
        {
            AudioFile = null;
            return false;
        }

        public bool GetTransitionFactory(int Index, out xpTransitionFactory TransitionFactory)
        {
            TransitionFactory = new xpTransitionFactory();
            return true;
        }

        public bool GetVersionInformation(out int Major, out int Minor, out int Build, out string Description)
        {
            Major = 7;
            Minor = 0;
            Build = 3798;
            Description = "XPression stand-in";
            return true;
        }

        // There is no user interface and no render thread to show or to lock.
        public void ShowGUI(bool Visible)
        {
        }

        public void Lock()
        {
        }

        public void UnLock()
        {
        }
    }
}
