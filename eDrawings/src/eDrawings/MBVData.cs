/*
 * Wraps eDrawings SDK model break view and markup data in objects that raise PropertyChanged so a
 * UI can bind to them. MBVData asks the document for its break view manager and builds one MBVNode
 * per break view name, counting them as it goes. MarkupNode copies the fields of an SDK markup and
 * parses its date text. It then builds its tree on demand: PopulateSubNodes looks up each child ID
 * through the document's markup manager and keeps only children whose parent key matches this
 * node's key, and ClearSubNodes empties the list again. Populating needs a node built with the
 * document handle, since only that constructor stores it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Security;


namespace eDrawings
{
    /// <summary>
    /// Holds the top-level list of break view nodes for a document, plus the selected node and the
    /// node count.
    /// </summary>
    public class MBVData : INotifyPropertyChanged
    {
        private IEdw.IEdw_Doc theDoc;
        private IEdw.IEdw_MBVMgr edwMBV;
        /// <summary>
        /// Created once in the constructor and never replaced, so a binding to RootNodes keeps
        /// pointing at the same collection.
        /// </summary>
        private ObservableCollection<MBVNode> rootNodes;
        /// <summary>
        /// After construction this equals the number of break view names added to rootNodes.
        /// </summary>
        int dataItemsCount;
        private MBVNode curNode;

        public MBVData(IEdw.IEdw_Doc doc, ModelBreakViews modelBreakViews)
        {
            rootNodes = new ObservableCollection<MBVNode>();
            theDoc = doc;
            // The same manager reference is handed to every node created below.
            edwMBV = theDoc.GetMBVMgr();
            // With no break views the list stays empty and DataItemsCount stays 0.
            if (edwMBV.HasMBVs)
            {
                foreach (string mbv in edwMBV.MBVs)
                {
                    rootNodes.Add(new MBVNode(mbv, edwMBV));
                    // Goes through the property setter, but no handler can be subscribed while the
                    // constructor is still running, so the notification reaches nobody here.
                    DataItemsCount++;
                }
            }
        }

        public ObservableCollection<MBVNode> RootNodes
        {
            get
            {
                return rootNodes;
            }
        }

        /// <summary>
        /// The setter raises the notification even when the new value equals the current one.
        /// </summary>
        public MBVNode SelectedNode {
            get
            {
                return curNode;
            }
            set
            {
                curNode = value;
                OnPropertyChanged("SelectedNode");
            }
        }

        public int DataItemsCount
        {
            get
            {
                return dataItemsCount;
            }
            // Private, so only code in this class changes the count.
            private set
            {
                dataItemsCount = value;
                OnPropertyChanged("DataItemsCount");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The event is null when no handler is attached, so raising it without this check
            // would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 
    }

    /// <summary>
    /// mbv node declaration
    /// </summary>
    public class MBVNode : INotifyPropertyChanged
    {
        private string mbvname;
        private bool active;
        private IEdw.IEdw_MBVMgr mMBVmgr;
        /// <summary>
        /// The setter raises no notification, so a bound UI will not see name changes; only Active
        /// notifies.
        /// </summary>
        public string MBVName
        {
            get { return mbvname; }
            set { mbvname = value; }
        }

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                OnPropertyChanged("Active");
            }
        }
        
        /// <summary>
        /// Returns the node itself, so a binding can reach the whole node through a property path.
        /// </summary>
        public MBVNode mbvnode
        {
            get{ return this;}
        }
        public MBVNode()
        {
            active = false;
        }

        public MBVNode(string mbvName)
        {
            mbvname = mbvName;
            active = false;
        }
        /// <summary>
        /// Keeps the break view manager alongside the name.
        /// </summary>
        public MBVNode(string MBVName, IEdw.IEdw_MBVMgr eMBVmgr)
        {
            mbvname = MBVName;
            active = false;
            mMBVmgr = eMBVmgr;
            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }          
    }
    
    /// <summary>
    /// Markup node declaration
    /// </summary>
    public class MarkupNode : INotifyPropertyChanged
    {
        private long markupID;
        private long markupKey;
        private string owner;
        private string title;
        private string description;
        private System.DateTime datetime;
        /// <summary>
        /// Taken from the SDK markup; MarkupChildCount and PopulateSubNodes both read it.
        /// </summary>
        System.Collections.Generic.List<long> childIDs;
        private long parentKey;
        /// <summary>
        /// Both SDK constructors parse the markup's date text against this exact pattern, including
        /// the " - " separator; text that does not match gives DateTime.MinValue.
        /// </summary>
        static public string DATETIME_FORMAT = "MM/dd/yyyy - HH:mm:ss tt";
        private IEdw.IEdw_Doc theDoc;

        private bool isExpanded;
   

        private bool isSelected;
        private long mCommentNumber;

        /// <summary>
        /// Title      : Markup ID
        /// Description: this is the id used to identify individual markup
        /// </summary>
        /// <value>The markup ID.</value>
        public long MarkupID
        {
            get { return markupID; }
            set { markupID = value; }
        }

        /// <summary>
        /// Title      : Markup key
        /// Description: this is the key used by SDK to find markup
        /// </summary>
        /// <value>The markup key.</value>
        public long MarkupKey
        {
            get { return markupKey; }
            set { markupKey = value; }
        }

        /// <summary>
        /// owner
        /// </summary>
        public string Owner {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Gets the name of the markup node.
        /// </summary>
        /// <value>The name of the markup node.</value>
        public string MarkupNodeOwner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title {

            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Reads and writes the same field as Title.
        /// </summary>
        public string MarkupNodeTitle
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Description
        /// </summary>
        public string Description {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// date time
        /// </summary>
        public System.DateTime DateTime {
            get { return datetime; }
            set { datetime = value; }
        }

        /// <summary>
        /// gets or sets the child ids.
        /// </summary>
        /// <value>The child id.</value>
        public List<long> ChildIDs
        {
            get { return childIDs; }
            set { childIDs = value; }
        }

        /// <summary>
        /// gets or sets the parent key.
        /// </summary>
        /// <value>The parent key.</value>
        public long ParentKey
        {
            get { return parentKey; }
            set { parentKey = value; }
        }

        public MarkupNode markupnode
        {
            get { return this; }
        }

        /// <summary>
        /// gets the child count.
        /// </summary>
        public int MarkupChildCount
        {
            // Counts the child IDs reported by the SDK, not the loaded SubNodes; it throws if
            // childIDs was never set, as in the default constructor.
            get { return childIDs.Count; }
        }

        /// <summary>
        /// gets or sets the is expanded.
        /// </summary>
        /// <value>The is expanded.</value>
        public bool IsExpanded
        {
            // Raises a notification so an expanded tree view tracks PopulateSubNodes and
            // ClearSubNodes, which both set it through this property.
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Unlike IsExpanded, the setter raises no notification.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
            }
        }

        /// <summary>
        /// gets or sets the is empty property
        /// </summary>
        private bool isEmpty;
        /// <summary>
        /// True from the default constructor, otherwise copied from the SDK markup's IsEmpty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
            set
            {
                isEmpty = value;
                OnPropertyChanged("IsEmpty");
            }
        }
        /// <summary>
        /// gets the visibility state; always visible.
        /// </summary>
        public bool IsVisibile
        {
            get { return true; }
   
        }

        /// <summary>
        /// Read-only; -1 marks a node not built from an SDK markup.
        /// </summary>
        public long CommentNumber { get { return mCommentNumber; } }
 
        /// <summary>
        /// Default constructor
        /// </summary>
        public MarkupNode()
        {
            markupID = 0;
            markupKey = -1;
            owner = "";
            title = "";
            description = "";
            datetime = System.DateTime.Now;
            parentKey = -1;
            isExpanded = false;
            isSelected = false;
            mCommentNumber = -1;

            isEmpty = true;
        }

        /// <summary>
        /// Construct a new markup node from the "markup".
        /// </summary>
        /// <param name="markup">An edrawings SDK markup node.</param>
        public MarkupNode(IEdw.IEdw_Markup markup)
        {
            this.markupID = markup.ID;
            this.markupKey = markup.Key;
            this.owner = markup.Owner;
            this.title = markup.Title;
            this.description = markup.Description;
            
            // TryParseExact with a null provider uses the current culture; on failure the out
            // value is overwritten with MinValue explicitly.
            if (!System.DateTime.TryParseExact(markup.DateTime, DATETIME_FORMAT, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out this.datetime))
            {
                this.datetime = System.DateTime.MinValue;
            }
            this.childIDs = markup.ChildIDs;
            this.parentKey = markup.ParentKey;
            this.mCommentNumber = markup.CommentNumber;
            subNodes = new ObservableCollection<MarkupNode>();
            isExpanded = false;
            isSelected = false;

            isEmpty = markup.IsEmpty;
        }

        /// <summary>
        /// Construct a new markup node from the "markup" with the related document handle.
        /// </summary>
        /// <param name="markup">An edrawings SDK markup node.</param>
        /// <param name="doc">An edrawings SDK document handle.</param>
        public MarkupNode(IEdw.IEdw_Markup markup, IEdw.IEdw_Doc doc)
        {
            this.markupID = markup.ID;
            this.markupKey = markup.Key;
            this.owner = markup.Owner;
            this.title = markup.Title;
            this.description = markup.Description;
            if (!System.DateTime.TryParseExact(markup.DateTime, DATETIME_FORMAT, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out this.datetime)) 
            {
                this.datetime = System.DateTime.MinValue;
            }
            this.childIDs = markup.ChildIDs;
            this.parentKey = markup.ParentKey;
            this.theDoc = doc;
            this.mCommentNumber = markup.CommentNumber;
            subNodes = new ObservableCollection<MarkupNode>();
            isExpanded = false;
            isSelected = false;
            isEmpty = markup.IsEmpty;
        }

        /// <summary>
        /// gets the subnodes
        /// </summary>
        private ObservableCollection<MarkupNode> subNodes;

        public ObservableCollection<MarkupNode> SubNodes
        {
            get
            {
                return subNodes;
            }

        }

        /// <summary>
        /// gets or set the rootnodes
        /// </summary>
        public ObservableCollection<MarkupNode> RootNodes
        {
            // Not set by any constructor here, so it stays null until assigned.
            get;
            set;
        }

        /// <summary>
        /// populate the sub nodes 
        /// </summary>
        /// <returns></returns>
        public int PopulateSubNodes()
        {
            try
            {
                IEdw.IEdw_MarkupMgr mgr = theDoc.GetMarkupMgr();
                foreach (long childID in childIDs)
                {
                    // Gets the SDK markup object for the child ID.
                    IEdw.IEdw_Markup node = mgr.WrapID(childID);
                    if (node.ParentKey == this.markupKey)
                    {
                        // Children are built with the document handle so they can be populated in
                        // turn.
                        subNodes.Add(new MarkupNode(node, theDoc));
                    }
                }
            }
            catch (SecurityException ex)
            {
                // Only a SecurityException is caught; children added before it stay in subNodes,
                // IsExpanded is left unchanged and 0 is returned, while other exceptions
                // propagate.
                System.Console.WriteLine(ex.Message);
                return 0;
            }

            IsExpanded = true;

            return childIDs.Count;
        }


        /// <summary>
        /// clear the nodes
        /// </summary>
        /// <returns>number of subnodes</returns>
        public int ClearSubNodes()
        {
            // Captured before clearing so the caller learns how many direct children were removed;
            // deeper levels are dropped with them.
            int nodeCount = subNodes.Count;
            subNodes.Clear();
            IsExpanded = false;
            return nodeCount;
        }


        /// <summary>
        /// count the subnodes
        /// </summary>
        /// <param name="nodeHolder"></param>
        /// <returns></returns>
        private int CountSubNodes(MarkupNode nodeHolder)
        {
            int count = nodeHolder.subNodes.Count;

            foreach (MarkupNode n in nodeHolder.subNodes)
            {
                count += CountSubNodes(n);
            }

            return count;
        }

       
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public here, unlike in MBVData and MBVNode, so code outside the class can raise this
        /// node's notifications.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
