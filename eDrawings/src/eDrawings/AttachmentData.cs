/*
 * Builds one observable node per ID of an attachment document, with its name, plus an initially
 * empty collection of selected nodes and the anchor of a shift-click range. Nodes raise
 * PropertyChanged when IsSelected is set, so bound items redraw.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace eDrawings
{
    /// <summary>
    /// The attachments of one document as the Attachments panel lists them, with the ones the
    /// user checked in the order they were checked.
    /// </summary>
    public class AttachmentData
    {
        public AttachmentData(E_NET.E_NET_Attachment_Doc attachmentDoc, Attachments panel)
        {
            AttachmentList = new ObservableCollection<AttachmentNode>();
            SelectedNodes = new ObservableCollection<AttachmentNode>();
            // Nodes keep the order of attachmentDoc.IDs.
            foreach (uint id in attachmentDoc.IDs)
            {
                AttachmentList.Add(new AttachmentNode(id, attachmentDoc.GetName(id)));
            }
        }

        public ObservableCollection<AttachmentNode> AttachmentList { get; private set; }
        public ObservableCollection<AttachmentNode> SelectedNodes { get; private set; }
        /// <summary>
        /// Start of a shift-click range.
        /// </summary>
        public AttachmentNode PreviousSelection { get; set; }

        public bool IsSelectionMade
        {
            // Computed on each read with no change notification, so a binding only sees a new
            // value when it reads again.
            get { return SelectedNodes.Count > 0; }
        }
    }

    public class AttachmentNode : INotifyPropertyChanged
    {
        private bool isSelected;

        public AttachmentNode(uint id, string name)
        {
            ID = id;
            Name = name;
        }

        public uint ID { get; private set; }
        public string Name { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // Raised on every set, even when the value did not change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
