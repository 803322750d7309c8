using System;
using System.Windows;
using System.Windows.Input;

namespace ReflectionStudio.Core.Helpers
{
    /// <summary>
    /// Shows the wait cursor over the owner while its using block runs.
    /// </summary>
    public class LongOperation : IDisposable
    {
        private FrameworkElement owner;
        private Cursor oldCursor;

        public LongOperation(FrameworkElement owner, string message)
        {
            this.owner = owner;
            oldCursor = owner.Cursor;
            owner.Cursor = Cursors.Wait;
        }

        public void Dispose()
        {
            owner.Cursor = oldCursor;
        }
    }
}
