/*
 * Holds a fixed set of WPF RoutedCommand objects in static fields, so that any element or binding
 * in the program can refer to the same instances. A RoutedCommand runs no code itself: invoking
 * one raises routed events that travel the element tree until a CommandBinding for that exact
 * instance handles them.
 */
using System.Windows.Input;

namespace eDrawings
{
    /// <summary>
    /// Contains all eDrawings command Routed commands
    /// </summary>
    public static class MainWindowCommand
    {
        /// <summary>
        /// Each field is built with the parameterless constructor, so it has an empty name and no
        /// input gestures. The fields are not readonly, so assigning a new instance would cut off
        /// every binding made against the old one.
        /// </summary>
        public static RoutedCommand ESCAPE_CMD = new RoutedCommand();
        public static RoutedCommand FILESAVEAS_CMD = new RoutedCommand();
        public static RoutedCommand FILESAVE_CMD = new RoutedCommand();
        public static RoutedCommand FILEOPEN_CMD = new RoutedCommand();
        public static RoutedCommand FILEOPENINVR_CMD = new RoutedCommand();
        public static RoutedCommand PRINT_CMD = new RoutedCommand();
        public static RoutedCommand PAGESETUP_CMD = new RoutedCommand();
        public static RoutedCommand CLOSE_CMD = new RoutedCommand();
        public static RoutedCommand ZOOMTOFIT_CMD = new RoutedCommand();
        public static RoutedCommand EXPLODE_CMD = new RoutedCommand();
        public static RoutedCommand HOME_CMD = new RoutedCommand();
        public static RoutedCommand FRONTVIEW_CMD = new RoutedCommand();
        public static RoutedCommand BACKVIEW_CMD = new RoutedCommand();
        public static RoutedCommand LEFTVIEW_CMD = new RoutedCommand();
        public static RoutedCommand RIGHTVIEW_CMD = new RoutedCommand();
        public static RoutedCommand TOPVIEW_CMD = new RoutedCommand();
        public static RoutedCommand BOTTOMVIEW_CMD = new RoutedCommand();
        public static RoutedCommand ISOVIEW_CMD = new RoutedCommand();
        public static RoutedCommand UNDO_CMD = new RoutedCommand();
        public static RoutedCommand REDO_CMD = new RoutedCommand();
        public static RoutedCommand THREED_PRINT_MARKETPLACE = new RoutedCommand();
        public static RoutedCommand SEG_BROWSER = new RoutedCommand();
    }
}
