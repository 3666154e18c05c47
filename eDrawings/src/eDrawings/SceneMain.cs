using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace eDrawings
{
    /// <summary>
    /// What the panels know of the document shown in a tab.
    /// </summary>
    public class DocProperties
    {
        public bool Has3DViews { get; set; }
        public bool HasShowAll3dViews { get; set; }
        public bool IsMBVSelected { get; set; }
    }

    /// <summary>
    /// The scene of one open document: its engine document and view, shown in a tab. The engine
    /// draws into this area; dragging in it turns the model and ends with the 3D views manager's
    /// drag end.
    /// </summary>
    public class SceneMain : Border
    {
        public static Collection<SceneMain> SceneCollection = new Collection<SceneMain>();

        private Point? mDragStart;

        public SceneMain(MainWindow window, IEdw.IEdw_Doc doc)
        {
            GetMainWindow = window;
            Doc = doc;
            View = new E_NET.E_NET_View(doc);
            DocProps = new DocProperties();
            Background = Brushes.White;
            Child = new TextBlock { Text = Path.GetFileName(doc.FilenameAndPath()), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            SceneCollection.Add(this);
        }

        public MainWindow GetMainWindow { get; private set; }
        public IEdw.IEdw_Doc Doc { get; private set; }
        public E_NET.E_NET_View View { get; private set; }
        public DocProperties DocProps { get; private set; }
        /// <summary>
        /// Set once the panels were given this document.
        /// </summary>
        public bool PanelsSet { get; set; }

        public static void CreateNewTabInSameWindow(MainWindow window, string path)
        {
            window.OpenDocument(path);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            mDragStart = e.GetPosition(this);
            CaptureMouse();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
            if (mDragStart.HasValue && (e.GetPosition(this) - mDragStart.Value).Length > SystemParameters.MinimumHorizontalDragDistance)
            {
                Doc.Get3DViewsMgr().EndDrag();
            }
            mDragStart = null;
        }
    }

    public class eTabItem : TabItem
    {
        public SceneMain mSceneWindow;

        public eTabItem(SceneMain scene)
        {
            mSceneWindow = scene;
            Header = Path.GetFileName(scene.Doc.FilenameAndPath());
            Content = scene;
        }
    }

    /// <summary>
    /// The tabs of the open documents.
    /// </summary>
    public class eTabControl : TabControl
    {
        public eTabItem[] GetItems()
        {
            return Items.OfType<eTabItem>().ToArray();
        }

        /// <summary>
        /// Closes the tab's document; with closeChildren, the tabs of the attachments opened
        /// from it close too.
        /// </summary>
        public void RemoveTabItem(eTabItem tab, bool closeChildren)
        {
            if (tab != null)
            {
                tab.mSceneWindow.GetMainWindow.CloseDocument(tab, closeChildren);
            }
        }
    }
}
