/*
 * Markup control features that can be read or switched; each value is a distinct power of two,
 * from 1 to 16.
 */
namespace eDrawings.Interop.EModelMarkupControl
{
    public enum EMVMarkupEnableFeatures
    {
        eMVMarkupMenuSaveMarkup = 1,
        eMVMarkupToolBar = 2,
        eMVMarkupLoadMarkupSilent = 4,
        eMVMarkupDisableMarkupTab = 8,
        eMVMarkupDisableStampTab = 16
    }
}
