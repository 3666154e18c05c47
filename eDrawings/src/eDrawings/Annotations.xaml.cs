using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Annotation views of the document; checking one shows its layer.
    /// </summary>
    public partial class Annotations : UserControl
    {
        public Annotations()
        {
            InitializeComponent();
        }

        public void SetDocument(IEdw.IEdw_Doc doc)
        {
            TopAnnotViews.DataContext = doc == null ? null : new TopLevelAnnotationData(doc, this);
        }

        /// <summary>
        /// Unchecks every annotation view but the one selected in the list.
        /// </summary>
        public void ResetAnnotations()
        {
            TopLevelAnnotationData data = TopAnnotViews.DataContext as TopLevelAnnotationData;
            if (data == null)
            {
                return;
            }
            foreach (CheckedListItem<Customer> item in data.AnnotData.Customers)
            {
                item.IsChecked = false;
            }
        }
    }
}
