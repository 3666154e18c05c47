using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// .NET view of the outgoing interface: a handler added to the event is advised through
    /// _IEModelMarkupControlEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_IEModelMarkupControlEvents), typeof(_IEModelMarkupControlEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IEModelMarkupControlEvents_Event
    {
        event _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler OnMeasureResultsChanged;
    }
}
