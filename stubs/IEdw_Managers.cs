// Stand-in for the viewer engine's document managers (a CAD engine and renderer that can't be had
// here). Each reads and changes the document's XML model description; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IEdw
{
    public class IEdw_Config
    {
        internal IEdw_Config(XElement config, bool has3dViews)
        {
            Name = (string)config.Attribute("name");
            DisplayStates = config.Elements("displayState").Select(d => (string)d.Attribute("name")).ToList();
            ActiveDisplayState = (string)config.Attribute("activeDisplayState") ?? DisplayStates.FirstOrDefault();
            Explodes = config.Elements("explode").Select(d => (string)d.Attribute("name")).ToList();
            MBVs = config.Elements("mbv").Select(d => (string)d.Attribute("name")).ToList();
            Has3dViews = has3dViews;
        }

        public string Name { get; private set; }
        public bool Has3dViews { get; private set; }
        public List<string> DisplayStates { get; private set; }
        public string ActiveDisplayState { get; internal set; }
        public List<string> Explodes { get; private set; }
        public List<string> MBVs { get; private set; }
    }

    public class IEdw_ConfigMgr
    {
        internal IEdw_ConfigMgr(IEdw_Doc doc)
        {
            Configs = doc.Model.Elements("config").Select(c => new IEdw_Config(c,
                doc.Model.Elements("view").Any(v => ((string)v.Attribute("config") ?? (string)c.Attribute("name")) == (string)c.Attribute("name") && (bool?)v.Attribute("orphaned") != true))).ToList();
            if (Configs.Count == 0)
            {
                // Every document has at least its default configuration.
                Configs.Add(new IEdw_Config(new XElement("config", new XAttribute("name", "Default")), false));
            }
            ActiveConfig = Configs.FirstOrDefault(c => c.Name == (string)doc.Model.Attribute("activeConfig")) ?? Configs.FirstOrDefault();
        }

        public List<IEdw_Config> Configs { get; private set; }
        public IEdw_Config ActiveConfig { get; private set; }

        /// <summary>
        /// Makes the named configuration active; false when the model has none of that name.
        /// </summary>
        public bool ActivateConfig(string name)
        {
            IEdw_Config config = Configs.FirstOrDefault(c => c.Name == name);
            if (config == null)
            {
                return false;
            }
            ActiveConfig = config;
            return true;
        }

        /// <summary>
        /// Shows the named display state of the active configuration; false when it has none.
        /// </summary>
        public bool ActivateDisplayState(string name)
        {
            if (ActiveConfig == null || !ActiveConfig.DisplayStates.Contains(name))
            {
                return false;
            }
            ActiveConfig.ActiveDisplayState = name;
            return true;
        }
    }

    public class IEdw_3DViewsMgr
    {
        /// <summary>
        /// The standard orientations always come first in Views, before the saved 3D views.
        /// </summary>
        public static readonly string[] StandardViews = { "*Front", "*Back", "*Left", "*Right", "*Top", "*Bottom", "*Isometric" };

        public delegate void DragEndDelegate();
        public delegate void ExplodeSelectionDelegate(string explName);
        public delegate void MBVSelectionDelegate(string mbvName);
        public event DragEndDelegate OnDragEnd;
        public event ExplodeSelectionDelegate ExplodeSelection;
        public event MBVSelectionDelegate MBVSelection;

        private readonly IEdw_Doc mDoc;
        private readonly List<XElement> mSaved;

        internal IEdw_3DViewsMgr(IEdw_Doc doc)
        {
            mDoc = doc;
            mSaved = doc.Model.Elements("view").ToList();
            bool oldFile = (bool?)doc.Model.Attribute("oldfile") == true;
            // Saved views are named 3dvw_<view>_<configuration>; a file from before
            // configurations gives "oldfilenocfg", a view whose configuration is gone is marked
            // "#orphaned##".
            Views = StandardViews.Concat(mSaved.Select(v => "3dvw_" + (string)v.Attribute("name") + "_"
                + (oldFile ? "oldfilenocfg" : (string)v.Attribute("config"))
                + ((bool?)v.Attribute("orphaned") == true ? "#orphaned##" : ""))).ToList();
            CurrentView = StandardViews[StandardViews.Length - 1];
        }

        public List<string> Views { get; private set; }
        /// <summary>
        /// Name of the view last applied.
        /// </summary>
        public string CurrentView { get; private set; }

        XElement Saved(int index)
        {
            if (index < StandardViews.Length || index >= Views.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, "not a saved 3D view");
            }
            return mSaved[index - StandardViews.Length];
        }

        /// <summary>
        /// Thumbnail of the index-th view that is not orphaned; a blank placeholder here.
        /// </summary>
        public Bitmap GetBitmap(int index)
        {
            if (index < 0 || index >= mSaved.Count(v => (bool?)v.Attribute("orphaned") != true))
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return BlankBitmap();
        }

        internal static Bitmap BlankBitmap()
        {
            Bitmap bitmap = new Bitmap(96, 72);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
            }
            return bitmap;
        }

        public string GetConfigToShow(int index)
        {
            return (string)Saved(index).Attribute("config") ?? mDoc.GetConfigMgr().ActiveConfig.Name;
        }

        public string GetDisplayStateToShow(int index)
        {
            return (string)Saved(index).Attribute("displayState") ?? mDoc.GetConfigMgr().ActiveConfig.ActiveDisplayState;
        }

        public List<int> GetAnnotIdsToShow(int index)
        {
            return IEdw_Doc.SplitList((string)Saved(index).Attribute("annotations")).Select(int.Parse).ToList();
        }

        /// <summary>
        /// Applies a view: a standard one turns the camera; a saved one also shows its
        /// configuration and display state, and reports its explode and model break view.
        /// </summary>
        public void Set3dView(int index)
        {
            CurrentView = Views[index];
            if (index < StandardViews.Length)
            {
                return;
            }
            XElement view = Saved(index);
            mDoc.GetConfigMgr().ActivateConfig(GetConfigToShow(index));
            mDoc.GetConfigMgr().ActivateDisplayState(GetDisplayStateToShow(index));
            string explode = (string)view.Attribute("explode");
            if (!string.IsNullOrEmpty(explode) && ExplodeSelection != null)
            {
                ExplodeSelection(explode);
            }
            string mbv = (string)view.Attribute("mbv");
            if (!string.IsNullOrEmpty(mbv) && MBVSelection != null)
            {
                MBVSelection(mbv);
            }
        }

        /// <summary>
        /// Called by the view area when the user ends dragging the model around.
        /// </summary>
        public void EndDrag()
        {
            CurrentView = null;
            if (OnDragEnd != null)
            {
                OnDragEnd();
            }
        }
    }

    public class IEdw_AnnotationView
    {
        public int ID { get; internal set; }
        public string Name { get; internal set; }
        public string CompPath { get; internal set; }
        public bool IsShown { get; internal set; }
    }

    public class IEdw_AnnotationMgr
    {
        internal IEdw_AnnotationMgr(IEdw_Doc doc)
        {
            Views = doc.Model.Elements("annotationView").Select(a => new IEdw_AnnotationView
            {
                ID = (int)a.Attribute("id"),
                Name = (string)a.Attribute("name"),
                CompPath = (string)a.Attribute("path") ?? "",
                IsShown = (bool?)a.Attribute("shown") == true
            }).ToList();
        }

        public List<IEdw_AnnotationView> Views { get; private set; }

        public void SetAnnotationLayer(int id, string compPath)
        {
            Views.Single(v => v.ID == id && v.CompPath == compPath).IsShown = true;
        }

        public void UnsetAnnotationLayer(int id, string compPath)
        {
            Views.Single(v => v.ID == id && v.CompPath == compPath).IsShown = false;
        }
    }

    /// <summary>
    /// Connection settings for the document's CAD server; no server is reached here.
    /// </summary>
    public class IEdw_ConnectMgr
    {
        public string Server { get; private set; }
        public string Login { get; private set; }
        public string Context { get; private set; }
        public string Filter { get; private set; }

        /// <summary>
        /// Keeps the settings; true when a server is given with a login, or with single sign-on.
        /// </summary>
        public bool Connect(string login, string password, string server, string context, string filter, bool sso)
        {
            if (string.IsNullOrWhiteSpace(server) || (!sso && string.IsNullOrWhiteSpace(login)))
            {
                return false;
            }
            Server = server;
            Login = sso ? null : login;
            Context = context;
            Filter = filter;
            return true;
        }
    }

    public class IEdw_MBVMgr
    {
        private readonly IEdw_Doc mDoc;
        internal IEdw_MBVMgr(IEdw_Doc doc) { mDoc = doc; }

        public bool HasMBVs { get { return MBVs.Count > 0; } }
        /// <summary>
        /// Model break views of the active configuration.
        /// </summary>
        public List<string> MBVs
        {
            get { IEdw_Config config = mDoc.GetConfigMgr().ActiveConfig; return config == null ? new List<string>() : config.MBVs; }
        }
    }

    public class IEdw_Markup
    {
        internal IEdw_Markup(XElement m)
        {
            ID = (long)m.Attribute("id");
            Key = (long)m.Attribute("key");
            ParentKey = (long?)m.Attribute("parent") ?? -1;
            Owner = (string)m.Attribute("owner") ?? "";
            Title = (string)m.Attribute("title") ?? "";
            Description = (string)m.Attribute("description") ?? "";
            DateTime = (string)m.Attribute("date") ?? "";
            CommentNumber = (long?)m.Attribute("comment") ?? -1;
            ChildIDs = IEdw_Doc.SplitList((string)m.Attribute("children")).Select(long.Parse).ToList();
            IsEmpty = Description.Length == 0 && ChildIDs.Count == 0;
        }

        public long ID { get; private set; }
        public long Key { get; private set; }
        public long ParentKey { get; private set; }
        public string Owner { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// As stored, "MM/dd/yyyy - HH:mm:ss tt".
        /// </summary>
        public string DateTime { get; private set; }
        public long CommentNumber { get; private set; }
        public List<long> ChildIDs { get; private set; }
        public bool IsEmpty { get; private set; }
    }

    public class IEdw_MarkupMgr
    {
        private readonly IEdw_Doc mDoc;
        internal IEdw_MarkupMgr(IEdw_Doc doc) { mDoc = doc; }

        public IEdw_Markup WrapID(long id)
        {
            XElement m = mDoc.Model.Elements("markup").FirstOrDefault(e => (long)e.Attribute("id") == id);
            if (m == null)
            {
                throw new ArgumentException("No markup " + id, "id");
            }
            return new IEdw_Markup(m);
        }
    }

    /// <summary>
    /// The engine's mass properties; only its type is used.
    /// </summary>
    public class IEdw_MassProperties
    {
    }

    public class IEdw_ComponentMgr
    {
        public delegate void TriadChangedChangedDelegate();
        public event TriadChangedChangedDelegate OnTriadChanged;

        private readonly IEdw_Doc mDoc;
        private bool mMoveComponent;
        private int mMoveMode;

        internal IEdw_ComponentMgr(IEdw_Doc doc) { mDoc = doc; }

        /// <summary>
        /// Index of the model's length unit in the unit lists (millimeters first).
        /// </summary>
        public int Units { get { return (int?)mDoc.Model.Attribute("units") ?? 0; } }
        public bool UINeedsUpdate { get; private set; }

        public bool MoveComponent
        {
            get { return mMoveComponent; }
            set { mMoveComponent = value; Changed(); }
        }

        /// <summary>
        /// 0 drags components freely; any other mode shows the triad at the selection.
        /// </summary>
        public void SetMoveMode(int mode)
        {
            mMoveMode = mode;
            Changed();
        }

        IEnumerable<XElement> Selected
        {
            get { return mDoc.Model.Elements("component").Where(c => (bool?)c.Attribute("selected") == true); }
        }

        public bool TriadIsShown { get { return mMoveComponent && mMoveMode != 0 && Selected.Any(); } }
        public float TriadCenterX { get { return Center("x"); } }
        public float TriadCenterY { get { return Center("y"); } }
        public float TriadCenterZ { get { return Center("z"); } }

        float Center(string axis)
        {
            return Selected.Any() ? Selected.Average(c => (float)c.Attribute(axis)) : 0.0f;
        }

        static void Set(XElement c, float x, float y, float z)
        {
            c.SetAttributeValue("x", x.ToString("R", CultureInfo.InvariantCulture));
            c.SetAttributeValue("y", y.ToString("R", CultureInfo.InvariantCulture));
            c.SetAttributeValue("z", z.ToString("R", CultureInfo.InvariantCulture));
        }

        public void TranslateSelectedComponents(float dx, float dy, float dz)
        {
            foreach (XElement c in Selected.ToList())
            {
                Set(c, (float)c.Attribute("x") + dx, (float)c.Attribute("y") + dy, (float)c.Attribute("z") + dz);
            }
            Changed();
        }

        /// <summary>
        /// Moves the selection so that its centre is at the given point (meters).
        /// </summary>
        public void SetSelectedComponentsPosition(float x, float y, float z)
        {
            if (!Selected.Any())
            {
                return;
            }
            TranslateSelectedComponents(x - TriadCenterX, y - TriadCenterY, z - TriadCenterZ);
        }

        /// <summary>
        /// Turns the selection by angle degrees about the axis through the triad centre.
        /// </summary>
        public void RotateSelectedComponents(float ax, float ay, float az, float angle)
        {
            double len = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (len == 0 || !Selected.Any())
            {
                return;
            }
            double ux = ax / len, uy = ay / len, uz = az / len;
            double a = angle * Math.PI / 180.0, cos = Math.Cos(a), sin = Math.Sin(a);
            float cx = TriadCenterX, cy = TriadCenterY, cz = TriadCenterZ;
            foreach (XElement c in Selected.ToList())
            {
                double px = (float)c.Attribute("x") - cx, py = (float)c.Attribute("y") - cy, pz = (float)c.Attribute("z") - cz;
                double dot = ux * px + uy * py + uz * pz;
                // Rodrigues' rotation of the offset from the centre.
                double rx = px * cos + (uy * pz - uz * py) * sin + ux * dot * (1 - cos);
                double ry = py * cos + (uz * px - ux * pz) * sin + uy * dot * (1 - cos);
                double rz = pz * cos + (ux * py - uy * px) * sin + uz * dot * (1 - cos);
                Set(c, (float)(cx + rx), (float)(cy + ry), (float)(cz + rz));
            }
            Changed();
        }

        void Changed()
        {
            UINeedsUpdate = true;
            if (OnTriadChanged != null)
            {
                OnTriadChanged();
            }
            UINeedsUpdate = false;
        }
    }

    public class IEdw_ViewingMgr
    {
        private readonly IEdw_Doc mDoc;
        internal IEdw_ViewingMgr(IEdw_Doc doc) { mDoc = doc; }

        /// <summary>
        /// True while the standard views are played one after another.
        /// </summary>
        public bool IsPlaying { get; private set; }
        public void ViewsPlay() { IsPlaying = true; }
        public void ViewsStop() { IsPlaying = false; }

        /// <summary>
        /// Writes an ASCII STL at exactly the given path: a small tetrahedron at each component's
        /// position (one at the origin for a model without components).
        /// </summary>
        public void SaveAsSTLFor3DMarketplace(string path)
        {
            const float s = 0.005f;
            List<float[]> points = mDoc.Model.Elements("component")
                .Select(c => new[] { (float)c.Attribute("x"), (float)c.Attribute("y"), (float)c.Attribute("z") }).ToList();
            if (points.Count == 0)
            {
                points.Add(new float[3]);
            }
            string name = Path.GetFileNameWithoutExtension(mDoc.FilenameAndPath());
            using (StreamWriter w = new StreamWriter(path))
            {
                w.WriteLine("solid " + name);
                foreach (float[] p in points)
                {
                    float[][] v = { p, new[] { p[0] + s, p[1], p[2] }, new[] { p[0], p[1] + s, p[2] }, new[] { p[0], p[1], p[2] + s } };
                    foreach (int[] f in new[] { new[] { 0, 2, 1 }, new[] { 0, 1, 3 }, new[] { 0, 3, 2 }, new[] { 1, 2, 3 } })
                    {
                        w.WriteLine("  facet normal 0 0 0");
                        w.WriteLine("    outer loop");
                        foreach (int i in f)
                        {
                            w.WriteLine(string.Format(CultureInfo.InvariantCulture, "      vertex {0} {1} {2}", v[i][0], v[i][1], v[i][2]));
                        }
                        w.WriteLine("    endloop");
                        w.WriteLine("  endfacet");
                    }
                }
                w.WriteLine("endsolid " + name);
            }
        }
    }

    public class IEdw_AnimationMgr
    {
        internal IEdw_AnimationMgr(IEdw_Doc doc)
        {
            Animations = doc.Model.Elements("animation").Select(a => (string)a.Attribute("name")).ToList();
            Playing = -1;
        }

        public List<string> Animations { get; private set; }
        /// <summary>
        /// Index of the animation playing, -1 when none.
        /// </summary>
        public int Playing { get; private set; }

        public void Play(int index)
        {
            if (index < 0 || index >= Animations.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Playing = index;
        }

        public void Stop() { Playing = -1; }
    }
}
