using System;
using System.Threading.Tasks;

namespace VaultExplorer.Common.Threading
{
    /// <summary>
    /// Runs async code to the end from synchronous code.
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// The delegate runs on the thread pool, so its awaits never need the caller's
        /// synchronization context, which stays blocked until the result is there. Failures are
        /// rethrown as they are, not wrapped.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
