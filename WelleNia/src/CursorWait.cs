using System;
using System.Windows.Forms;

namespace WelleNia
{
    /// <summary>
    /// Ändert den Cursor während die Methode läuft. Dieser wird nach Task Erledigung wieder zurückgesetzt.
    /// </summary>
    public class CursorWait : IDisposable
    {
        /// <summary>
        /// Use in a using block. Dispose always sets Default and clears UseWaitCursor, even if this
        /// instance did not set it.
        /// </summary>
        public CursorWait(bool appStarting = false, bool applicationCursor = false)
        {
            // Set the Current cursor
            Cursor.Current = appStarting ? Cursors.AppStarting : Cursors.WaitCursor;
            if (applicationCursor) Application.UseWaitCursor = true;
        }

        public void Dispose()
        {
            Cursor.Current = Cursors.Default;
            Application.UseWaitCursor = false;
        }
    }
}
