/*
 * Lists the saved 3D views of the shown document in a list box and applies the one the user picks.
 * Selecting an item switches the main window's configuration and display state, refreshes explode
 * or model break state, stops a playing animation, applies the view and checks the annotation
 * views it lists, then sets the window's Do3DViewReset flag. DragEnd and Reset3dViews read that
 * flag to clear the selection after the model is moved, so the same view can be picked again. Each
 * document's list data is cached in a dictionary so SwitchDataContext can restore it, and the
 * show-all toggle rebuilds that cached data with the toggle's state.
 */
namespace eDrawings
{
    using IEdw;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for _3DViews.xaml
    /// </summary>
    public partial class _3DViews : UserControl
    {
        /// <summary>
        /// Document whose views are listed; null after SetDocument(null). Handlers compare it with
        /// the main window's Doc so events for a document that is not shown are ignored.
        /// </summary>
        IEdw_Doc theDoc;
        /// <summary>
        /// Cached list data per document. SetDocument adds an entry only when the document has 3D
        /// views, rebuilds replace it, and RemoveDocument drops it; rebuilds skip documents with no
        /// entry.
        /// </summary>
        Dictionary<IEdw_Doc, object> DataContextDictionary;
        /// <summary>
        /// Show-all state read from the registry once at construction and applied to each newly set
        /// document that has two or more configurations.
        /// </summary>
        bool m_ShowAllButtonCheckStatus;

        /// <summary>
        /// Called by the 3D views manager when a drag ends. It acts only when the last selection
        /// applied a view (Do3DViewReset true); clearing the list selection lets the user pick the
        /// same view again, since SelectionChanged fires only when the selection changes.
        /// </summary>
        public void DragEnd()
        {
            MainWindow mainWnd = (MainWindow)Window.GetWindow(this);

            if (mainWnd.Doc != theDoc)
            {
                return;
            }

            if (mainWnd.Do3DViewReset)
            {
                List_3DViews.SelectedIndex = -1;

                if (mainWnd.namedviews.NamedViewsList.SelectedItem != null)
                {
                    // A named view selection is cleared only when its node is marked Active; the
                    // cast expects every item to be a NamedViewNode.
                    if ((mainWnd.namedviews.NamedViewsList.SelectedItem as NamedViewNode).Active)
                    {
                        mainWnd.namedviews.NamedViewsList.SelectedIndex = -1;
                    }
                }

                // Cleared so later drags leave the selections alone until another view is applied.
                mainWnd.Do3DViewReset = false;
            }
        }

        /// <summary>
        /// Same clearing as DragEnd when a view was applied. Then, if nothing is selected, the list
        /// is rebuilt with the current show-all state and cached for the document.
        /// </summary>
        public void Reset3dViews()
        {
            MainWindow mainWnd = (MainWindow)Window.GetWindow(this);

            if (mainWnd.Doc != theDoc)
            {
                return;
            }

            if (mainWnd.Do3DViewReset)
            {
                List_3DViews.SelectedIndex = -1;

                if (mainWnd.namedviews.NamedViewsList.SelectedItem != null)
                {
                    if ((mainWnd.namedviews.NamedViewsList.SelectedItem as NamedViewNode).Active)
                    {
                        mainWnd.namedviews.NamedViewsList.SelectedIndex = -1;
                    }
                }

                mainWnd.Do3DViewReset = false;
            }

            // A view is still selected, so the current list is kept as it is.
            if (List_3DViews.SelectedIndex >= 0 && List_3DViews.SelectedItem != null)
            {
                return;
            }

            if (DataContextDictionary != null && theDoc != null)
            {
                if (DataContextDictionary.ContainsKey(theDoc))
                {
                    // IsChecked == true treats an indeterminate (null) toggle as off. Only
                    // documents already in the cache are rebuilt.
                    List_3DViews.DataContext = new _3DViewsData(theDoc, this, tShowAll.IsChecked == true);
                    DataContextDictionary[theDoc] = List_3DViews.DataContext;
                    No3dViews.DataContext = List_3DViews.DataContext;
                }
            }
        }

        public void Has3DViewDataInActiveConfig(IEdw_Doc doc, bool has3DViews)
        {
            // Only the current document's list data is updated; cached data of other documents
            // keeps its old value.
            if (((_3DViewsData)List_3DViews.DataContext) != null && theDoc == doc)
                ((_3DViewsData)List_3DViews.DataContext).Has3dviewsInActiveConfig = has3DViews;
        }

        public _3DViews()
        {
            InitializeComponent();
            DataContextDictionary = new Dictionary<IEdw_Doc, object>();
            // The registry value is read once here and reused for every later SetDocument call.
            m_ShowAllButtonCheckStatus = GetShowAllButtonCheckStatusRegistryValue();
        }

