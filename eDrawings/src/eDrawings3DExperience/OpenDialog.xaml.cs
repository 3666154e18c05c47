/*
 * Lists the platform's objects found by a search, with previews, and turns the user's choices into
 * events that carry an id and string args. Search, Open, Delete and Close raise Search, Open,
 * DeleteObject and CloseDialog. The list is filled through ClearCS, AddToCSFiles for each object
 * and UpdateSearchTally, and UpdatePreviews later swaps in previews that arrive afterwards. Search
 * and Open disable all three buttons and nothing here enables them again, so EnableButtons must be
 * called once the request is finished.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using _3DExp;

namespace eDrawings3DExperience
{
    /// <summary>
    /// Search of the platform's objects, with their previews; opens or deletes the one picked.
    /// </summary>
    public partial class OpenDialog : UserControl
    {
        /// <summary>
        /// Index 0 of the space list; when left selected, it is sent as the space name just like a
        /// real space.
        /// </summary>
        const string AllSpaces = "All Collaborative Spaces";

        public event EventHandler<ThreeDExpEventArgs> Search;
        public event EventHandler<ThreeDExpEventArgs> Open;
        public event EventHandler<ThreeDExpEventArgs> CloseDialog;
        public event EventHandler<ThreeDExpEventArgs> DeleteObject;

        /// <summary>
        /// Bound as the list's ItemsSource, so adding or clearing rows updates the list at once.
        /// </summary>
        private readonly ObservableCollection<FileRow> mRows = new ObservableCollection<FileRow>();

        public OpenDialog()
        {
            InitializeComponent();
            lFiles.ItemsSource = mRows;
        }

        /// <summary>
        /// One object in the list.
        /// </summary>
        public class FileRow : INotifyPropertyChanged
        {
            private BitmapImage mPreview;

            /// <summary>
            /// Title, Space, Modified and Status read Info by key on every get and raise no change,
            /// so only Preview refreshes on its own.
            /// </summary>
            public SWFileInfoWrapper Info { get; set; }
            public string Title { get { return Info.GetProperty("title"); } }
            public string Space { get { return Info.GetProperty("collabspace"); } }
            /// <summary>
            /// Joins the two values with a single space, for example a date followed by a time.
            /// </summary>
            public string Modified { get { return Info.GetProperty("_LMdate") + " " + Info.GetProperty("_LMtime"); } }
            public string Status { get { return Info.GetProperty("_SyncStatus"); } }

            public BitmapImage Preview
            {
                get { return mPreview; }
                set
                {
                    mPreview = value;
                    // Lets a preview set after the row is already listed replace the empty image
                    // on screen.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Preview"));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        public void EnableButtons() { SetButtons(true); }
        public void DisableButtons() { SetButtons(false); }

        void SetButtons(bool enable)
        {
            bSearch.IsEnabled = bOpen.IsEnabled = bDelete.IsEnabled = enable;
        }

        public void ClearCS()
        {
            mRows.Clear();
        }

        public void AddToCSFiles(SWFileInfoWrapper swfi)
        {
            FileRow row = new FileRow { Info = swfi };
            // The preview is null when the file is not there yet, and the row then shows no image
            // until UpdatePreviews finds one.
            row.Preview = LoadPreview(swfi.GetProperty("_PreviewImageFile"));
            mRows.Add(row);
        }

        public void UpdateSearchTally()
        {
            // Counts the rows listed now, so three added rows give "3 found", and it clears the
            // initial prompt.
            tTally.Text = mRows.Count + " found";
            tMessage.Text = "";
        }

        /// <summary>
        /// Shows the preview each listed object now has.
        /// </summary>
        public void UpdatePreviews(SWFileInfoWrapper[] files)
        {
            foreach (FileRow row in mRows)
            {
                // Rows are matched by equal "oid" values; a row with no match keeps its preview,
                // and among duplicates the first file wins.
                SWFileInfoWrapper file = files.FirstOrDefault(f => f.GetProperty("oid") == row.Info.GetProperty("oid"));
                if (file != null)
                {
                    row.Preview = LoadPreview(file.GetProperty("_PreviewImageFile"));
                }
            }
        }

        static BitmapImage LoadPreview(string path)
        {
            // A missing or empty path gives null rather than an exception during loading.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            // The path must be absolute for this Uri constructor.
            image.UriSource = new Uri(path);
            image.EndInit();
            return image;
        }

        public void SetCollaborativeSpaces(ref string[] spaces)
        {
            // A null array leaves only the all-spaces entry; the ref argument is never written.
            cSpace.ItemsSource = new[] { AllSpaces }.Concat(spaces ?? new string[0]).ToList();
            // Selecting index 0 ensures that Search always has a space to send.
            cSpace.SelectedIndex = 0;
        }

        public void DisplayInitialMessage()
        {
            tMessage.Text = "Type part of a title, pick a space and search.";
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            DisableButtons();
            // The args are, in order, the title text, the space name and the content of the chosen
            // type item.
            Search?.Invoke(this, new ThreeDExpEventArgs(id.SearchRequest, tTitle.Text, (string)cSpace.SelectedItem,
                ((ComboBoxItem)cType.SelectedItem).Content as string));
        }

        FileRow Picked { get { return lFiles.SelectedItem as FileRow; } }

        /// <summary>
        /// With nothing picked, no event is raised and the buttons stay enabled.
        /// </summary>
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            if (Picked != null)
            {
                DisableButtons();
                Open?.Invoke(this, new ThreeDExpEventArgs(id.FileOpenRequest, Picked.Info.GetProperty("oid")));
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (Picked != null)
            {
                // Unlike Open, Delete leaves the buttons enabled.
                DeleteObject?.Invoke(this, new ThreeDExpEventArgs(id.FileDeleteRequest, Picked.Info.GetProperty("oid")));
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog?.Invoke(this, new ThreeDExpEventArgs(id.UserLoggedOutFile));
        }
    }
}
