using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// Coclass interface: "new EModelNonVersionSpecificMarkupControl()" creates
    /// EModelNonVersionSpecificMarkupControlClass.
    /// </summary>
    [ComImport, CoClass(typeof(EModelNonVersionSpecificMarkupControlClass)), Guid("B12D21DB-9EED-4280-B1CE-5CCBA110C716")]
    public interface EModelNonVersionSpecificMarkupControl : IEModelMarkupControl, _IEModelMarkupControlEvents_Event
    {
    }
}
