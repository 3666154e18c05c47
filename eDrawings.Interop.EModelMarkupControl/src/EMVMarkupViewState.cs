/*
 * View states for the markup control; eMVMarkupExplode is the only one and has the value 1.
 */
namespace eDrawings.Interop.EModelMarkupControl
{
    public enum EMVMarkupViewState
    {
        eMVMarkupExplode = 1
    }
}
