/*
 * Holds per-customer annotation data and wraps items in a checkable list entry that reports its
 * own changes. When the handler sees IsChecked change, it passes the entry's view ID and component
 * path to the document's annotation manager to set or unset that annotation layer. Unchecking the
 * entry that is currently selected in the top annotation views is undone instead.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using IEdw;

namespace eDrawings
{
    public class Customer
    {
        public string Name { get; set; }
        public int AnnotViewID { get; set; }
        public string CompPath { get; set; }
    }

    public class CheckedListItem<T> : INotifyPropertyChanged
    {
        private bool isChecked;
        private T item;

        #region Properties
        public IEdw_Doc mDoc;
        Annotations annotations;
        public T Item
        {
            get => item;
            set
            {
                item = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
            }
        }
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }
        #endregion

        #region Constructors
        public CheckedListItem()
        {
        }

        public CheckedListItem(T item, Annotations annots, bool isChecked = false)
        {
            this.item = item;
            // The setter raises PropertyChanged, but no handler can be attached yet, so the event
            // reaches no one.
            IsChecked = isChecked;
            annotations = annots;
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        public void CheckedListItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IsChecked")
            {
                // The cast throws unless the sender is a CheckedListItem<Customer>, and this
                // entry's mDoc must already be assigned before any change arrives.
                CheckedListItem<Customer> senderCast = (CheckedListItem<Customer>)sender;
                if (senderCast.IsChecked)
                {
                    mDoc.GetAnnotationMgr().SetAnnotationLayer(senderCast.Item.AnnotViewID, senderCast.Item.CompPath);
                }
                else
                {
                    if (annotations.TopAnnotViews.SelectedItem != this)
                    {
                        mDoc.GetAnnotationMgr().UnsetAnnotationLayer(senderCast.Item.AnnotViewID, senderCast.Item.CompPath);
                    }
                    else
                    {
                        // Re-checking raises PropertyChanged again; if this handler is attached,
                        // it then takes the checked path and sets the layer once more.
                        senderCast.IsChecked = true;
                    }
                }
            }
        }
        #endregion
    }
}
