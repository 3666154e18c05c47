using System;

namespace eDrawings
{
    /// <summary>
    /// Shows the wait cursor for the lifetime of a using block.
    /// </summary>
    public class BusyCursor : IDisposable
    {
        public BusyCursor()
        {
            ForceBusyCursor.ForceBusy();
        }

        public void Dispose()
        {
            ForceBusyCursor.Restore();
        }
    }
}
