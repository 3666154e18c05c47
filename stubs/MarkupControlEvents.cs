// Stand-in for the engine's markup control (a COM control that can't be had here): its
// connection point container for the events interface. Advised sinks are kept by cookie and
// RaiseMeasureResultsChanged calls OnMeasureResultsChanged on each, as the control does when a
// measure result changes.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using eDrawings.Interop.EModelMarkupControl;

namespace E_NET
{
    public class MarkupControlEvents : IConnectionPointContainer, IConnectionPoint
    {
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        static readonly Guid EventsGuid = typeof(_IEModelMarkupControlEvents).GUID;

        readonly SortedDictionary<int, _IEModelMarkupControlEvents> sinks = new SortedDictionary<int, _IEModelMarkupControlEvents>();
        int nextCookie = 1;

        /// <summary>
        /// Cookies of the sinks advised now.
        /// </summary>
        public ICollection<int> AdvisedCookies { get { return sinks.Keys; } }

        public void RaiseMeasureResultsChanged()
        {
            foreach (_IEModelMarkupControlEvents sink in new List<_IEModelMarkupControlEvents>(sinks.Values))
            {
                sink.OnMeasureResultsChanged();
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid != EventsGuid)
            {
                ppCP = null;
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            }
            ppCP = this;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // The control's callers only find the one connection point by its interface.
            throw new NotSupportedException();
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = EventsGuid;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = nextCookie++;
            sinks.Add(pdwCookie, (_IEModelMarkupControlEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            if (!sinks.Remove(dwCookie))
            {
                throw new COMException("Unknown cookie " + dwCookie, CONNECT_E_NOCONNECTION);
            }
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotSupportedException();
        }
    }
}
