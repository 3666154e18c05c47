/*
 * Routes handlers of the .NET measure-results event to this provider's add and remove methods, and
 * tears down the COM connection. Under a lock on this instance, Finalize unadvises each listed
 * sink by its cookie, then releases and clears the connection point.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace eDrawings.Interop.EModelMarkupControl
{
    internal sealed partial class _IEModelMarkupControlEvents_EventProvider
    {
        event _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler _IEModelMarkupControlEvents_Event.OnMeasureResultsChanged
        {
            add { add_OnMeasureResultsChanged(value); }
            remove { remove_OnMeasureResultsChanged(value); }
        }

        /// <summary>
        /// Unadvises every sink still listed and releases the connection point.
        /// </summary>
#pragma warning disable CS0465
        public void Finalize()
#pragma warning restore CS0465
        {
            bool lockTaken = false;
            try
            {
                // The lockTaken flag lets the finally block exit the monitor only if Enter
                // acquired it.
                Monitor.Enter(this, ref lockTaken);
                // Null after a previous Finalize, so a second call does nothing.
                if (m_ConnectionPoint != null)
                {
                    foreach (_IEModelMarkupControlEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    m_aEventSinkHelpers = null;
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
    }
}
