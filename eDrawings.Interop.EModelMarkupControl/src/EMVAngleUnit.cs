/*
 * Two units for angle values, passed to SetMeasureUnits with a distance unit.
 */
namespace eDrawings.Interop.EModelMarkupControl
{
    public enum EMVAngleUnit
    {
        eMVDegrees,
        eMVRadians
    }
}
