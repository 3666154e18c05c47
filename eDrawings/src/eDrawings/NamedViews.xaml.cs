using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// The standard views; picking one turns the model to it.
    /// </summary>
    public partial class NamedViews : UserControl
    {
        IEdw.IEdw_Doc theDoc;

        public NamedViews()
        {
            InitializeComponent();
        }

        public void SetDocument(IEdw.IEdw_Doc doc)
        {
            theDoc = doc;
            // The first seven names of the 3D views manager are the standard views.
            NamedViewsList.ItemsSource = doc == null ? null : doc.Get3DViewsMgr().Views.Take(7)
                .Select((name, index) => new NamedViewNode { Name = name.TrimStart('*'), Index = index }).ToList();
        }

        private void NamedViewsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (NamedViewNode node in e.RemovedItems)
            {
                node.Active = false;
            }
            NamedViewNode picked = NamedViewsList.SelectedItem as NamedViewNode;
            if (picked == null || theDoc == null)
            {
                return;
            }
            theDoc.Get3DViewsMgr().Set3dView(picked.Index);
            picked.Active = true;
            // The next drag or reset clears the pick, as for a 3D view.
            ((MainWindow)Window.GetWindow(this)).Do3DViewReset = true;
        }
    }
}
