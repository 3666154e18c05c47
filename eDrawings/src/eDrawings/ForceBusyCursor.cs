using System.Windows.Input;

namespace eDrawings
{
    public class ForceBusyCursor
    {
        /// <summary>
        /// Shared across all callers because the class is static in use; only one saved cursor
        /// exists at a time.
        /// </summary>
        private static Cursor mPreviousCursor;

        public static void ForceBusy()
        {
            // Saving only when the override is not already Wait means repeated ForceBusy calls
            // keep the cursor from before the first call, and Restore returns to that.
            if (Mouse.OverrideCursor != Cursors.Wait)
            {
                mPreviousCursor = Mouse.OverrideCursor;
            }
            Mouse.OverrideCursor = Cursors.Wait;
        }
        public static void Restore()
        {
            Mouse.OverrideCursor = mPreviousCursor;
        }
    }
}
