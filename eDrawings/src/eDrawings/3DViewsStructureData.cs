/*
 * Builds the list of 3D view nodes for an open document and exposes them for WPF binding. The
 * _3DViewsData constructor walks the view names from the document's 3D views manager and skips the
 * first seven. It keeps names starting with "3dvw_", splits the configuration suffix off after the
 * last underscore, and creates a _3DViewsNode with a bitmap for each view not marked orphaned.
 * RootNodes then returns either every node or only those tied to the active configuration. The
 * constructor also sets the main window's Has3DViews flag. Several setters raise PropertyChanged
 * so bound controls refresh.
 */
using IEdw;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using Window = System.Windows.Window;
using Image = System.Windows.Controls.Image;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;

namespace eDrawings
{
    public class _3DViewsData : INotifyPropertyChanged
    {
        private IEdw_Doc theDoc;

        private IEdw_3DViewsMgr edw3DViews;
        private ObservableCollection<_3DViewsNode> _rootnodes;
        private int _datacount;

        private bool _IsOldFileConfig;
        private _3DViewsNode _selectedNode;


        private bool m_ShowAll3dViews;

        private bool _Has3dviewsInActiveConfig;
        /// <summary>
        /// Set once by the constructor from the active configuration's Has3dViews flag.
        /// </summary>
        public bool Has3dviewsInActiveConfig
        {
            get { return _Has3dviewsInActiveConfig; }
            set
            {
                _Has3dviewsInActiveConfig = value;
                OnPropertyChanged("Has3dviewsInActiveConfig");
            }
        }

        /// <summary>
        /// The filtered branch builds a new collection on every read, so adding to it does not
        /// change _rootnodes. Bindings see the current active configuration only when they read the
        /// property again.
        /// </summary>
        public ObservableCollection<_3DViewsNode> RootNodes
        {
            get {
                if (m_ShowAll3dViews)
                {
                    return _rootnodes;
                }
                else
                {
                    // When any view name carried the "oldfilenocfg" suffix, no per-configuration
                    // filtering is applied.
                    if (IsOldFileConfig) return _rootnodes;
                    else
                    {
                        ObservableCollection<_3DViewsNode> filtered_rootnodes = new ObservableCollection<_3DViewsNode>();
                        foreach (_3DViewsNode vi in this._rootnodes)
                        {
                            // Plain string equality, so it is case-sensitive: a node tagged
                            // "Default" is kept only when the active configuration's Name is
                            // exactly "Default".
                            if (vi._3DViewsAssociatedwithActiveConfigNm == theDoc.GetConfigMgr().ActiveConfig.Name)
                            {
                                filtered_rootnodes.Add(vi);
                            }
                        }
                        return filtered_rootnodes;
                    }
                }
            }
        }

