/*
 * Holds one item of type T with a numeric index and a reference to an E_NET ink markup, and raises
 * PropertyChanged only when Item is set, so a bound view refreshes on that change.
 */
using System;
using System.ComponentModel;

public class InkMarkupNode<T>:INotifyPropertyChanged
{
    public E_NET.E_NET_InkMarkup iInkMarkup;

    private T item;
    private UInt32 iIndex=0;
    public InkMarkupNode()
    {
    }

    public InkMarkupNode(T item, UInt32 index, bool isChecked = false)
    {
        iIndex = index;
        this.item = item;
    }

    public T Item
    {
        get { return item; }
        set
        {
            item = value;
            // With no handlers attached, the event is null and is skipped rather than invoked.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Item"));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void InkMarkupNode_PropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
    }
}
