using System.Runtime.InteropServices;

namespace eDrawings.Interop.EModelMarkupControl
{
    /// <summary>
    /// Coclass interface: "new EModelMarkupControl()" creates EModelMarkupControlClass.
    /// </summary>
    [ComImport, CoClass(typeof(EModelMarkupControlClass)), Guid("B12D21DB-9EED-4280-B1CE-5CCBA110C716")]
    public interface EModelMarkupControl : IEModelMarkupControl, _IEModelMarkupControlEvents_Event
    {
    }
}
