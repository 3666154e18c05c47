/*
 * Shows one document's attachments as a checkbox list and lets the user view, extract or delete
 * the selected ones. Each document gets an AttachmentData (the panel's data context) and an
 * E_NET_Attachment_Doc, both cached by document. SetDocument builds and caches them,
 * SwitchDataContext brings them back when another document becomes current, and RemoveDocument
 * drops them. The checkbox handlers keep SelectedNodes and the PreviousSelection anchor up to date
 * and support shift-click ranges. UpdateList is false while the code itself sets IsSelected, so
 * handler calls raised during that time skip the range and anchor logic. Each toolbar toggle
 * handler acts on the selected nodes and then unchecks its toggle, so the toggle behaves like a
 * push button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace eDrawings
{
    /// <summary>
    /// Interaction logic for Attachments.xaml
    /// </summary>
    public partial class Attachments : System.Windows.Controls.UserControl
    {
        #region Attachments Stuff     
        /// <summary>
        /// Resolves to null when the running Application is not a MultipleInstanceSDIApplication.
        /// It is used here only to look up localized message strings.
        /// </summary>
        private static MultipleInstanceSDIApplication App
        {
            get { return Application.Current as MultipleInstanceSDIApplication; }
            
        }
        /// <summary>
        /// Document whose attachments are currently shown. SetDocument and SwitchDataContext set
        /// it, and the handlers read its ChildDocs, its path and its identity as parent.
        /// </summary>
        private IEdw.IEdw_Doc theDoc = null;

        #region Private Members

        private E_NET.E_NET_View theView = null;
        private int EReturnCode_Success = 0;
        private int EReturnCode_Fail = 1;
        /// <summary>
        /// Attachment store for theDoc. Every Extract and SetMarkedForDelete call made by the
        /// toolbar handlers goes through this instance, so it must match the current data context.
        /// </summary>
        private E_NET.E_NET_Attachment_Doc m_netAttachmentDoc = null;
        #endregion

        /// <summary>
        /// Cleared while a shift-click range is being applied and while it is false the group
        /// checkbox handler does nothing.
        /// </summary>
        public bool UpdateList
        {
            get { return m_UpdateList; }
            set { m_UpdateList = value; }
        }
        private bool m_UpdateList = true;

        /// <summary>
        /// Per-document cache of the AttachmentData that served as the panel's DataContext.
        /// Switching back to a document restores its list and selection state rather than
        /// rebuilding it.
        /// </summary>
        Dictionary<IEdw.IEdw_Doc, object> DictionaryForDataContext;
        /// <summary>
        /// Per-document cache of attachment stores, filled together with DictionaryForDataContext
        /// so both hold the same keys.
        /// </summary>
        Dictionary<IEdw.IEdw_Doc, E_NET.E_NET_Attachment_Doc> DictionaryForAttachmentsDoc;
        

        /// <summary>
        /// Any failure during construction is reported in a message box, showing the inner
        /// exception when there is one, rather than being thrown to the caller.
        /// </summary>
        public Attachments()
        {
            try
            {
                InitializeComponent();

                

                DictionaryForDataContext = new Dictionary<IEdw.IEdw_Doc, object>();
                DictionaryForAttachmentsDoc = new Dictionary<IEdw.IEdw_Doc, E_NET.E_NET_Attachment_Doc>();
                
            }
            catch (Exception ex)
            {
                EModelMessageBox.Show((ex.InnerException ?? ex).ToString(), "eDrawings", MessageBoxButton.OK, MessageBoxImage.None);
            }
        }

        /// <summary>
        /// Returns true only when the document has at least one attachment. A null doc clears the
        /// current state and returns false. A document without attachments returns false before
        /// anything is cached or subscribed, and the panel keeps its previous DataContext.
        /// Dictionary.Add throws if the same document is set a second time, so a document goes
        /// through here once and later through SwitchDataContext.
        /// </summary>
        public bool SetDocument(IEdw.IEdw_Doc doc, E_NET.E_NET_View view)
        {
            if (doc == null)
            {
                theDoc = null;
                theView = null;
                if (m_netAttachmentDoc != null)
                {
                    // Detach the completion handler so the released store no longer calls back
                    // into this control.
                    m_netAttachmentDoc.OnExtractionCompleted -= edwatt_OnExtractionCompleted;
                    m_netAttachmentDoc = null;
                }
                return false;
            }

            theDoc = doc;
            theView = view;

            m_netAttachmentDoc = new E_NET.E_NET_Attachment_Doc(theDoc, theView);

            // The new store is already held in m_netAttachmentDoc at this point, even when this
            // check returns false.
            if (m_netAttachmentDoc.Count <= 0)
            {
                // theDoc has no attachments
                return false;
            }

            // Attachment management.

            m_netAttachmentDoc.OnExtractionCompleted += new E_NET.E_NET_Attachment_Doc.ExtractionCompleted(edwatt_OnExtractionCompleted);

            // A fresh data context is created for every document, so selection state never carries
            // over from one document to another.
            AttachmentsPanel.DataContext = new AttachmentData(m_netAttachmentDoc, this);

            if (DictionaryForDataContext != null)
                DictionaryForDataContext.Add(theDoc, AttachmentsPanel.DataContext);

            if (DictionaryForAttachmentsDoc != null)
                DictionaryForAttachmentsDoc.Add(theDoc, m_netAttachmentDoc);

            return true;
        }

        /// <summary>
        /// theDoc and theView change even when the document is not cached; in that case the panel's
        /// DataContext and m_netAttachmentDoc stay those of the previous document. Returns true
        /// only for a cached store whose Count is non-zero.
        /// </summary>
        public bool SwitchDataContext(IEdw.IEdw_Doc doc, E_NET.E_NET_View view)
        {
            theDoc = doc;
            theView = view;

            bool returnValue = false;

            if (DictionaryForDataContext != null &&
                DictionaryForDataContext.ContainsKey(theDoc))
            {
                AttachmentsPanel.DataContext = DictionaryForDataContext[theDoc];

                // The cast requires this control to be hosted in a MainWindow.
                MainWindow MainW = (MainWindow)(Window.GetWindow(this));
                
                // The attachments tab is enabled according to the visible list, which shrinks as
                // attachments are marked for deletion, rather than according to the store's Count.
                if ((AttachmentsPanel.DataContext as AttachmentData).AttachmentList.Count == 0)
                {
                    MainW.tAttachments.IsEnabled = false;
                }
                else
                {
                    MainW.tAttachments.IsEnabled = true;
                }
            }

            if (DictionaryForAttachmentsDoc != null &&
                DictionaryForAttachmentsDoc.ContainsKey(theDoc))
            {
                m_netAttachmentDoc = DictionaryForAttachmentsDoc[theDoc];
                returnValue = (m_netAttachmentDoc.Count != 0);
            }

            return returnValue;
        }

        /// <summary>
        /// Drops both cache entries for the document. theDoc, the panel's DataContext and
        /// m_netAttachmentDoc are left as they are.
        /// </summary>
        public void RemoveDocument(IEdw.IEdw_Doc doc)
        {
            if (DictionaryForDataContext != null &&
                DictionaryForDataContext.ContainsKey(doc))
            {
                DictionaryForDataContext.Remove(doc);
            }

            if (DictionaryForAttachmentsDoc != null &&
                DictionaryForAttachmentsDoc.ContainsKey(doc))
            {
                DictionaryForAttachmentsDoc.Remove(doc);
            }
        }

        /// <summary>
        /// Marks one attachment for deletion in the cached store of the given document and removes
        /// its node from that document's list. The result is true whenever the document is cached,
        /// even if no node has the id. The int id is cast to uint for the store.
        /// </summary>
        public bool MarkForDelete(IEdw.IEdw_Doc doc, Int32 id)
        {
            if (DictionaryForAttachmentsDoc != null &&
                DictionaryForAttachmentsDoc.ContainsKey(doc))
            {
                E_NET.E_NET_Attachment_Doc EAD = DictionaryForAttachmentsDoc[doc];
                EAD.SetMarkedForDelete((uint)id, true);

                // A direct index with no check, which depends on SetDocument adding both
                // dictionaries together.
                AttachmentData atd = (AttachmentData)DictionaryForDataContext[doc];

                foreach (AttachmentNode an in atd.AttachmentList)
                {
                    if (an.ID == id)
                    {
                        an.IsSelected = false;
                        // The break right after Remove is required because continuing a foreach
                        // over a collection that has just been changed throws.
                        atd.AttachmentList.Remove(an);
                        break;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// After Attachment has been checked for deletion All checked attachments will be deleted.
        /// After attachments have been deleted list will be refreshed
        /// </summary>        
        private void ttDelete_Checked(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirmRemoveResult = MessageBoxResult.None;
            // Collects the open child documents that belong to the attachments about to be
            // deleted, so their tabs can be closed afterwards.
            var viewedAttachments = new ObservableCollection<IEdw.IEdw_Doc>();
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            if (attachmentOb != null && attachmentOb.IsSelectionMade)
            {
                // A snapshot, so the loops below still see every originally selected node even if
                // SelectedNodes changes when nodes are unselected or removed.
                var SelectedNodes = new ObservableCollection<AttachmentNode>(attachmentOb.SelectedNodes);
               foreach (var an in SelectedNodes)
               {
                  foreach (var doc in theDoc.ChildDocs)
                  {
                     // A child document counts as viewed when its AttachmentId equals a selected
                     // node's ID.
                     if (an.ID == doc.AttachmentId)
                     {
                           viewedAttachments.Add(doc);
                     }
                  }
               }

               string strMessage = string.Empty;
               // The message has two parts: a warning about open attachments (their file name if
               // there is one, their count if there are several), then a line naming the
               // attachment or the number being deleted. For example, 3 selected nodes with 1 of
               // them open produce the single-open warning plus the multi-attachment line with 3.
               if (viewedAttachments.Count == 1)
               {
                  strMessage = string.Format(App.GetResourceString(ResourceStrings.textWarnSingleDelete), Path.GetFileName(viewedAttachments[0].FilenameAndPath()));
               }
               else if (viewedAttachments.Count > 1)
               {
                  strMessage = string.Format(App.GetResourceString(ResourceStrings.textWarnMultiDelete), viewedAttachments.Count);
               }

               if (SelectedNodes.Count() > 1)
               {
                  strMessage += "\n" + string.Format(App.GetResourceString(ResourceStrings.textDeleteMultiAttachments), SelectedNodes.Count());
               }
               else
               {
                  var atchNode = SelectedNodes[0];
                  strMessage += "\n" + string.Format(App.GetResourceString(ResourceStrings.textDeleteSingleAttachment), atchNode.Name);
               }
               confirmRemoveResult = EModelMessageBox.Show(strMessage, "eDrawings",
                   MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

               if (confirmRemoveResult == MessageBoxResult.Yes)
               {
                    // Each node is marked in the store, unselected and removed from the visible
                    // list. Deletion is only a mark on the store at this stage.
                    for (int i = 0; i < SelectedNodes.Count(); i++)
                    {
                        var node = SelectedNodes[i];
                        m_netAttachmentDoc.SetMarkedForDelete(node.ID, true);
                        node.IsSelected = false;
                        attachmentOb.AttachmentList.Remove(node);
                    }

                    // Once no attachments remain, the attachments tab is turned off and disabled.
                    if (attachmentOb.AttachmentList.Count == 0)
                    {
                        MainWindow theWindow = (MainWindow)(Window.GetWindow(this));
                        theWindow.tAttachments.IsChecked = false;
                        theWindow.tAttachments.IsEnabled = false;
                    }

                    CloseViewedAttachments(viewedAttachments);
                }
            }
            // Reset on every path, including no selection and a No answer, so the toggle never
            // stays pressed.
            ttDelete.IsChecked = false;
        }

        /// <summary>
        /// Close viewed attachments when attachment got deleted 
        /// </summary>
        /// <param name="ViewedAttachments"></param>
        private void CloseViewedAttachments(ObservableCollection<IEdw.IEdw_Doc> ViewedAttachments)
        {
            // Tabs are located by the child document's ID. The tab that was selected before is
            // reselected at the end, because removing tabs may change the selection.
            MainWindow currentWin = (MainWindow)Window.GetWindow(this);
            eTabItem selectedTab = currentWin.mainTabControl.SelectedItem as eTabItem;
            foreach (var item in ViewedAttachments)
            {
                var tab = MainWindow.GetTab(item.ID);
                currentWin.mainTabControl.RemoveTabItem(tab, false);
            }
            currentWin.mainTabControl.SelectedItem = selectedTab;
        }	
        
        /// <summary>
        /// Extracts the selected attachments into a folder chosen by the user,
        /// asking before an existing file is overwritten.
        /// </summary>        
        private void ttExtract_Checked(object sender, RoutedEventArgs e)
        {
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            if (attachmentOb != null && attachmentOb.IsSelectionMade)
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                // The folder browser opens in the parent document's folder.
                folderBrowserDialog.SelectedPath = Path.GetDirectoryName(theDoc.FilenameAndPath());
                System.Windows.Forms.DialogResult result = folderBrowserDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    for (int i = 0; i < attachmentOb.SelectedNodes.Count(); i++)
                    {
                        var node = attachmentOb.SelectedNodes[i];
                        // For example, folder Out and attachment a.txt give Out\a.txt.
                        string sTargetFilePath = folderBrowserDialog.SelectedPath + "\\" + node.Name;

                        // Yes is the default, so a file that does not exist yet is extracted
                        // without a prompt.
                        MessageBoxResult mbResult = MessageBoxResult.Yes;

                        // prompt to overwrite if the file already exists:
                        if (File.Exists(sTargetFilePath))
                        {
                            mbResult = EModelMessageBox.Show(string.Format(App.GetResourceString(ResourceStrings.textOverwritePrompt),
                            node.Name),
                            "eDrawings", MessageBoxButton.YesNo, MessageBoxImage.None);
                        }

                        if (mbResult != MessageBoxResult.No)
                        {
                            // A return of 0 is treated as failure. It is reported for that node
                            // and the loop moves on to the next node.
                            if (m_netAttachmentDoc.Extract(node.ID, sTargetFilePath) == 0)
                            {
                                EModelMessageBox.Show(App.GetResourceString(ResourceStrings.textExtractFailed) + node.Name
                                , "eDrawings", MessageBoxButton.OK, MessageBoxImage.None);
                            }
                        }
                    }
                }
            }
            ttExtract.IsChecked = false;
        }

        /// <summary>
        /// Check whether attachment has already been viewed
        /// </summary>        
        /// <param name="attachmentName"> Name of the attachment</param>
        /// <returns></returns>
        private eTabItem IsAttachmentAlreadyViewed(string attachmentName)
        {
            eTabItem selectedTab = null;
            foreach (MainWindow cWindow in MainWindow.mainWindowCollection)
            {
                foreach (eTabItem tabItem in cWindow.mainTabControl.GetItems())
                {
                    if (tabItem.mSceneWindow.Doc.AttachmentId != -1 && tabItem.mSceneWindow.Doc.FilenameAndPath().Contains(attachmentName)
                      && tabItem.mSceneWindow.Doc.GetParentDoc() == theDoc)
                    {
                        selectedTab = tabItem;
                        break;
                    }
                }
                if (selectedTab != null)
                {
                    break;
                }
            }
            return selectedTab;
        }
        /// <summary>
        /// When the user selects the view icon, the selected attachments are exported to
        /// TEMP under randomly generated file names and opened.  For each attachment,
        /// we first check to see if it is already being viewed.
        /// </summary>        
        private void ttView_Checked(object sender, RoutedEventArgs e)
        {
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            if (attachmentOb != null && attachmentOb.IsSelectionMade)
            {
                IEdw.IEdw_Doc parentDoc = theDoc;
                // Maps attachment id to the extracted temp file path and the display path beside
                // the parent. Files are opened only after all extractions have been tried.
                Dictionary<uint, KeyValuePair<string, string>> targetMapping = new Dictionary<uint, KeyValuePair<string, string>>();
                eTabItem selectedTabItem = null;
                string tempPath = Path.GetTempPath();
                string tempDocName = parentDoc.FilenameAndPath();

                for (int i = 0; i < attachmentOb.SelectedNodes.Count(); i++)
                {
                    var node = attachmentOb.SelectedNodes[i];
                    // The path the attachment would have next to the parent document. It is used
                    // both to find an open tab and as the name the opened temp file is shown
                    // under.
                    string targetDocName = Path.GetDirectoryName(tempDocName) + "\\" + node.Name;
                    selectedTabItem = IsAttachmentAlreadyViewed(targetDocName);
                    if (selectedTabItem == null)
                    {
                        // A random base name keeps extracted files from colliding in TEMP, and the
                        // attachment's own extension keeps its file type. For example, a.pdf
                        // becomes a random name ending in .pdf.
                        string tempFileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + Path.GetExtension(node.Name);
                        string targetTempPath = tempPath + tempFileName;
                        // A failed extraction is reported, and that node is left out of
                        // targetMapping so it is not opened.
                        if (m_netAttachmentDoc.Extract(node.ID, targetTempPath) == 0)
                        {
                            EModelMessageBox.Show(App.GetResourceString(ResourceStrings.textExtractFailed) + " "	+ node.Name
                                , "eDrawings", MessageBoxButton.OK, MessageBoxImage.None);
                        }
                        else
                        {
                            targetMapping.Add(node.ID, new KeyValuePair<string, string>(targetTempPath, targetDocName));
                        }
                    }
                }
                MainWindow currentWin = (MainWindow)(Window.GetWindow(this));
                foreach (var mp in targetMapping)
                {
                    currentWin.OpenTempFile(mp.Value.Key, mp.Value.Value, parentDoc, (int)mp.Key);
                }

                // Ensure selection window is active doc SelectedTab
                if (selectedTabItem != null)
                {
                    var mainWindow = selectedTabItem.mSceneWindow.GetMainWindow;
                    if (mainWindow.mainTabControl.SelectedItem == selectedTabItem)
                    {
                        var tabitem = (eTabItem)mainWindow.mainTabControl.SelectedItem;
                        tabitem.Focus();
                    }
                    else
                    {
                        mainWindow.mainTabControl.SelectedItem = selectedTabItem;
                    }
                }
            }
            ttView.IsChecked = false;
        }

        #endregion

        /// <summary>
        /// Adds the node to SelectedNodes only if it is not already there, so SelectedNodes never
        /// holds duplicates even when several handlers report the same node.
        /// </summary>
        public void SelectFromAttachmentList(AttachmentNode attachmentNode)
        {
            if (attachmentNode != null)
            {
                AttachmentData attachmentData = (AttachmentData)AttachmentsPanel.DataContext;
                if (attachmentData != null && attachmentData.SelectedNodes != null)
                {
                    int idx = attachmentData.SelectedNodes.IndexOf(attachmentNode);
                    if (idx == -1)
                        attachmentData.SelectedNodes.Add(attachmentNode);
                }
            }
        }

        /// <summary>
        /// Removes the node if present. A node that is not in the list, or a null node, is ignored.
        /// </summary>
        public void UnSelectFromAttachmentList(AttachmentNode attachmentNode)
        {
            if (attachmentNode != null)
            {
                AttachmentData attachmentData = (AttachmentData)AttachmentsPanel.DataContext;
                if (attachmentData != null && attachmentData.SelectedNodes != null)
                {
                    int idx = attachmentData.SelectedNodes.IndexOf(attachmentNode);
                    if (idx >= 0)
                        attachmentData.SelectedNodes.RemoveAt(idx);
                }
            }

        }

        /// <summary>
        /// Runs for both Checked and Unchecked of a row checkbox, whose DataContext is the row's
        /// node. It first updates SelectedNodes, then applies any shift-range, then moves the
        /// PreviousSelection anchor.
        /// </summary>
        private void Attachment_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            
            // Save off datacontext of checkbox for further processing
            CheckBox cb = e.OriginalSource as CheckBox;            
            var SelectedNode = (AttachmentNode)cb.DataContext;
            // Invalid DataContext, nothing to do.
            if(SelectedNode == null)
            {
                return;
            }


            if(attachmentOb != null)
            {
                // Checkbox checked, add to our list of selections
                if(e.RoutedEvent == ToggleButton.CheckedEvent)
                {
                    SelectFromAttachmentList(SelectedNode);
                }
                // Unchecked, remove selections
                else if(e.RoutedEvent == ToggleButton.UncheckedEvent)
                {
                    UnSelectFromAttachmentList(SelectedNode);
                }

                // Shift is down
                if((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    // Make sure we have a valid start point.
                    if(attachmentOb.PreviousSelection != null 
                        && UpdateList)
                    {
                        // Get range of selected nodes
                        var attachments = GetListViewItemRange(attachmentOb.PreviousSelection, SelectedNode);
                        if(attachments.Count > 0)
                        {
                            // Walk the range, select ones that are not selected.
                            foreach(var node in attachments)
                            {
                                if(!node.IsSelected)
                                {
                                    // Cleared before each IsSelected change so any handler call it
                                    // raises skips the range and anchor logic.
                                    UpdateList = false;
                                    node.IsSelected = true;
                                }
                            }

                        }
                        // Restored after the walk, and also when the range turns out empty.
                        UpdateList = true;
                    }

                }
                // Set current selection as previous
                if(UpdateList)
                {
                    if(e.RoutedEvent == ToggleButton.CheckedEvent)
                    {
                        attachmentOb.PreviousSelection = SelectedNode;
                    }
                        // We don't want to update unless there has been something previously selected.
                    else if(e.RoutedEvent == ToggleButton.UncheckedEvent
                        && attachmentOb.SelectedNodes.Count > 0)
                    {
                        attachmentOb.PreviousSelection = attachmentOb.SelectedNodes.Last();
                    }
                }

            }



        }

        /// <summary>
        /// Selects or Deselects all Attachment objects in list
        /// </summary>
        /// <param name="doSelect"></param>
        public void SelectDeselectAll(bool doSelect)
        {
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            if (attachmentOb != null)
            {
                foreach (var node in attachmentOb.AttachmentList)
                {
                    if (node.IsSelected && !doSelect)
                    {
                        node.IsSelected = false;
                        UnSelectFromAttachmentList(node);
                    }
                    else if (!node.IsSelected & doSelect)
                    {
                        node.IsSelected = true;
                        SelectFromAttachmentList(node);
                    }
                }
            }
        }

        /// <summary>
        /// Group select or deselect all attachments
        /// </summary>
        private void GroupAttachmentCheck_CheckedOrUnchecked(object sender, RoutedEventArgs e)
        {
            // Ignored while a range selection is running.
            if(!UpdateList)
                return;
            if(e.RoutedEvent == ToggleButton.CheckedEvent)
            {
                SelectDeselectAll(true);
            }
            else if(e.RoutedEvent == ToggleButton.UncheckedEvent)
            {
                SelectDeselectAll(false);
            }

        }

        /// <summary>
        /// Selects a range of all the attachments between the start and end points of the click
        /// </summary>
        /// <param name="startNode">Node that starts the range</param>
        /// <param name="endNode">Node that ends the range</param>
        /// <returns></returns>
        private List<AttachmentNode> GetListViewItemRange(AttachmentNode startNode, AttachmentNode endNode)
        {
            // Works on a copy of AttachmentList. Example: start 4 and end 1 give startIndex 1 and
            // a count of 4 - 1 + 1 = 4, so indices 1 to 4 are returned. The same range is returned
            // for start 1 and end 4.
            AttachmentData attachmentOb = (AttachmentData)AttachmentsPanel.DataContext;
            var attachments = new List<AttachmentNode>(attachmentOb.AttachmentList);
            int start = attachments.IndexOf(startNode);
            int end = attachments.IndexOf(endNode);
            // Regardless of order, we always start at whichever index is lower
            int startIndex = (start > end || start == -1) ? end : start;
            // Number of nodes from the lower index to the higher one, both included
            int Rangeidx = (start > end) ? start - end + 1 : end - start + 1;
            // Neither node is in the list
            if(start == -1 && end == -1)
            {
                // Neither node is in the list, so an empty list is returned.
                Rangeidx = 0;
            }
                // One index is -1, only return 1.
            else if(start == -1 || end == -1)
            {
                // When only the start node is missing, startIndex is end and just the end node is
                // returned.
                Rangeidx = 1;
            }
            if(Rangeidx > 0)
            {
                return attachments.GetRange(startIndex, Rangeidx);
            }
            return new List<AttachmentNode>();
        }
        #region EVENT HANDLERS
        /// <summary>
        /// Subscribed in SetDocument and removed when SetDocument gets null. The body is empty, so
        /// completion notifications have no effect.
        /// </summary>
        private void edwatt_OnExtractionCompleted(uint attachmentIndex, int returnCode)
        {
        }

        #endregion

    }


}
