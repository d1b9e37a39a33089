/*
 * Argument guards that throw when a reference argument is null, or when a string is null, empty or
 * whitespace.
 */
using System;

namespace VaultExplorer.Common.Utils
{
    public class ContractsHelper
    {
        public static void RequiresNotNullArgument<TValue>(TValue argValue, string argName = null) where TValue : class
        {
            if (argValue == null)
                throw new ArgumentNullException(argName ?? string.Empty);
        }

        public static void RequiresNonEmptyArgument(string argValue, string argName = null)
        {
            // A missing argName becomes an empty string for the exception.
            if (string.IsNullOrWhiteSpace(argValue))
                throw new ArgumentException(argName ?? string.Empty);
        }
    }
}
