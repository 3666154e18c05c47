using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Explode views of the active configuration; the one a 3D view shows is marked.
    /// </summary>
    public partial class Explodes : UserControl
    {
        IEdw.IEdw_Doc theDoc;

        public Explodes()
        {
            InitializeComponent();
        }

        public void SetDocument(IEdw.IEdw_Doc doc)
        {
            theDoc = doc;
            SwitchConfig();
        }

        /// <summary>
        /// Lists the active configuration's explode views; true when there is any.
        /// </summary>
        public bool SwitchConfig()
        {
            ExplodeData data = theDoc == null ? null : new ExplodeData(theDoc);
            List_Explodes.DataContext = data;
            return data != null && data.RootNodes.Count > 0;
        }
    }
}
