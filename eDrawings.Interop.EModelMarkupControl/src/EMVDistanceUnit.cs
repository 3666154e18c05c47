/*
 * Six units for measured distances, passed to SetMeasureUnits with an angle unit.
 */
namespace eDrawings.Interop.EModelMarkupControl
{
    public enum EMVDistanceUnit
    {
        eMVMillimeters,
        eMVCentimeters,
        eMVMeters,
        eMVInches,
        eMVFeet,
        eMVFeetAndInches
    }
}
