/*
 * Fifteen markup and measure tools with implicit values from 0 to 14, so inserting or reordering
 * members shifts every later value.
 */
namespace eDrawings.Interop.EModelMarkupControl
{
    public enum EMVMarkupOperators
    {
        eMVOperatorMarkupTextWithLeader,
        eMVOperatorMarkupText,
        eMVOperatorMarkupCloudWithLeader,
        eMVOperatorMarkupCloudWithText,
        eMVOperatorMarkupCloud,
        eMVOperatorMarkupLine,
        eMVOperatorMarkupRectangle,
        eMVOperatorMarkupCircle,
        eMVOperatorMarkupArc,
        eMVOperatorMarkupSpline,
        eMVOperatorMarkupDimension,
        eMVOperatorMeasure,
        eMVOperatorMoveComponent,
        eMVOperatorMarkupImage,
        eMVOperatorStamp
    }
}