        /// <summary>
        /// Each call adds another subscription, so calls should be paired with RemoveEventHandlers.
        /// </summary>
        public void AddEventHandlers()
        {
            List_3DViews.SelectionChanged += List_3DViews_SelectionChanged;
            List_3DViews.PreviewMouseDoubleClick += List_3DViews_PreviewMouseDoubleClick;
        }

        public void RemoveEventHandlers()
        {
            List_3DViews.SelectionChanged -= List_3DViews_SelectionChanged;
            List_3DViews.PreviewMouseDoubleClick -= List_3DViews_PreviewMouseDoubleClick;
        }

        void List_3DViews_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Keep double click up handled by the listbox to reset the view
            e.Handled = true;
        }

        void List_3DViews_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deselection, as done by DragEnd and Reset3dViews, arrives here with index -1 and is
            // ignored.
            if (((ListBox)e.OriginalSource).SelectedIndex == -1 || ((ListBox)e.OriginalSource).SelectedItem == null)
                return;

            if (theDoc == null)
            {
                return;
            }

            IEdw_3DViewsMgr m_pView = theDoc.Get3DViewsMgr();
            if (m_pView == null)
            {
                return;
            }

            ListBox lB = (ListBox) e.OriginalSource;
            if (lB == null)
            {
                return;
            }

            _3DViewsNode node = new _3DViewsNode();

            if (node == null)
            {
                return;
            }

            node = (_3DViewsNode)lB.SelectedItem;

            if (node == null)
            {
                return;
            }

