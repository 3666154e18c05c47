/*
 * Collects a target space and a file name, then raises OnSave with a SaveRequest or OnCancel with
 * UserLoggedOutFile. SetSaveAsNew sets both the header text and whether the request carries a
 * trailing "new" argument. Save disables its button, and EnableSaveButton(true) must be called to
 * allow another save.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace eDrawings3DExperience
{
    /// <summary>
    /// Saves the active model to a collaborative space, as it is or as a new object.
    /// </summary>
    public partial class SaveDialog : UserControl
    {
        /// <summary>
        /// Index 0 of the space list, sent as the space name when the user leaves it selected.
        /// </summary>
        const string CurrentSpace = "Current Space";

        public event EventHandler<ThreeDExpEventArgs> OnSave;
        public event EventHandler<ThreeDExpEventArgs> OnCancel;

        private bool mSaveAsNew;

        public SaveDialog()
        {
            InitializeComponent();
        }

        public void SetFileName(string fileName)
        {
            // Only the name part is shown and later sent, so C:\parts\a.easm becomes a.easm.
            tFileName.Text = System.IO.Path.GetFileName(fileName);
        }

        public void SetCollaborativeSpaces(ref string[] spaces)
        {
            cSpace.ItemsSource = new[] { CurrentSpace }.Concat(spaces ?? new string[0]).ToList();
            cSpace.SelectedIndex = 0;
        }

        public void SetSaveAsNew(bool asNew)
        {
            mSaveAsNew = asNew;
            tHeader.Text = (string)FindResource(asNew ? "menu3DESaveAs" : "menu3DESave");
        }

        public void EnableSaveButton(bool enable)
        {
            bSave.IsEnabled = enable;
        }

        /// <summary>
        /// Args: the space, the file name and, for a new object, "new".
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            EnableSaveButton(false);
            // The optional third argument "new" is the only thing that tells a save-as-new request
            // apart from a plain save.
            ThreeDExpEventArgs args = mSaveAsNew ? new ThreeDExpEventArgs(id.SaveRequest, (string)cSpace.SelectedItem, tFileName.Text, "new")
                : new ThreeDExpEventArgs(id.SaveRequest, (string)cSpace.SelectedItem, tFileName.Text);
            OnSave?.Invoke(this, args);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            OnCancel?.Invoke(this, new ThreeDExpEventArgs(id.UserLoggedOutFile));
        }
    }
}
