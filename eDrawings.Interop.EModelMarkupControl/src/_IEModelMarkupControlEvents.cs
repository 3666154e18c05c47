/*
 * COM event interface for the markup control and the managed delegate type used for its single
 * event. OnMeasureResultsChanged has DispId 1 and takes no arguments.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    [ComVisible(false)]
    public delegate void _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler();

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("ECD1C9CE-D142-4AA8-A96D-110A33D3B4B5"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IEModelMarkupControlEvents
    {
        /// <summary>
        /// PreserveSig keeps the method signature exactly as declared, with no HRESULT-to-exception
        /// rewriting.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnMeasureResultsChanged();
    }
}
