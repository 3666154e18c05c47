namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// Event sink passed to Advise. Each instance holds one handler and the cookie that Advise
    /// returned for it.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden), global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IEModelMarkupControlEvents_SinkHelper : _IEModelMarkupControlEvents
    {
        public _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler m_OnMeasureResultsChangedDelegate;
        public int m_dwCookie;
        public void OnMeasureResultsChanged()
        {
            // A sink with a null delegate takes the call and does nothing.
            if (m_OnMeasureResultsChangedDelegate != null)
            {
                m_OnMeasureResultsChangedDelegate();
                return;
            }
        }
        internal _IEModelMarkupControlEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnMeasureResultsChangedDelegate = null;
        }
    }
}
