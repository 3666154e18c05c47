using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Model break views of the active configuration; the one a 3D view shows is marked.
    /// </summary>
    public partial class ModelBreakViews : UserControl
    {
        public ModelBreakViews()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the document's model break views in its active configuration; true when there
        /// is any.
        /// </summary>
        public bool SwitchConfig(IEdw.IEdw_Doc doc)
        {
            MBVData data = doc == null ? null : new MBVData(doc, this);
            List_MBVs.DataContext = data;
            return data != null && data.DataItemsCount > 0;
        }
    }
}
