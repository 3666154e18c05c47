/*
 * Lists a localized play-all entry followed by the document's animation names, and plays or stops
 * the selected entry. Play records in Data whether entry 0, the standard views, was chosen, so
 * Stop calls the same manager that started.
 */
using System.Linq;
using System.Windows.Controls;

namespace eDrawings
{
    /// <summary>
    /// Plays the standard views one after another (first entry) or one of the model's
    /// animations.
    /// </summary>
    public partial class Animations : UserControl
    {
        IEdw.IEdw_Doc theDoc;

        public Animations()
        {
            InitializeComponent();
            Data = new AnimationData();
        }

        public AnimationData Data { get; private set; }

        public void SetDocument(IEdw.IEdw_Doc doc)
        {
            theDoc = doc;
            Data = new AnimationData();
            // A null document clears the list; animation i sits at list index i+1.
            List_Animations.ItemsSource = doc == null ? null
                : new[] { (string)FindResource("tooltipPlayAnimations") }.Concat(doc.GetAnimationMgr().Animations).ToList();
        }

        private void bPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (theDoc == null || List_Animations.SelectedIndex < 0)
            {
                return;
            }
            Data.StandardViewsSelected = List_Animations.SelectedIndex == 0;
            if (Data.StandardViewsSelected)
            {
                theDoc.GetViewingMgr().ViewsPlay();
            }
            else
            {
                // Minus one skips the prepended entry: list index 3 plays animation 2.
                theDoc.GetAnimationMgr().Play(List_Animations.SelectedIndex - 1);
            }
            Data.IsPlaying = true;
        }

        private void bStop_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // SetDocument replaces Data with IsPlaying false, so Stop after a document change does
            // nothing until Play runs again.
            if (theDoc == null || !Data.IsPlaying)
            {
                return;
            }
            if (Data.StandardViewsSelected)
            {
                theDoc.GetViewingMgr().ViewsStop();
            }
            else
            {
                theDoc.GetAnimationMgr().Stop();
            }
            Data.IsPlaying = false;
        }
    }
}