        public _3DViewsNode SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                _selectedNode = value;
                OnPropertyChanged("SelectedNode");
            }
        }

        /// <summary>
        /// Incremented once per node added in the constructor, so after construction it equals the
        /// number of entries in _rootnodes.
        /// </summary>
        public int DataItemsCount
        {
            get { return _datacount; }
            private set
            {
                _datacount = value;
                OnPropertyChanged("DataItemsCount");
            }
        }

        /// <summary>
        /// Set only by the constructor and raises no change notification.
        /// </summary>
        public bool IsOldFileConfig
        {
            get { return _IsOldFileConfig; }
            private set { _IsOldFileConfig = value; }
        }



        /// <summary>
        /// The _3dviews control is used only to find its host window. Filtering behaviour is fixed
        /// here by f_showAll.
        /// </summary>
        public _3DViewsData(IEdw_Doc doc, _3DViews _3dviews, bool f_showAll = false)
        {
            _rootnodes = new ObservableCollection<_3DViewsNode>();
            m_ShowAll3dViews = f_showAll;
            theDoc = doc;

            edw3DViews = theDoc.Get3DViewsMgr();
            int index = 0;
            int childrenCount = 0;
            foreach (string viewname in edw3DViews.Views)
            {
                // Skipped entries still advance index, so the index stored in a node is its
                // position in the full Views list. A matching name at position 9 gets index 9.
                if (index < 7)
                {
                    index++;
                    continue;
                }
                if (viewname.StartsWith("3dvw_"))
                {
                    string viewConfigName;
                    Image temp_image = new Image();
                    bool _ThreeDViewsisOrphaned = false;

                    var startIndex = viewname.LastIndexOf("_");
                    // For "3dvw_Front_Default" the last underscore comes before "Default", so
                    // viewConfigName is "Default" and _3dViewNm is "3dvw_Front".
                    viewConfigName = viewname.Substring(startIndex + 1, viewname.Length - startIndex - 1);
                    if (viewConfigName == "oldfilenocfg")
                    {
                        IsOldFileConfig = true;
                    }
                    // Orphaned views are dropped entirely: they get no node and do not advance
                    // childrenCount.
                    if (viewConfigName.LastIndexOf("#orphaned##") != -1)
                        _ThreeDViewsisOrphaned = true;
                    var _3dViewNm = viewname.Substring(0, startIndex);
                    {
                        if (!_ThreeDViewsisOrphaned)
                        {
                            // childrenCount counts only nodes created so far, starting at 0, so
                            // the bitmap index differs from index whenever earlier entries were
                            // skipped.
                            var bitmap = edw3DViews.GetBitmap(childrenCount++);
                            temp_image = Utilities.ToWpfImage(bitmap);
                            // Substring(5) strips the "3dvw_" prefix, leaving "Front". The
                            // configuration name is passed twice, and the first copy is the one
                            // RootNodes compares against the active configuration.
                            _3DViewsNode childnode = new _3DViewsNode(_3dViewNm.Substring(5), temp_image, index, edw3DViews, _ThreeDViewsisOrphaned, viewConfigName, viewConfigName);
                            _rootnodes.Add(childnode);
                            DataItemsCount++;
                        }
                    }
                }
                index++;
            }
            // The cast requires the control to be hosted in a MainWindow.
            var mainWindow = (MainWindow)Window.GetWindow(_3dviews);
            if (_rootnodes.Count > 0)
            {
                mainWindow.DocProps.Has3DViews = true;
            }
            else
            {
                mainWindow.DocProps.Has3DViews = false;
            }

            // Read after the loop, from the configuration active at construction time.
            Has3dviewsInActiveConfig = theDoc.GetConfigMgr().ActiveConfig.Has3dViews;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check avoids invoking the event when no listener is subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        void OnSelectionChanged()
        {

        }
    }

    /// <summary>
    /// One entry per 3D view. Its setters store values without raising PropertyChanged.
    /// </summary>
    public class _3DViewsNode : INotifyPropertyChanged
    {

        private string _3dviewname;
        private int _3dviewindex;
        private Image _3dviewimage;
        private bool _3DViewsisOrphaned;
        private string _3DViewsassociatedwithActiveConfigNm;
        private string _3dviewconfigname;



        public string _3dViewName { get { return _3dviewname; } set { _3dviewname = value; } }
        public int _3dViewIndex { get { return _3dviewindex; } set { _3dviewindex = value; } }
        public Image _3dViewImage { get { return _3dviewimage; } set { _3dviewimage = value; } }
        /// <summary>
        /// Returns the node itself, so a binding path can pass the whole node on.
        /// </summary>
        public _3DViewsNode _3dviewnode { get { return this; } }

        public IEdw_3DViewsMgr _3DViewsMgr;


        /// <summary>
        /// Leaves index, image and configuration fields at their defaults.
        /// </summary>
        public _3DViewsNode()
        {
            this._3dviewname = "Play Views";
        }

        public _3DViewsNode(string _3dviewname, Image img, int index, IEdw_3DViewsMgr edw3DViews, bool f_IsOrphaned, string f_AssociatedwithActiveConfigNm, string f_3dviewConfigName)
        {
            this._3dViewName = _3dviewname;
            this._3dViewImage = img;
            this._3dViewIndex = index;
            // Always false when called from _3DViewsData, since orphaned views are filtered out
            // before construction.
            this._3DViewsIsOrphaned = f_IsOrphaned;
            this._3DViewsAssociatedwithActiveConfigNm = f_AssociatedwithActiveConfigNm;
            this._3dviewConfigName = f_3dviewConfigName;

        }

        public bool _3DViewsIsOrphaned
        {
            get
            {
                return _3DViewsisOrphaned;
            }
            set
            {
                _3DViewsisOrphaned = value;
            }
        }

        public string _3DViewsAssociatedwithActiveConfigNm
        {
            get
            {
                return _3DViewsassociatedwithActiveConfigNm;
            }
            set { _3DViewsassociatedwithActiveConfigNm = value; }
        }

        public string _3dviewConfigName
        {
            get { return _3dviewconfigname; }
            set { _3dviewconfigname = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
