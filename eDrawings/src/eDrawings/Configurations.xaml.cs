/*
 * Shows the configurations and the active configuration's display states, and activates whichever
 * the user picks. Fill reloads both lists from the engine with mFilling set. A configuration
 * change also tells the main window, so its panels follow.
 */
using System.Windows;
using System.Windows.Controls;
using IEdw;

namespace eDrawings
{
    /// <summary>
    /// Where the user switches the configuration and display state of the document.
    /// </summary>
    public partial class Configurations : UserControl
    {
        IEdw_Doc theDoc;
        /// <summary>
        /// True only inside Fill, so the selection changes caused by its assignments do not call
        /// setConfig or setDisplayState again.
        /// </summary>
        bool mFilling;

        public Configurations()
        {
            InitializeComponent();
        }

        public void SetDocument(IEdw_Doc doc)
        {
            theDoc = doc;
            Fill();
        }

        void Fill()
        {
            // Read before the lists are replaced; with no active configuration the display state
            // list stays empty.
            IEdw_Config active = theDoc == null ? null : theDoc.GetConfigMgr().ActiveConfig;
            mFilling = true;
            ConfigList.ItemsSource = theDoc == null ? null : theDoc.GetConfigMgr().Configs;
            ConfigList.SelectedItem = active;
            DisplayStateList.ItemsSource = active == null ? null : active.DisplayStates;
            DisplayStateList.SelectedItem = active == null ? null : active.ActiveDisplayState;
            mFilling = false;
        }

        public void setConfig(string name)
        {
            // When activation fails nothing is refilled and the main window is not told.
            if (theDoc == null || !theDoc.GetConfigMgr().ActivateConfig(name))
            {
                return;
            }
            Fill();
            ((MainWindow)Window.GetWindow(this)).ConfigurationChanged();
        }

        public void setDisplayState(string name)
        {
            if (theDoc != null && theDoc.GetConfigMgr().ActivateDisplayState(name))
            {
                // Unlike setConfig, a display state change only refills the lists.
                Fill();
            }
        }

        private void ConfigList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mFilling && ConfigList.SelectedItem != null)
            {
                setConfig(((IEdw_Config)ConfigList.SelectedItem).Name);
            }
        }

        private void DisplayStateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!mFilling && DisplayStateList.SelectedItem != null)
            {
                setDisplayState((string)DisplayStateList.SelectedItem);
            }
        }
    }
}