            if(node != null)
            {
                MainWindow  mainWnd = (MainWindow)Window.GetWindow(this);

                if (mainWnd == null)
                {
                    return;
                }

                // Held false while the view is being applied and set true at the end, so DragEnd
                // and Reset3dViews clear the selection only after a completed apply.
                mainWnd.Do3DViewReset = false;

                if (mainWnd.configs == null)
                {
                    return;
                }

                // Configuration and display state for the chosen view index come from the manager
                // and are applied before Set3dView below.
                mainWnd.configs.setConfig(m_pView.GetConfigToShow(node._3dViewIndex));
                mainWnd.configs.setDisplayState(m_pView.GetDisplayStateToShow(node._3dViewIndex));
                // For assemblies the explode list is switched to the new configuration, for parts
                // the model break view list is; the returned flag sets HasExplodes.
                if (theDoc.isAssembly)
                {
                    if (mainWnd.explodes != null)
                        mainWnd.HasExplodes = mainWnd.explodes.SwitchConfig();
                }

                if (theDoc.isPart)
                {
                    if (mainWnd.modelbreakviews != null)
                        mainWnd.HasExplodes = mainWnd.modelbreakviews.SwitchConfig(theDoc);
                }

                // If annotations, animations or animation data is missing, the method returns
                // before Set3dView, so the view itself is not applied.
                if (mainWnd.annotations == null)
                {
                    return;
                }

                mainWnd.annotations.ResetAnnotations();

                if (mainWnd.animations == null)
                {
                    return;
                }

                if (mainWnd.animations.Data == null)
                {
                    return;
                }

                // A playing animation is stopped first: with standard views selected only the
                // viewing manager stops; otherwise both managers stop, but only when an animation
                // item is selected. IsPlaying is cleared in both cases.
                if (mainWnd.animations.Data.IsPlaying)
                {
                    if (!mainWnd.animations.Data.StandardViewsSelected)
                    {
                        if (mainWnd.animations.List_Animations != null)
                        {
                            if (mainWnd.animations.List_Animations.SelectedIndex != -1 && mainWnd.animations.List_Animations.SelectedItem != null && mainWnd.animations.List_Animations.SelectedIndex >= 0)
                            {
                                IEdw_ViewingMgr viewMgr = theDoc.GetViewingMgr();
                                if(viewMgr != null)
                                    viewMgr.ViewsStop();

                                IEdw_AnimationMgr animMgr = theDoc.GetAnimationMgr();
                                if(animMgr != null)
                                    animMgr.Stop();
                            }
                        }
                    }
                    else
                    {
                        IEdw_ViewingMgr viewMgr = theDoc.GetViewingMgr();
                        if (viewMgr != null)
                            viewMgr.ViewsStop();
                    }

                    mainWnd.animations.Data.IsPlaying = false;
                }

                m_pView.Set3dView(node._3dViewIndex);

                if (mainWnd.annotations.TopAnnotViews != null && mainWnd.annotations.TopAnnotViews.DataContext != null)
                {
                    TopLevelAnnotationData data = (TopLevelAnnotationData)mainWnd.annotations.TopAnnotViews.DataContext;
                    if (data != null && data.AnnotData != null && data.AnnotData.Customers != null)
                    {
                        // Checks every annotation view whose id the chosen view lists; unlisted
                        // items keep their state. E.g. ids {3, 7} with items 3, 5 and 7 checks 3
                        // and 7 and leaves 5 as it was.
                        foreach (CheckedListItem<Customer> item in data.AnnotData.Customers)
                        {
                            foreach (int annotId in m_pView.GetAnnotIdsToShow(node._3dViewIndex))
                            {
                                // If Annotation Id matches set annotation to checked
                                if (item != null && annotId == item.Item.AnnotViewID)
                                    item.IsChecked = true;
                            }
                        }
                    }
                }

                // Arms DragEnd and Reset3dViews to clear this selection when the model is next
                // moved.
                mainWnd.Do3DViewReset = true;
            }
        }

        /// <summary>
        /// Called by the 3D views manager: sets Active on every explode whose name equals explName
        /// and leaves the others as they are. It expects the explode list and its data to exist.
        /// </summary>
        public void ExplodeSelection(string explName)
        {
            MainWindow  mainWnd = (MainWindow)Window.GetWindow(this);

            foreach (ExplodeNode item in ((ExplodeData)mainWnd.explodes.List_Explodes.DataContext).RootNodes)
            {
                if (item.ExplodeName == explName)
                {
                    item.Active = true;
                }
            }
        }

        /// <summary>
        /// Activates the named model break view and deactivates the others. The section tool is
        /// disabled while a model break view is active and enabled again when the active one is
        /// turned off with no other one activated.
        /// </summary>
        public void MBVSelection(string mbvName)
        {
            MainWindow  mainWnd = (MainWindow)Window.GetWindow(this);

            if (mainWnd.modelbreakviews.List_MBVs.DataContext == null)
            {
                return;
            }

            // E.g. nodes A (active) and B: name B turns A off and activates B with the section
            // tool disabled; a name matching neither turns A off, re-enables the tool and clears
            // IsMBVSelected.
            bool mbvActivated = ((MBVData)mainWnd.modelbreakviews.List_MBVs.DataContext).RootNodes.Any(node => node.MBVName == mbvName);
            foreach (MBVNode item in ((MBVData)mainWnd.modelbreakviews.List_MBVs.DataContext).RootNodes)
            {
                if (item.MBVName == mbvName)
                {
                    mainWnd.tSection.IsEnabled = false;
                    item.Active = true;
                }
                else
                {
                    if (item.Active)
                    {
                        item.Active = false;
                        if (!mbvActivated)
                        {
                            mainWnd.tSection.IsEnabled = true;
                            mainWnd.DocProps.IsMBVSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an int value under the current user's General key for the running version; 1 gives
        /// true. A missing key or value, or a value that is not an int, throws inside the try and
        /// yields false.
        /// </summary>
        public bool GetShowAllButtonCheckStatusRegistryValue()
        {
            bool ShowAllButtonCheckStatus = false;

            try
            { 
               Microsoft.Win32.RegistryKey key = null;
               using (key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\eDrawings\" + eModelUtilities.GetVersion() + @"\General"))
               {
                      int showAllButtonCheckStatusVal = (int)key.GetValue("ShowAllButtonCheckStatus");
                      if (showAllButtonCheckStatusVal == 1)
                         ShowAllButtonCheckStatus = true;
               }

               if (key != null)
                   key.Close();
            }

            catch (Exception)
            {
            }

            return ShowAllButtonCheckStatus;
        }

        public void SetDocument(IEdw_Doc doc)
        {
            MainWindow mw = (MainWindow)Window.GetWindow(this);

            // A null document detaches: manager events are unhooked only when DocProps says the
            // document had 3D views, the same condition they were hooked under. The cache entry is
            // kept.
            if (doc == null)
            {
                if ((theDoc != null) && (theDoc.Get3DViewsMgr() != null))
                {
                    if (mw.DocProps.Has3DViews == true)
                    {
                        theDoc.Get3DViewsMgr().OnDragEnd -= new IEdw_3DViewsMgr.DragEndDelegate(DragEnd);
                        theDoc.Get3DViewsMgr().ExplodeSelection -= new IEdw_3DViewsMgr.ExplodeSelectionDelegate(ExplodeSelection);
                        theDoc.Get3DViewsMgr().MBVSelection -= new IEdw_3DViewsMgr.MBVSelectionDelegate(MBVSelection);
                    }

                    theDoc = null;
                }

                return;
            }

            theDoc = doc;

            // The new list is always built with show-all off, whatever the toggle shows.
            List_3DViews.DataContext = new _3DViewsData(theDoc, this, false);
            No3dViews.DataContext = List_3DViews.DataContext;

            if (mw.DocProps.Has3DViews == true)
            {
                if (DataContextDictionary != null)
                {
                    // Dictionary.Add needs the document to be absent from the cache;
                    // RemoveDocument must drop it before the same document is set again.
                    DataContextDictionary.Add(theDoc, List_3DViews.DataContext);
                }

                theDoc.Get3DViewsMgr().OnDragEnd += new IEdw_3DViewsMgr.DragEndDelegate(DragEnd);
                theDoc.Get3DViewsMgr().ExplodeSelection += new IEdw_3DViewsMgr.ExplodeSelectionDelegate(ExplodeSelection);
                theDoc.Get3DViewsMgr().MBVSelection += new IEdw_3DViewsMgr.MBVSelectionDelegate(MBVSelection);

                // With fewer than two configurations or old file configuration data the toggle is
                // locked on; otherwise the registry value is copied to the document and DocProps
                // and shown on the toggle.
                if ((theDoc.GetConfigMgr().Configs.Count < 2) || ((_3DViewsData)List_3DViews.DataContext).IsOldFileConfig)
                {
                    tShowAll.IsChecked = true;
                    tShowAll.IsEnabled = false;
                }
                else
                {
                    theDoc.HasShowAll3dViews = m_ShowAllButtonCheckStatus;
                    mw.DocProps.HasShowAll3dViews = m_ShowAllButtonCheckStatus;
                    tShowAll.IsChecked = mw.DocProps.HasShowAll3dViews;
                    tShowAll.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Restores the list for doc from the cache when switching documents. Has3DViews comes from
        /// the cached item count, so a document never cached, or cached with zero items, reports no
        /// 3D views.
        /// </summary>
        public void SwitchDataContext(IEdw_Doc doc)
        {
            theDoc = doc;

            MainWindow mw = (MainWindow)Window.GetWindow(this);

            // Enabled first, then disabled below for old file data or fewer than two
            // configurations.
            tShowAll.IsEnabled = true;

            if ((DataContextDictionary != null) && DataContextDictionary.ContainsKey(doc))
            {
                    List_3DViews.DataContext = DataContextDictionary[theDoc];
                    No3dViews.DataContext = List_3DViews.DataContext;
                    mw.DocProps.Has3DViews = ((_3DViewsData)List_3DViews.DataContext).DataItemsCount > 0;
                    if (((_3DViewsData)List_3DViews.DataContext).IsOldFileConfig)
                    {
                        tShowAll.IsChecked = true;
                        tShowAll.IsEnabled = false;
                    }
                    else
                    {
                        tShowAll.IsChecked = mw.DocProps.HasShowAll3dViews;
                    }
            }
            else
            {
                mw.DocProps.Has3DViews = false;
            }

            if (theDoc.GetConfigMgr().Configs.Count < 2)
            {
                tShowAll.IsEnabled = false;
            }
        }

        /// <summary>
        /// Drops the cached list data for doc; documents not in the cache are ignored.
        /// </summary>
        public void RemoveDocument(IEdw_Doc doc)
        {
            if ((DataContextDictionary != null) && DataContextDictionary.ContainsKey(doc))
            {
                DataContextDictionary.Remove(doc);
            }
        }

        /// <summary>
        /// Handles the show-all toggle: stores its state on the document and DocProps, then
        /// rebuilds the cached list with it. IsChecked.Value needs a non-null state, and documents
        /// not in the cache keep their current list.
        /// </summary>
        private void OnShowAll(object sender, RoutedEventArgs e)
        {
            bool ShowAll = ((ToggleButton)sender).IsChecked.Value;

            MainWindow mw = (MainWindow)Window.GetWindow(this);

            theDoc.HasShowAll3dViews = ShowAll;
            mw.DocProps.HasShowAll3dViews = theDoc.HasShowAll3dViews;

            if (!ShowAll)
            {
                if (DataContextDictionary != null && theDoc != null)
                {
                    if (DataContextDictionary.ContainsKey(theDoc))
                    {
                        List_3DViews.DataContext = new _3DViewsData(theDoc, this, false);
                        DataContextDictionary[theDoc] = List_3DViews.DataContext;
                        No3dViews.DataContext = List_3DViews.DataContext;

                    }
                }
            }
            else
            {
                if (DataContextDictionary != null && theDoc != null)
                {
                    if (DataContextDictionary.ContainsKey(theDoc))
                    {
                        List_3DViews.DataContext = new _3DViewsData(theDoc, this, true);
                        DataContextDictionary[theDoc] = List_3DViews.DataContext;
                        No3dViews.DataContext = List_3DViews.DataContext;
                    }
                }
            }
        }
    }
}
