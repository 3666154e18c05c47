/*
 * Drives a WPF measurement panel that keeps one pair of measure managers, one filter state and one
 * unit selection per open document, and swaps them in when the active document changes.
 * SetDocumentAndView creates and registers the managers for a document, SwitchDataContext restores
 * registered ones, and RemoveDocument drops them. A null doc or view clears the current
 * references. The unit combo boxes and filter toggles write through to the current view manager,
 * and the unit handlers also mirror their choice into the main window's markup panel. The result
 * text is rebuilt each time the view manager raises OnResultsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using E_NET;
using IEdw;

namespace eDrawings
{
    /// <summary>
    /// Interaction logic for Measure.xaml
    /// </summary>
    /// 

    public partial class Measure : UserControl
    {
        /// <summary>
        /// The document the panel currently shows; the unit handlers use it as the key when they
        /// record a choice.
        /// </summary>
        public IEdw_Doc theDoc;
        E_NET_View mView;
        E_NET_Measure_View mMeasureMgr_View;
        E_NET_Measure_Doc mmeasureMgr_Doc;
        MeasureState mMeasureState;

        /// <summary>
        /// Registries filled by SetDocumentAndView and emptied by RemoveDocument, so
        /// SwitchDataContext can restore a document's managers, filter state and units without
        /// recreating them.
        /// </summary>
        Dictionary<IEdw_Doc, E_NET_Measure_Doc> MeasureDocDictionary;
        Dictionary<E_NET_View, E_NET_Measure_View> MeasureViewDictionary;
        Dictionary<IEdw_Doc, MeasureState> MeasureStatesDictionary;
        /// <summary>
        /// Values are combo box indexes, not unit enums; they start at 0 and are updated by the
        /// SelectionChanged handlers.
        /// </summary>
        public Dictionary<IEdw_Doc, int> linearUnitsDictionary;
        public Dictionary<IEdw_Doc, int> angularUnitsDictionary;

        public E_NET_Measure_Doc MeasureMgr_Doc
        {
            get { return mmeasureMgr_Doc; }
            set { mmeasureMgr_Doc = value; }
        }

        public MeasureState MeasureState
        {
            get { return mMeasureState; }
            set { mMeasureState = value; }
        }

        public Measure()
        {
            InitializeComponent();

            MeasureDocDictionary = new Dictionary<IEdw_Doc, E_NET_Measure_Doc>();
            MeasureViewDictionary = new Dictionary<E_NET_View, E_NET_Measure_View>();
            MeasureStatesDictionary = new Dictionary<IEdw_Doc, MeasureState>();

            linearUnitsDictionary = new Dictionary<IEdw_Doc, int>();
            angularUnitsDictionary = new Dictionary<IEdw_Doc, int>();

        }
        /// <summary>
        /// The unit handlers are attached apart from construction, so while they are detached,
        /// index changes made in SetDocumentAndView or SwitchDataContext do not reach the view
        /// manager.
        /// </summary>
        public void AddEventHandlers()
        {
            linearunits.SelectionChanged += new SelectionChangedEventHandler(linearunits_SelectionChanged);
            angularunits.SelectionChanged += new SelectionChangedEventHandler(angularunits_SelectionChanged);
        }

        public void RemoveEventHandlers()
        {
            // Clearing the selection first fires the handlers with -1, which they ignore. Removing
            // with a new delegate works because delegates compare equal by target and method.
            linearunits.SelectedIndex = -1;
            angularunits.SelectedIndex = -1;
            linearunits.SelectionChanged -= new SelectionChangedEventHandler(linearunits_SelectionChanged);
            angularunits.SelectionChanged -= new SelectionChangedEventHandler(angularunits_SelectionChanged);
        }

        /// <summary>
        /// Rebuilds the result block from the view manager's text, turning each "\n" into a
        /// LineBreak; with no manager the text is treated as empty.
        /// </summary>
        void GetResultString()
        {
            string res = "";

            if (mMeasureMgr_View != null)
            {
                res = mMeasureMgr_View.ResultString;
            }

            MeasureResultText.Inlines.Clear();

            // StringSplitOptions.None keeps empty pieces, so "A\n\nB" gives three parts and both
            // line breaks are kept.
            string[] results = res.Split(new string[] { "\n" }, StringSplitOptions.None);

            int resultCount = results.Count();

            // A string with no newline splits into exactly one element, the empty string included,
            // which is added as a single run.
            if (resultCount == 1)
            {
                //add only a string if only one result
                MeasureResultText.Inlines.Add(res);
                return;
            }
                
            // Every part but the last is followed by a LineBreak, so no trailing break is added;
            // for "A\nB" this adds Run A, LineBreak, Run B.
            for (int i = 0; i < results.Count() - 1; i++)
            {
                MeasureResultText.Inlines.Add(new Run(results[i]));
                MeasureResultText.Inlines.Add(new LineBreak());
            }

            string final = results[results.Count() - 1];
            MeasureResultText.Inlines.Add(new Run(final));
        }

        public void SetDocumentAndView(IEdw_Doc doc, E_NET_View view)
        {
            // The close path only drops references; the dictionary entries stay until
            // RemoveDocument is called.
            if (doc == null || view == null)      //this means close document
            {
                // Unsubscribing stops the released view manager from calling GetResultString on
                // this panel.
                if (theDoc != null && mMeasureMgr_View != null)
                {
                    mMeasureMgr_View.OnResultsChanged -= GetResultString;
                }

                mMeasureMgr_View = null;
                mmeasureMgr_Doc = null;
                MeasureState = null;
                theDoc = null;
                mView = null;
                return;
            }

            theDoc = doc;
            mView = view;
            // New managers are created on every call, so this is for a document shown for the
            // first time; Dictionary.Add throws ArgumentException if the same doc or view is
            // already registered.
            mMeasureMgr_View = new E_NET_Measure_View(mView);
            mmeasureMgr_Doc = new E_NET_Measure_Doc(doc);
            MeasureState = new MeasureState();

            if (MeasureDocDictionary != null)
            {
                MeasureDocDictionary.Add(theDoc, mmeasureMgr_Doc);
            }
            if (MeasureViewDictionary != null)
            {
                MeasureViewDictionary.Add(mView, mMeasureMgr_View);
            }

            if (MeasureStatesDictionary != null)
            {
                MeasureStatesDictionary.Add(theDoc, MeasureState);
            }

            mMeasureMgr_View.OnResultsChanged += new E_NET_Measure_View.ResultsChanged(GetResultString);

            // The filter toggles bind to this state object, so the allowed flags set just below
            // decide which filters the user can use.
            sFilters.DataContext = MeasureState;

            MeasureState.filter_hole_allowed = mMeasureMgr_View.GetFilterAllowed(MeasureFilterType.Hole);
            MeasureState.filter_edge_allowed = mMeasureMgr_View.GetFilterAllowed(MeasureFilterType.Edge);
            MeasureState.filter_face_allowed = mMeasureMgr_View.GetFilterAllowed(MeasureFilterType.Face);
            MeasureState.filter_point_allowed = mMeasureMgr_View.GetFilterAllowed(MeasureFilterType.Vertex);

            // The unit dictionaries must hold the key before the combo boxes change below, since
            // the handlers only update entries that already exist.
            if (angularUnitsDictionary != null)
            {
                angularUnitsDictionary.Add(theDoc, 0);
            }

            if (linearUnitsDictionary != null)
            {
                linearUnitsDictionary.Add(theDoc, 0);
            }

            // Resetting to -1 first makes the next assignment raise SelectionChanged even when the
            // index is unchanged, so the handlers push the manager's current units and record
            // them; the -1 pass itself is ignored by the handlers.
            linearunits.SelectedIndex = -1;
            angularunits.SelectedIndex = -1;
            // The combo box item order is taken to match the manager's unit index values.
            linearunits.SelectedIndex = (int)mMeasureMgr_View.GetLinearUnitIndex;
            angularunits.SelectedIndex = (int)mMeasureMgr_View.GetAngularUnitIndex;
        }

        /// <summary>
        /// Managers are looked up before the combo boxes change, because changing SelectedIndex
        /// fires the unit handlers, which write to mMeasureMgr_View. Each field is replaced only
        /// when a registered entry exists; otherwise the previous value stays.
        /// </summary>
        public void SwitchDataContext(IEdw_Doc doc, E_NET_View view)
        {
            theDoc = doc;
            mView = view;

            if (MeasureViewDictionary != null && MeasureViewDictionary.ContainsKey(view))
            {
                mMeasureMgr_View = MeasureViewDictionary[view];
            }
            if (MeasureDocDictionary != null && MeasureDocDictionary.ContainsKey(doc))
            {
                mmeasureMgr_Doc = MeasureDocDictionary[doc];
            }

            if (linearUnitsDictionary != null && linearUnitsDictionary.ContainsKey(doc))
            {
                linearunits.SelectedIndex = linearUnitsDictionary[doc];
            }

            if (angularUnitsDictionary != null && angularUnitsDictionary.ContainsKey(doc))
            {
                angularunits.SelectedIndex = angularUnitsDictionary[doc];
            }

            if (MeasureStatesDictionary != null && MeasureStatesDictionary.ContainsKey(doc))
            {
                MeasureState = MeasureStatesDictionary[doc];
                sFilters.DataContext = MeasureState;
            }

            // Refreshes the text from the restored view manager, since OnResultsChanged only
            // reports later changes.
            GetResultString();
        }

        /// <summary>
        /// Unregisters a document and view without touching the current fields, so the panel has to
        /// be switched or cleared separately when the removed document is the active one.
        /// </summary>
        public void RemoveDocument(IEdw_Doc doc, E_NET_View view)
        {
           if (MeasureViewDictionary != null && MeasureViewDictionary.ContainsKey(view))
            {
                // The handler is removed before the entry is dropped, so the discarded view
                // manager stops updating this panel.
                MeasureViewDictionary[view].OnResultsChanged -= GetResultString;
                MeasureViewDictionary[view] = null;
                MeasureViewDictionary.Remove(view);
            }

            if (MeasureDocDictionary != null && MeasureDocDictionary.ContainsKey(doc))
                {
                    MeasureDocDictionary[doc] = null;
                    MeasureDocDictionary.Remove(doc);
                }

            if (MeasureStatesDictionary != null && MeasureStatesDictionary.ContainsKey(doc))
            {
                MeasureStatesDictionary[doc] = null;
                MeasureStatesDictionary.Remove(doc);
            }

            if (linearUnitsDictionary != null && linearUnitsDictionary.ContainsKey(doc))
            {
                linearUnitsDictionary.Remove(doc);
            }

            if (angularUnitsDictionary != null && angularUnitsDictionary.ContainsKey(doc))
            {
                angularUnitsDictionary.Remove(doc);
            }

        }

        public E_NET_Measure_View MeasureMgr_View
        {
            get { return mMeasureMgr_View; }
            set { mMeasureMgr_View = value; }
        }

        private void linearunits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (linearunits.SelectedIndex == -1)
                return;
            // The index is cast straight to DistUnits, so the combo items must stay in enum order;
            // index 2 selects the unit whose enum value is 2.
            mMeasureMgr_View.DistanceUnits = (DistUnits)linearunits.SelectedIndex;

            //change the units in place
            MainWindow currentWindow = (MainWindow)Window.GetWindow(this);
            // The markup panel is synced only when it shows the same document. Comparing indexes
            // first skips a redundant assignment and the SelectionChanged it would raise there.
            if (currentWindow != null && currentWindow.markup.theDoc == theDoc)
            {
                if (currentWindow.markup.markupUnits.SelectedIndex != linearunits.SelectedIndex)
                    currentWindow.markup.markupUnits.SelectedIndex = linearunits.SelectedIndex;
            }

            // Records the choice so SwitchDataContext can restore it when this document becomes
            // active again.
            if (linearUnitsDictionary != null && linearUnitsDictionary.ContainsKey(theDoc))
                linearUnitsDictionary[theDoc] = linearunits.SelectedIndex;
        }

        private void angularunits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (angularunits.SelectedIndex == -1)
                return;
            // As with distance, the index is cast to AngleUnits, which relies on the combo items
            // being in enum order.
            mMeasureMgr_View.AngularUnits = (AngleUnits)angularunits.SelectedIndex;

            //change the units in place
            MainWindow currentWindow = (MainWindow)Window.GetWindow(this);
            if (currentWindow != null && currentWindow.markup.theDoc == theDoc)
            {
                if (currentWindow.markup.markupAngularUnits.SelectedIndex != angularunits.SelectedIndex)
                    currentWindow.markup.markupAngularUnits.SelectedIndex = angularunits.SelectedIndex;
            }

            if (angularUnitsDictionary != null && angularUnitsDictionary.ContainsKey(theDoc))
                angularUnitsDictionary[theDoc] = angularunits.SelectedIndex;
        }

        /// <summary>
        /// Pushes the four stored flags only if at least one allowed filter is on; otherwise it
        /// turns all four filters on, so after this runs the manager never has every filter off.
        /// For example, with only edges allowed, unchecking Edge leaves no allowed filter on, so
        /// edges, faces, vertices and holes are all enabled again.
        /// </summary>
        private void updateState()
        {
            if (MeasureState == null)
                return;

            if (MeasureState.filter_edge_allowed && MeasureState.filter_edge ||
                MeasureState.filter_face_allowed && MeasureState.filter_face ||
                MeasureState.filter_point_allowed && MeasureState.filter_point ||
                MeasureState.filter_hole_allowed && MeasureState.filter_hole)
            {
                mMeasureMgr_View.SetFilter(MeasureFilterType.Edge, MeasureState.filter_edge);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Face, MeasureState.filter_face);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Vertex, MeasureState.filter_point);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Hole, MeasureState.filter_hole);
            }
            else
            {
                mMeasureMgr_View.SetFilter(MeasureFilterType.Edge, true);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Face, true);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Vertex, true);
                mMeasureMgr_View.SetFilter(MeasureFilterType.Hole, true);
            }
        }

        /// <summary>
        /// Each of the eight toggle handlers sets its one filter directly and stores the flag
        /// through mMeasureState, the field behind MeasureState; updateState may then override that
        /// filter.
        /// </summary>
        private void tFilterHole_Checked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Hole, true);
            mMeasureState.filter_hole = true;
            updateState();
        }

        private void tFilterHole_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the last allowed filter that is on makes updateState turn every filter
            // back on.
            mMeasureMgr_View.SetFilter(MeasureFilterType.Hole, false);
            mMeasureState.filter_hole = false;
            updateState();
        }

        private void tFilterPoint_Checked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Vertex, true);
            mMeasureState.filter_point = true;
            updateState();
        }

        private void tFilterPoint_Unchecked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Vertex, false);
            mMeasureState.filter_point = false;
            updateState();
        }

        private void tFilterEdge_Checked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Edge, true);
            mMeasureState.filter_edge = true;
            updateState();
        }

        private void tFilterEdge_Unchecked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Edge, false);
            mMeasureState.filter_edge = false;
            updateState();
        }

        private void tFilterFace_Checked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Face, true);
            mMeasureState.filter_face = true;
            updateState();
        }

        private void tFilterFace_Unchecked(object sender, RoutedEventArgs e)
        {
            mMeasureMgr_View.SetFilter(MeasureFilterType.Face, false);
            mMeasureState.filter_face = false;
            updateState();
        }
    }
}
