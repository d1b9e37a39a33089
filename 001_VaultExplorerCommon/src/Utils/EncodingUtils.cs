/*
 * Converts vault parameter names to and from an encoded form and memoizes the encodings. Names in
 * a fixed sorted list keep their text and get the CSuffixNonFacet marker appended. Every other
 * name has each space or printable ASCII punctuation character replaced by an underscore and two
 * uppercase hex digits, and then gets CSuffixFacet. DecodeVaultParameterName reverses the escapes
 * and strips whichever marker it finds. Encoded results go into a static concurrent dictionary
 * shared by all callers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VaultExplorer.Common.Utils
{
    public class EncodingUtils
    {
        public const string CSuffixNonFacet = "C623975962814A5FAAD7FA1CD85DA0DB";
        public const string CSuffixFacet = "DD420E8DDD8B445E911A0601BB2B6D53";

        /// <summary>
        /// Maps each original name to its encoded form. It is filled by
        /// EncodeVaultParameterNameCore and never cleared in this class.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> encodedParameterNamesCache = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Built and sorted once during type initialization so that IsNonFacetParameterName can
        /// binary-search it. The search is ordinal, so matching is case-sensitive.
        /// </summary>
        private static readonly List<string> nonFacetParameterNames = GetNonFacetSortedParemeterNames();

        public static string EncodeVaultParameterName( string parameterName )
        {
            // Null, empty and whitespace-only names are returned unchanged and are never cached.
            if( string.IsNullOrWhiteSpace( parameterName ) )
            {
                return parameterName;
            }
            string result;
            // On a miss the core method both computes the value and stores it. If two threads miss
            // at once, each computes the same string and writes it.
            if( !encodedParameterNamesCache.TryGetValue( parameterName, out result ) )
            {
                result = EncodeVaultParameterNameCore( parameterName );
            }
            return result;
        }

        private static string EncodeVaultParameterNameCore( string parameterName )
        {
            var sb = new StringBuilder();
            if( IsNonFacetParameterName( parameterName ) )
            {
                // Non-facet names are not escaped, so only the marker tells them apart.
                sb.Append( parameterName + CSuffixNonFacet );
            }
            else
            {
                for( int i = 0; i < parameterName.Length; i++ )
                {
                    char c = parameterName[ i ];
                    // The four ranges cover the space and all printable ASCII punctuation.
                    // Letters, digits, control characters and anything above '~' pass through
                    // unchanged. Example: "Part No." becomes "Part_20No_2E" followed by
                    // CSuffixFacet.
                    if( c >= ' ' && c <= '/' || c >= ':' && c <= '@' || c >= '[' && c <= '`' || c >= '{' && c <= '~' )
                    {
                        sb.AppendFormat( "_{0:X2}", ( ushort )c );
                    }
                    else
                    {
                        sb.Append( c );
                    }
                }
                sb.Append( CSuffixFacet );
            }
            encodedParameterNamesCache[ parameterName ] = sb.ToString();
            return sb.ToString();
        }


        public static string DecodeVaultParameterName( string parameterName )
        {
            if( parameterName == null )
            {
                // Null is rejected here, whereas encoding returns null unchanged.
                throw new ArgumentException( "parameterName" );
            }

            // Without an underscore there is no escape to undo, so only a marker is removed. The
            // facet marker is tried first.
            if( parameterName.IndexOf( '_' ) < 0 )
            {
                if (!RemoveSuffix(ref parameterName, CSuffixFacet))
                {
                    RemoveSuffix( ref parameterName, CSuffixNonFacet );
                }
                return parameterName;
            }

            var sb = new StringBuilder( parameterName );
            for( int i = 0; i < sb.Length; i++ )
            {
                if( sb[ i ] == '_' )
                {
                    // Takes at most two hex digits. An underscore at the very end yields an empty
                    // substring, which fails to parse.
                    int charactersToDecodeCount = Math.Min( 2, ( sb.Length - i - 1 ) );
                    int value;
                    // A valid nonzero hex pair is folded back into one character and its digits
                    // are removed, so the loop continues right after it. Example: "A_20B" becomes
                    // "A B". A failed parse or "00" leaves the digits in place and turns the
                    // underscore into '?'.
                    if( int.TryParse( sb.ToString().Substring( i + 1, charactersToDecodeCount ), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture.NumberFormat, out value ) && value != 0 )
                    {
                        sb[ i ] = ( char )value;
                        sb.Remove( i + 1, charactersToDecodeCount );
                    }
                    else
                    {
                        sb[ i ] = '?';
                    }
                }
            }
            // Markers are removed after unescaping. They contain no underscore, and each escape
            // consumes only two characters, so the loop leaves the markers intact.
            if (!RemoveSuffix(sb, CSuffixFacet))
            {
                RemoveSuffix( sb, CSuffixNonFacet );
            }
            return sb.ToString();
        }

        private static bool RemoveSuffix( StringBuilder text, string suffix )
        {
            // Removes the first occurrence of the suffix wherever it appears, not only at the end,
            // and reports whether one was found.
            int index = text.ToString().IndexOf( suffix );
            if( index >= 0 )
            {
                text.Remove( index, suffix.Length );
            }
            return index >= 0;
        }

        private static bool RemoveSuffix( ref string text, string suffix )
        {
            int index = text.IndexOf( suffix );
            if( index >= 0 )
            {
                text = text.Remove( index, suffix.Length );
            }
            return index >= 0;
        }

        private static List<string> GetNonFacetSortedParemeterNames()
        {
            var nonFacetParemeterNames = new List<string>
            {
                "Id",
                Helpers.CParamNameHrid,
                Helpers.CParamNameDescription,
                Helpers.CParamNameComment,
                Helpers.CParamNameFolderFullPath,
                Helpers.CParamNameFolderGuid,
                Helpers.CParamNameUpdated,
                Helpers.CParamNameLifecycleStateGUID,
                "Text",
                "DynamicData",
                Helpers.CParamNameSourceVaultGUID,
                Helpers.CParamNameSourceGUID,
                Helpers.CParamNameItemGUID
            };
            nonFacetParemeterNames.Sort();
            return nonFacetParemeterNames;
        }

        private static bool IsNonFacetParameterName( string parameterName )
        {
            return nonFacetParameterNames.BinarySearch( parameterName, StringComparer.Ordinal ) >= 0;
        }
    }
}
