using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Markup of the document, in the units the Measure panel chose for it.
    /// </summary>
    public partial class Markup : UserControl
    {
        public IEdw.IEdw_Doc theDoc;

        public Markup()
        {
            InitializeComponent();
        }
    }
}
