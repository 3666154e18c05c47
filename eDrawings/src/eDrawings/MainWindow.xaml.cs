/*
 * Hosts one tab per open document, each holding a SceneMain, beside side panels that follow the
 * selected tab. OpenDocument gets the document from the shared engine application and selects a
 * new tab for it; that selection change makes the scene active and hands the document to every
 * panel. Closing runs from eTabControl.RemoveTabItem into CloseDocument, which closes child tabs,
 * detaches the panels and closes the document in the engine. A static list of all main windows
 * lets tab lookup and menu toggles reach every window.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IEdw;
using WPFRes;

namespace eDrawings
{
    /// <summary>
    /// The main window: a tab for each open document and the side panels, which follow the
    /// document of the selected tab.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each window adds itself in its constructor and removes itself in OnClosed; string
        /// lookups read its first entry.
        /// </summary>
        public static ObservableCollection<MainWindow> mainWindowCollection = new ObservableCollection<MainWindow>();

        private static MultipleInstanceSDIApplication App
        {
            get { return MultipleInstanceSDIApplication.CurrentApplication; }
        }

        private SceneMain mActiveScene;
        /// <summary>
        /// Returned by DocProps while no scene is active, so callers get an object with all flags
        /// false instead of null.
        /// </summary>
        private readonly DocProperties mNoDocProps = new DocProperties();

        public MainWindow()
        {
            new WpfResourceLoader(this);
            InitializeComponent();
            mainWindowCollection.Add(this);
            threeDViews.AddEventHandlers();
            measure.AddEventHandlers();
        }

        public IEdw_Doc Doc { get { return mActiveScene == null ? null : mActiveScene.Doc; } }
        public E_NET.E_NET_View GetView { get { return mActiveScene == null ? null : mActiveScene.View; } }
        public DocProperties DocProps { get { return mActiveScene == null ? mNoDocProps : mActiveScene.DocProps; } }
        /// <summary>
        /// Set once a 3D or standard view was applied: the next drag or reset clears the pick.
        /// </summary>
        public bool Do3DViewReset { get; set; }
        public bool HasExplodes { get; set; }

        public static eTabItem GetTab(int docId)
        {
            // Searches the tabs of every main window, so a document open in another window is
            // found too; returns null when no tab holds that document ID.
            return mainWindowCollection.SelectMany(w => w.mainTabControl.GetItems()).FirstOrDefault(t => t.mSceneWindow.Doc.ID == docId);
        }

        public void ExitApp()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Opens a model in a new tab; shownPath, parent and attachment id are given for an
        /// attachment extracted to a temporary file.
        /// </summary>
        public void OpenDocument(string path, string shownPath = null, IEdw_Doc parentDoc = null, int attachmentId = -1)
        {
            IEdw_Doc doc;
            try
            {
                // If the engine throws, the error is shown with the path and message and no tab is
                // created.
                doc = App.edwapp.OpenDocument(path, shownPath, parentDoc, attachmentId);
            }
            catch (Exception ex)
            {
                EModelMessageBox.Show(App.GetResourceString(ResourceStrings.errorFileOpenFail) + "\n" + path + "\n" + ex.Message, "eDrawings", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Selecting the new tab fires mainTabControl_SelectionChanged, which gives the
            // document to the panels.
            eTabItem tab = new eTabItem(new SceneMain(this, doc));
            mainTabControl.Items.Add(tab);
            mainTabControl.SelectedItem = tab;
        }

        public void OpenTempFile(string tempPath, string shownPath, IEdw_Doc parentDoc, int attachmentId)
        {
            OpenDocument(tempPath, shownPath, parentDoc, attachmentId);
        }

        private void mainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs and panels; only the tab control's own change may switch the active scene.
            if (e.OriginalSource != mainTabControl)
            {
                return;
            }
            eTabItem tab = mainTabControl.SelectedItem as eTabItem;
            mActiveScene = tab == null ? null : tab.mSceneWindow;
            sidePane.IsEnabled = mActiveScene != null;
            // With no tab selected the side pane is disabled, the attachments toggle is turned off
            // and the remaining panels are cleared.
            if (mActiveScene == null)
            {
                markup.theDoc = null;
                tAttachments.IsChecked = false;
                tAttachments.IsEnabled = false;
                SetOtherPanels(null);
                return;
            }
            IEdw_Doc doc = mActiveScene.Doc;
            E_NET.E_NET_View view = mActiveScene.View;
            App.edwapp.SetActiveDocument(doc);
            markup.theDoc = doc;
            threeDExperience.SetDocument(doc);
            // A document's first selection gives it to the panels; later ones switch back to it.
            if (!mActiveScene.PanelsSet)
            {
                mActiveScene.PanelsSet = true;
                threeDViews.SetDocument(doc);
                // The attachments panel's return value enables or disables its toggle.
                tAttachments.IsEnabled = attachments.SetDocument(doc, view);
                measure.SetDocumentAndView(doc, view);
                moveComponents.SetDocument(doc);
            }
            else
            {
                threeDViews.SwitchDataContext(doc);
                tAttachments.IsEnabled = attachments.SwitchDataContext(doc, view);
                measure.SwitchDataContext(doc, view);
                moveComponents.SwitchDataContext(doc);
            }
            threeDViewsPane.Visibility = DocProps.Has3DViews ? Visibility.Visible : Visibility.Collapsed;
            if (!tAttachments.IsEnabled)
            {
                // A disabled toggle is also unchecked, so it is never left on for a document that
                // cannot use it.
                tAttachments.IsChecked = false;
            }
            SetOtherPanels(doc);
        }

        void SetOtherPanels(IEdw_Doc doc)
        {
            configs.SetDocument(doc);
            namedviews.SetDocument(doc);
            annotations.SetDocument(doc);
            animations.SetDocument(doc);
            explodes.SetDocument(doc);
            // Parts use model break views and other documents use explode views; HasExplodes is
            // true when the panel used lists at least one entry. The model break panel is
            // refreshed exactly once in each case: here for a part, and below otherwise, with null
            // when there is no document.
            HasExplodes = doc != null && (doc.isPart ? modelbreakviews.SwitchConfig(doc) : explodes.SwitchConfig());
            if (doc == null || !doc.isPart)
            {
                modelbreakviews.SwitchConfig(doc);
            }
        }

        /// <summary>
        /// After the configuration changed: the 3D views and the explode or model break views
        /// follow it.
        /// </summary>
        public void ConfigurationChanged()
        {
            // Requires an open document with an active configuration, since Doc and ActiveConfig
            // are dereferenced directly; it runs after Configurations has activated a new one.
            threeDViews.Reset3dViews();
            threeDViews.Has3DViewDataInActiveConfig(Doc, Doc.GetConfigMgr().ActiveConfig.Has3dViews);
            HasExplodes = Doc.isPart ? modelbreakviews.SwitchConfig(Doc) : explodes.SwitchConfig();
        }

        /// <summary>
        /// Closes the document of a tab, and with closeChildren the attachments opened from it.
        /// </summary>
        public void CloseDocument(eTabItem tab, bool closeChildren)
        {
            IEdw_Doc doc = tab.mSceneWindow.Doc;
            if (closeChildren)
            {
                // ToList copies the children first. RemoveTabItem hands each tab to its own
                // window's CloseDocument with closeChildren true, so attachments of attachments
                // close too; a child without a tab is skipped.
                foreach (IEdw_Doc child in doc.ChildDocs.ToList())
                {
                    mainTabControl.RemoveTabItem(GetTab(child.ID), true);
                }
            }
            // Only when the closing tab is the active one are the panels pointed at no document;
            // in every case their data for this document is removed afterwards.
            if (tab.mSceneWindow == mActiveScene)
            {
                threeDViews.SetDocument(null);
                attachments.SetDocument(null, null);
                measure.SetDocumentAndView(null, null);
                moveComponents.SetDocument(null);
            }
            threeDViews.RemoveDocument(doc);
            attachments.RemoveDocument(doc);
            measure.RemoveDocument(doc, tab.mSceneWindow.View);
            moveComponents.RemoveDocument(doc);
            // The scene leaves the static scene list and the engine closes the document before the
            // tab is removed, so any selection change caused by the removal activates a remaining
            // tab.
            SceneMain.SceneCollection.Remove(tab.mSceneWindow);
            App.edwapp.CloseDocument(doc);
            mainTabControl.Items.Remove(tab);
        }

        private void FileOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "eDrawings (*.easm;*.eprt;*.edrw;*.sldasm;*.sldprt;*.slddrw)|*.easm;*.eprt;*.edrw;*.sldasm;*.sldprt;*.slddrw";
            dialog.Multiselect = true;
            if (dialog.ShowDialog(this) == true)
            {
                foreach (string path in dialog.FileNames)
                {
                    // Each chosen file opens in its own tab; a file that fails shows its error and
                    // the loop goes on with the rest.
                    OpenDocument(path);
                }
            }
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // With no selected tab the cast gives null and nothing happens; otherwise the
            // attachments opened from the document close with it.
            mainTabControl.RemoveTabItem(mainTabControl.SelectedItem as eTabItem, true);
        }

        /// <summary>
        /// Opens the 3D print marketplace for the active model.
        /// </summary>
        private void PrintMarketplace_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            LoginDialog dialog = new LoginDialog();
            dialog.FullFileName = Doc.FilenameAndPath();
            dialog.ViewMgr = Doc.GetViewingMgr();
            Window window = new Window { Owner = this, Width = 900, Height = 900, Title = Path.GetFileName(Doc.FilenameAndPath()) };
            window.Content = new System.Windows.Forms.Integration.WindowsFormsHost { Child = dialog };
            window.Closed += delegate { dialog.Dispose(); };
            window.Show();
        }

        private void HasDocument_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = mActiveScene != null;
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            ExitApp();
        }

        /// <summary>
        /// Enables the platform menu items that need a signed-in user, in every main window.
        /// </summary>
        public static void ToggleAll3DExpMenuState(bool enable)
        {
            foreach (MainWindow window in mainWindowCollection)
            {
                window.m3DESave.IsEnabled = enable;
                window.m3DESaveAs.IsEnabled = enable;
                window.m3DELaunch3DD.IsEnabled = enable;
                window.m3DESignOut.IsEnabled = enable;
            }
        }

        private void Cloud_Open_Click(object sender, RoutedEventArgs e)
        {
            _3DExperienceHostWindow win = _3DExperienceHostWindow.Get3DExpWindow();
            win.DoAutoLogin();
            // The login state is read after DoAutoLogin; when it is false the splash screen is
            // shown with opening as the intent after it.
            if (_3DExperienceHostWindow.IsLoggedIn)
            {
                win.ShowOpenDialog();
            }
            else
            {
                win.ShowSplashScreenDialog(eDrawings3DExperience.IntentAfterSplashScreen.eOpen);
            }
        }

        private void Cloud_Save_Click(object sender, RoutedEventArgs e)
        {
            _3DExperienceHostWindow win = _3DExperienceHostWindow.Get3DExpWindow();
            win.FileToSave = Doc == null ? "" : Doc.FilenameAndPath();
            if (sender == m3DESaveAs)
            {
                win.ShowSaveAsNewDialog();
            }
            else
            {
                win.ShowSaveDialog();
            }
        }

        private void Cloud_Dashboard_Click(object sender, RoutedEventArgs e)
        {
            _3DExperienceHostWindow.Get3DExpWindow().Open3DDashboard();
        }

        private void Cloud_SignOut_Click(object sender, RoutedEventArgs e)
        {
            _3DExperienceHostWindow.Get3DExpWindow().ShowLogOffMessage();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Removing this window keeps GetTab, the menu toggles and string lookups from reaching
            // it once it is closed.
            mainWindowCollection.Remove(this);
            base.OnClosed(e);
        }
    }
}
