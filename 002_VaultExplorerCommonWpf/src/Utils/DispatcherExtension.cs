/*
 * Dispatcher helpers: one runs a parameterless delegate on the dispatcher's thread and returns its
 * result, and one pumps queued dispatcher work until the pending background-priority items have
 * run.
 */
using System;
using System.Windows.Threading;

namespace VaultExplorer.Common.Wpf.Utils
{
    public static class DispatcherExtension
    {
        private static readonly object[] emptyParams = new object[0];

        public static object InvokeUiDelegate(this Dispatcher dispatcher, Delegate uiMethod)
        {
            if (dispatcher == null || uiMethod == null)
                return null;

            // On the owning thread the delegate runs directly. Action and MethodInvoker are called
            // without reflection and give null, and other delegate types go through DynamicInvoke
            // with no arguments.
            if (dispatcher.CheckAccess())
            {
                if (uiMethod is Action action)
                {
                    action();
                    return null;
                }

                if (uiMethod is System.Windows.Forms.MethodInvoker methodInvoker)
                {
                    methodInvoker();
                    return null;
                }

                return uiMethod.DynamicInvoke(emptyParams);
            }

            // From another thread the call is marshalled and blocks until the delegate has
            // finished on the UI thread.
            return dispatcher.Invoke(uiMethod, Array.Empty<object>());
        }

        public static void DoEvents(this Dispatcher dispatcher)
        {
            if (dispatcher == null)
                return;

            DispatcherFrame frame = new DispatcherFrame();
            // The exit callback is queued at Background priority, so input, layout and render work
            // queued at higher priority runs before the nested frame ends.
            dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            // PushFrame runs a nested message loop that returns once ExitFrame clears Continue.
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
