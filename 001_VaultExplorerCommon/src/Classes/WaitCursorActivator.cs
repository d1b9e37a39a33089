/*
 * Shows the wait cursor while a using block runs. The field captures the current cursor before the
 * constructor changes it, and Dispose puts it back if it differs.
 */
using System;
using System.Windows.Forms;

namespace VaultExplorer.Common.Classes
{
    public class WaitCursorActivator : IDisposable
    {
        #region Fields

        private Cursor previousCursor = Cursor.Current;

        #endregion Fields

        #region Constructors

        public WaitCursorActivator()
        {
            Cursor.Current = Cursors.WaitCursor;
        }        
        #endregion Constructors

        #region Methods

        public void Dispose()
        {
            if (Cursor.Current != this.previousCursor)
                Cursor.Current = this.previousCursor;
        }

        #endregion Methods
    }
}
