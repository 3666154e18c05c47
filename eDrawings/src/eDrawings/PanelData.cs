using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace eDrawings
{
    /// <summary>
    /// Explode views of the active configuration.
    /// </summary>
    public class ExplodeData
    {
        public ExplodeData(IEdw.IEdw_Doc doc)
        {
            IEdw.IEdw_Config config = doc.GetConfigMgr().ActiveConfig;
            RootNodes = new ObservableCollection<ExplodeNode>(config == null ? Enumerable.Empty<ExplodeNode>()
                : config.Explodes.Select(name => new ExplodeNode { ExplodeName = name }));
        }

        public ObservableCollection<ExplodeNode> RootNodes { get; private set; }
    }

    /// <summary>
    /// A list entry marked while it is the one shown.
    /// </summary>
    public class ActiveNode : INotifyPropertyChanged
    {
        private bool active;

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Active"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ExplodeNode : ActiveNode
    {
        public string ExplodeName { get; set; }
    }

    /// <summary>
    /// One standard view; Active while it is the view last applied.
    /// </summary>
    public class NamedViewNode : ActiveNode
    {
        public string Name { get; set; }
        /// <summary>
        /// Its index in the 3D views manager's list.
        /// </summary>
        public int Index { get; set; }
    }

    /// <summary>
    /// Play state of the Animations panel.
    /// </summary>
    public class AnimationData : INotifyPropertyChanged
    {
        private bool isPlaying;

        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                isPlaying = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPlaying"));
            }
        }

        /// <summary>
        /// True when the entry picked is the play of the standard views, not an animation.
        /// </summary>
        public bool StandardViewsSelected { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class AnnotationData
    {
        public ObservableCollection<CheckedListItem<Customer>> Customers { get; set; }
    }

    /// <summary>
    /// The annotation views of a document, each checked while its layer is shown.
    /// </summary>
    public class TopLevelAnnotationData
    {
        public TopLevelAnnotationData(IEdw.IEdw_Doc doc, Annotations annotations)
        {
            AnnotData = new AnnotationData { Customers = new ObservableCollection<CheckedListItem<Customer>>() };
            foreach (IEdw.IEdw_AnnotationView view in doc.GetAnnotationMgr().Views)
            {
                CheckedListItem<Customer> item = new CheckedListItem<Customer>(new Customer { Name = view.Name, AnnotViewID = view.ID, CompPath = view.CompPath }, annotations, view.IsShown);
                item.mDoc = doc;
                item.PropertyChanged += item.CheckedListItem_PropertyChanged;
                AnnotData.Customers.Add(item);
            }
        }

        public AnnotationData AnnotData { get; private set; }
    }
}
