/*
 * Connects managed OnMeasureResultsChanged handlers to the control's COM connection point. The
 * first add looks up the connection point. Each handler then gets its own sink helper, advised
 * separately with its own cookie. Removal unadvises the first sink holding an equal delegate. When
 * the last one is removed, the connection point is released and the state is reset, so a later add
 * starts again from Init. Add and remove both lock on this instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace eDrawings.Interop.EModelMarkupControl
{
    internal sealed partial class _IEModelMarkupControlEvents_EventProvider : _IEModelMarkupControlEvents_Event, IDisposable
    {
        /// <summary>
        /// The container is held weakly so the provider does not keep the COM object alive.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Null before the first add and again after the last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// The weak target is read here, so the container must still be alive when the first
        /// handler is added.
        /// </summary>
        private void Init()
        {
            Guid eventsGuid = typeof(_IEModelMarkupControlEvents).GUID;
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref eventsGuid, out m_ConnectionPoint);
            m_aEventSinkHelpers = new ArrayList();
        }
        public void add_OnMeasureResultsChanged(_IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler handler)
        {
            // lockTaken makes the finally block call Monitor.Exit only if the lock was actually
            // acquired.
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);

                // A null connection point means there is no subscription yet, or the last one was
                // removed, so the lookup runs again.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IEModelMarkupControlEvents_SinkHelper sinkHelper = new _IEModelMarkupControlEvents_SinkHelper();
                // Advise writes the cookie into the helper. An event that arrives before the
                // delegate is set hits the helper's null check and is dropped.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnMeasureResultsChangedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        public void remove_OnMeasureResultsChanged(_IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // A null list means nothing is subscribed, so the remove does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IEModelMarkupControlEvents_SinkHelper sinkHelper = (_IEModelMarkupControlEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate equality compares target and method, and only the first
                            // match is removed, so a handler added twice must be removed twice.
                            if (sinkHelper.m_OnMeasureResultsChangedDelegate != null && sinkHelper.m_OnMeasureResultsChangedDelegate.Equals(handler))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count was taken before RemoveAt, so 1 means the list is now
                                // empty; for example, with two handlers, count is 2 and the
                                // connection point is kept.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                        }
                        while (index < count);
                    }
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
        public _IEModelMarkupControlEvents_EventProvider(object connectionPointContainer)
        {
            // trackResurrection is false, so the reference stops tracking the container once it is
            // finalized.
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)connectionPointContainer, false);
        }
        /// <summary>
        /// Runs finalization now and then suppresses the later finalizer call.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
