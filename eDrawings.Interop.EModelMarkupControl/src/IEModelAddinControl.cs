/*
 * COM interface with one call that hands the control a pointer-sized value for its main frame.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// Based on IUnknown, so SetMainFrame is reachable only through the vtable, not IDispatch.
    /// </summary>
    [ComImport, Guid("479D8FA4-66FE-436E-9373-1E2207260FA3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEModelAddinControl
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMainFrame([In, ComAliasName("eDrawings.Interop.EModelMarkupControl.LONG_PTR")] long inValue);
    }
}
