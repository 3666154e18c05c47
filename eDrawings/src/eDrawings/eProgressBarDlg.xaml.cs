using System.Windows;

namespace eDrawings
{
    /// <summary>
    /// Progress of a long task; the button cancels it, or closes the dialog once it is done.
    /// </summary>
    public partial class eProgressBarDlg : ModalDlgInterface
    {
        public eProgressBarDlg() : base(null)
        {
            InitializeComponent();
        }

        private void eProgressBarCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
