using System;
using System.Collections.Generic;
using System.Linq;

namespace VaultExplorer.Common.Utils
{
    public class ParseParametersHelper
    {
        public static string GetFirstValue(
            string parametersText,
            string parameter,
            StringComparison comparison = StringComparison.Ordinal,
            string pairsSplitter = "|",
            string nameValueSplitter = "=")
        {
            // Null is returned for a missing input, an absent parameter, or a parameter equal to a
            // splitter. An empty string is returned for a present parameter with no value.
            if (string.IsNullOrWhiteSpace(parametersText) || string.IsNullOrWhiteSpace(parameter))
            {
                return null;
            }

            // Discard any excesses:
            parameter = parameter.Trim();
            if (parameter == pairsSplitter || parameter == nameValueSplitter)
            {
                return null;
            }

            // Let's find starting position for the property:
            var parameterWithEqual = parameter;
            // A parameter ending with the name-value splitter is searched as given; otherwise the
            // name-value splitter is appended, so "A" is searched as "A=".
            if (!parameterWithEqual.EndsWith(nameValueSplitter))
            {
                parameterWithEqual += nameValueSplitter;
            }

            var startPosition = parametersText.IndexOf(parameterWithEqual, comparison);
            if (startPosition == -1)
            {
                return null;
            }

            // If preceding character is not a pairs splitter then search again:
            if (startPosition > 0 && parametersText[startPosition - 1] != pairsSplitter[0])
            {
                startPosition = parametersText.IndexOf(pairsSplitter + parameterWithEqual, comparison);
                if (startPosition != -1)
                {
                    startPosition += pairsSplitter.Length;
                }
            }

            if (startPosition == -1)
            {
                return null;
            }

            // Parameter value starts after '=' sign:
            var parameterStartPos = startPosition + parameterWithEqual.Length;
            if (parameterStartPos >= parametersText.Length)
            {
                return string.Empty;
            }

            // Find out parameter's end: next property's start oroehrwise the very end of string:
            var parameterEndPosition = parametersText.IndexOf(pairsSplitter, parameterStartPos);
            if (parameterEndPosition == -1)
            {
                parameterEndPosition = parametersText.Length;
            }

            // Extract
            var parameterValueLength = parameterEndPosition - parameterStartPos;
            if (parameterValueLength <= 0)
            {
                return string.Empty;
            }

            return parametersText.Substring(parameterStartPos, parameterValueLength);
        }

        public static List<string> GetValues(
            string parametersText,
            string parameterName,
            string parametersSplitter = "|",
            string valuesSplitter = ",",
            string nameValueSplitter = "=")
        {
            if (string.IsNullOrWhiteSpace(parametersText) || string.IsNullOrWhiteSpace(parameterName))
            {
                return null;
            }

            // Empty pairs are dropped. The name match is case-insensitive and uses
            // nameValueSplitter.
            var keyValuePairs = parametersText.Split(new[] { parametersSplitter }, StringSplitOptions.RemoveEmptyEntries);
            var parameterNamePattern = parameterName + nameValueSplitter;
            var parameter = keyValuePairs.FirstOrDefault(x => x.StartsWith(parameterNamePattern, StringComparison.InvariantCultureIgnoreCase));
            // Everything after the name-value splitter is the value, so "A=x=y" yields "x=y", and a
            // bare "A=" yields no values.
            var parameterValue = parameter?.Substring(parameterNamePattern.Length);
            if (parameterValue == null)
            {
                return null;
            }

            // Empty pieces are removed, so "1,,2" yields two values.
            return parameterValue.Split(new[] { valuesSplitter }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
