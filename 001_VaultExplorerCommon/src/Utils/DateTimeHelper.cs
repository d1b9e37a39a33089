using System;
using System.Globalization;

namespace VaultExplorer.Common.Utils
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Reads a vault date text, in UTC such as "2016-03-26 13:37:00", as the local time that
        /// the host's date values hold. Empty or unreadable text gives false.
        /// </summary>
        public static bool TryParseDelphiLocalDateTime(string text, out DateTime localDateTime)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out localDateTime);
        }
    }
}
