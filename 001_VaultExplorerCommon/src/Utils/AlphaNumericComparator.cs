/*
 * Compares strings in natural order, so digit runs compare by numeric value rather than character
 * by character. Each string is cut into alternating runs of digits and non-digits, and the runs
 * are compared pair by pair until one pair differs.
 */
using System;
using System.Collections;

namespace VaultExplorer.Common.Utils
{
    public class AlphaNumericComparator : IComparer
    {
        public int Compare(object x, object y)
        {
            string s1 = x as string;
            if (s1 == null)
            {
                // Any argument that is not a string compares equal to everything.
                return 0;
            }
            string s2 = y as string;
            if (s2 == null)
            {
                return 0;
            }

            int len1 = s1.Length;
            int len2 = s2.Length;
            int marker1 = 0;
            int marker2 = 0;

            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2)
            {
                string substring1;
                bool isNumeric1;
                CopyAlphaOrNumericSubstring(s1, ref marker1, len1, out substring1, out isNumeric1);

                string substring2;
                bool isNumeric2;
                CopyAlphaOrNumericSubstring(s2, ref marker2, len2, out substring2, out isNumeric2);

                int result;
                if (!isNumeric1 || !isNumeric2)
                {
                    // If either run is non-digit, both runs are compared as ordinary strings.
                    result = substring1.CompareTo(substring2);
                }
                else
                {
                    // For digit runs, the longer run after stripping leading zeros is larger.
                    // Equal lengths compare by text, and an exact tie falls back to the original
                    // length, so "7" sorts before "007". Example: "file2" vs "file10" gives runs
                    // "file"/"file" (equal), then "2"/"10" with lengths 1 and 2, so file2 comes
                    // first.
                    string trimmed1 = substring1.TrimStart('0');
                    string trimmed2 = substring2.TrimStart('0');
                    result = trimmed1.Length.CompareTo(trimmed2.Length);
                    if (result == 0)
                    {
                        result = trimmed1.CompareTo(trimmed2);
                        if (result == 0)
                        {
                            result = substring1.Length.CompareTo(substring2.Length);
                        }
                    }
                }

                if (result != 0)
                {
                    return result;
                }
            }

            // Every compared run matched, so the string with characters left over sorts later:
            // "ab" vs "ab1" gives 2 - 3 = -1.
            return len1 - len2;
        }

        /// <summary>
        /// Returns the longest run starting at fromIndex whose characters are all digits or all
        /// non-digits (by Char.IsDigit) and moves fromIndex past it. At the end of the string it
        /// yields an empty, non-numeric run.
        /// </summary>
        private void CopyAlphaOrNumericSubstring(string source, ref int fromIndex, int sourceLength, out string substring, out bool isNumeric)
        {
            if (fromIndex >= sourceLength)
            {
                substring = "";
                isNumeric = false;
                return;
            }

            char c = source[fromIndex];
            isNumeric = Char.IsDigit(c);
            for (int index = fromIndex + 1; index < sourceLength; ++index)
            {
                c = source[index];
                if (isNumeric != Char.IsDigit(c))
                {
                    substring = source.Substring(fromIndex, index - fromIndex);
                    fromIndex = index;
                    return;
                }
            }

            substring = source.Substring(fromIndex);
            fromIndex = sourceLength;
        }
    }
}
