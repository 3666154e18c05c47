/*
 * Offers to download an appearance archive and then runs the whole transfer from one click.
 * NextButton_Click hides this window, asks for a folder, starts an asynchronous download into it
 * and blocks on a progress dialog. When the download completes, a BackgroundWorker extracts the
 * archive next to it, updating the dialog through the Dispatcher. The flags are shared between the
 * UI thread and the worker: a cancelled dialog sets mUnzippingInterrupted, which stops extraction
 * after the current entry. Callers read SWMaterialSelectedFolder and CheckFailed after the window
 * closes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Interaction logic for SWMaterialCheck.xaml 
    /// </summary>
    public partial class SWMaterialCheck : ModalDlgInterface
    {
        private WebClient SWMaterialWebClient = new WebClient();

        private const string RemoteUri = "https://www.solidworks.com/plugins/edrawings/download.cfm?Release=LATEST&Type=APPEAR&Lang=All";
        private const string RemoteFileName = @"\SWAppearances_2020.zip";
        public string SWMaterialSelectedFolder = "";
        /// <summary>
        /// Stays true unless extraction reaches its end, so cancelling, a failed download or an
        /// interrupted unzip all leave it true.
        /// </summary>
        public bool CheckFailed = true;

        private eProgressBarDlg SWMaterialProgressBarDlg;
        private eFolderBrowser SWMaterialFolderBrowser;

        private bool mUnzippingInterrupted, mDownloadFinished;
        private BackgroundWorker mBackgroundWorker;

        public SWMaterialCheck()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The parameterless base constructor already centres on the owner; this supplies the
            // application's main window as that owner.
            Owner = Application.Current.MainWindow;
        }

        private void LaterButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            SWMaterialFolderBrowser = new eFolderBrowser();
            if (SWMaterialFolderBrowser.ShowDlg() == true)
            {
                SWMaterialProgressBarDlg = new eProgressBarDlg();
                SWMaterialProgressBarDlg.ProgressBarWidget.Value = 0;
                SWMaterialProgressBarDlg.ProgressBarWidget.Minimum = 0;
                SWMaterialProgressBarDlg.ProgressBarWidget.Maximum = 100;
                SWMaterialProgressBarDlg.ProgressBarTitle.Text = this.FindResource("textDownloading") as string;
                mDownloadFinished = false;

                // The file name constant starts with a backslash, so it can be appended straight
                // to the chosen folder path.
                string localPath = SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName;

                SWMaterialWebClient.DownloadProgressChanged += wc_DownloadProgressChanged;
                SWMaterialWebClient.DownloadFileCompleted += wc_DownloadFileCompleted;

                SWMaterialWebClient.DownloadFileAsync(new Uri(RemoteUri), localPath);

                // The progress dialog stays modal for both phases, download and unzip, because the
                // completion handler reuses it for extraction.
                if (SWMaterialProgressBarDlg.ShowDlg() == false)
                {
                    // The download is cancelled only if it has not yet finished; once finished,
                    // setting the flag is enough to stop the worker.
                    if (!mDownloadFinished)
                    {
                        SWMaterialWebClient.CancelAsync();
                    }
                    mUnzippingInterrupted = true;
                }
            }
                      
            Close();
        }

        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            //// if Cancel Clicked ////
            if (e.Cancelled || e.Error != null)
            {
                // A cancelled or failed download deletes any partial archive, and the unzip phase
                // never starts.
                if (File.Exists(SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName))
                {
                    File.Delete(SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName);
                }
                return;
            }

            mDownloadFinished = true;
            mUnzippingInterrupted = false;
            SWMaterialProgressBarDlg.ProgressBarTitle.Text = this.FindResource("textUnzipping") as string;
            SWMaterialProgressBarDlg.ProgressBarWidget.Value = 0;
            // Extraction runs on a worker thread so the modal progress dialog keeps responding and
            // its cancel button can set the interrupt flag.
            mBackgroundWorker = new BackgroundWorker();
            mBackgroundWorker.DoWork += MBackgroundWorker_DoWork;
            mBackgroundWorker.RunWorkerAsync();
        }
        private void MBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UnzipDownloadedFile();
        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SWMaterialProgressBarDlg.ProgressBarWidget.Value = e.ProgressPercentage;
            string textFinished = this.FindResource("textFinished") as string;
            // Sizes are divided by 1,000,000 and rounded, so 2,600,000 of 48,200,000 bytes shows
            // "3 MB / 48 MB".
            string downLoadProgress = Math.Round((e.BytesReceived / 1000000.00), 0) + " MB / " + Math.Round((e.TotalBytesToReceive / 1000000.00), 0) + " MB " + textFinished;
            SWMaterialProgressBarDlg.ProgressBarMessage.Text = downLoadProgress;
        }

        private void UnzipDownloadedFile()
        {
            string destinationPath = SWMaterialFolderBrowser.SelectedFolderPath + "\\SWAppearance2020";       
            // The resource is fetched through the Dispatcher because this method runs on the
            // worker thread.
            string finished = Dispatcher.Invoke(() => this.FindResource("textFinished") as string);

            //// Unzip file with progressbar ////
            using (ZipArchive archive = ZipFile.OpenRead(SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName))
            {
                int unzipCount = 1;
                // Each entry advances the bar by an equal share; with 40 entries each one adds
                // 2.5, so the third entry shows (int)7.5 = 7. For an empty archive the division
                // gives infinity, but the loop body never runs.
                float percent = 100.00f / archive.Entries.Count;

                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string unzippedPath = Path.GetFullPath(Path.Combine(destinationPath, entry.FullName));
                    // Entries whose resolved path falls outside the destination folder are
                    // skipped, so extraction stays inside it.
                    if (unzippedPath.StartsWith(destinationPath, StringComparison.Ordinal))
                    {
                        // Ensures that we do not zip onto files.
                        // This will not work with files like ".01".
                        if (Path.HasExtension(unzippedPath))
                        {
                            // Entries without an extension, such as directory entries, are not
                            // extracted; parent folders are created on demand for the ones that
                            // are.
                            if (!Directory.Exists(Path.GetDirectoryName(unzippedPath)))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(unzippedPath));
                            }
                            entry.ExtractToFile(unzippedPath, true);
                        }
                    }

                    // The flag is checked after each entry, so a cancel stops the loop before any
                    // further entry is written.
                    if (mUnzippingInterrupted)
                    {
                        return;
                    }

                    int percentToDownload = (int)(unzipCount * percent);
                    Dispatcher.Invoke(new Action(() =>
                    {
                        SWMaterialProgressBarDlg.ProgressBarWidget.Value = percentToDownload;
                        SWMaterialProgressBarDlg.ProgressBarMessage.Text = percentToDownload + " % " + finished;
                    }));

                    unzipCount++; // for ProgressBar
                }
            }


            // Set Complete with progressbar ////
            Dispatcher.Invoke(new Action(() =>
            {
                // Reached only when every entry was processed; this is the only place where
                // CheckFailed becomes false and the selected folder is published.
                SWMaterialProgressBarDlg.ProgressBarWidget.Visibility = Visibility.Hidden;
                SWMaterialSelectedFolder = SWMaterialFolderBrowser.SelectedFolderPath;
                CheckFailed = false;
                SWMaterialProgressBarDlg.ProgressBarMessage.Text = (this.FindResource("textSWMaterialSetupComplete") as string) + ".";
                SWMaterialProgressBarDlg.ProgressBarTitle.Text = this.FindResource("textComplete") as string;
                SWMaterialProgressBarDlg.eProgressBarCancel.Content = this.FindResource("textFinish") as string;

            }));

            // The downloaded archive is removed once its contents have been extracted.
            if (File.Exists(SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName))
            {
                File.Delete(SWMaterialFolderBrowser.SelectedFolderPath + RemoteFileName);
            }

            return;
        }
    }
}
