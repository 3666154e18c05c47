/*
 * COM sink passed to Advise. It holds one managed handler and the cookie that identifies its
 * subscription, and forwards each event to that handler.
 */
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IEModelMarkupControlEvents_SinkHelper : _IEModelMarkupControlEvents
    {
        public _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler m_OnMeasureResultsChangedDelegate;
        /// <summary>
        /// Cookie from Advise, needed later by Unadvise.
        /// </summary>
        public int m_dwCookie;
        public void OnMeasureResultsChanged()
        {
            // With no delegate set, the event is ignored.
            if (m_OnMeasureResultsChangedDelegate != null)
            {
                m_OnMeasureResultsChangedDelegate();
            }
        }
        internal _IEModelMarkupControlEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnMeasureResultsChangedDelegate = null;
        }
    }
}
