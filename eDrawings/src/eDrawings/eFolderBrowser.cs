/*
 * Opens the Windows Forms folder dialog and keeps the chosen path in SelectedFolderPath only when
 * the user confirms with OK.
 */
namespace eDrawings
{
    /// <summary>
    /// Asks the user for a folder.
    /// </summary>
    public class eFolderBrowser
    {
        public string SelectedFolderPath { get; private set; }

        public bool? ShowDlg()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Returns false, never null, and keeps any earlier path.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                SelectedFolderPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
