/*
 * Static helpers shared by the vault explorer code. They probe COM objects for specific
 * interfaces, split encoded parameter names into name and unit type, walk vault folder trees to
 * find a folder or build its backslash path, and move navigation settings between
 * VaultStateEventArg objects and async contexts as "Nav_" string parameters. They also build and
 * parse navigation command strings and query strings, and create or increment revision ids under
 * multi-level naming schemes. The only mutable shared state is the cached system folder and the
 * license delegate; GetIsEditorsLicense returns true until SetIsEditorsLicenseValueFunction has
 * supplied a delegate.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using VaultExplorer.Common.Entities;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;
using Entities = VaultExplorer.Common.Entities;
using ENUMS = VaultExplorer.Common.Enums;
using UTILS = VaultExplorer.Common.Utils;
using VaultExplorer.Common.Enums;
using Altium.Controls.Wpf.Dialogs;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace VaultExplorer.Common.Utils
{
    public static class Helpers
    {
        /// <summary>
        /// Read by PrintContext: when false, context dumps are skipped unless the caller passes
        /// ignoreRestrictions.
        /// </summary>
        public static readonly bool IsDebugMode;

        /// <summary>
        /// Cache for AdsystemFolder; while it stays empty, each read of the property repeats the
        /// client lookup.
        /// </summary>
        private static string adsystemFolder = string.Empty;

        public const string CParamNameId = "Id";
        public static readonly string CParamNameHrid = "HRID";
        public const string CParamNameText = "Text";
        public const string CParamNameDynamicData = "DynamicData";
        public static readonly string CParamNameDescription = "Description";
        public static readonly string CParamNameComment = "Comment";
        public static readonly string CParamNameFolderFullPath = "FolderFullPath";
        public static readonly string CParamNameFolderGuid = "FolderGUID";
        public static readonly string CParamNameUpdated = "Updated";
        public static readonly string CParamNameLifecycleStateGUID = "LifeCycleStateGUID";
        public static readonly string CParamNameSourceVaultGUID = "SourceVaultGUID";
        public static readonly string CParamNameSourceGUID = "SourceGUID";
        public static readonly string CParamNameItemGUID = "ItemGUID";

        public static readonly string CParamNameCat = "Cat";
        public static readonly string CParamNameItemHrid = "ItemHRID";
        public static readonly string CParamNameLifeCycle = "LifeCycle";

        public static readonly string CParamNameReleaseDate = "ReleaseDate";

        public static readonly string CParamNameReleaseDateNum = "ReleaseDateNum";

        public static readonly string CParamNameCreatedBy = "CreatedBy";

        public static readonly string CParamNameReleaseNote = "ReleaseNote";

        public static readonly string CParamNameModifiedBy = "ModifiedBy";

        public static readonly string CParamNameContentType = "ContentType";

        public static readonly string CParamNameConfigureVisibilityOnAdd = "ConfigureVisibilityOnAdd";

        public static readonly string CComponentTemplateVaultGuidParameter = "TemplateVaultGUID";
        public static readonly string CComponentTemplateItemGuidParameter = "TemplateItemGUID";
        public static readonly string CComponentTemplateRevisionGuidParameter = "TemplateRevisionGUID";

        /// <summary>
        /// GUID strings used as keys of ParameterTypes; the text key is also the type
        /// ParseParameter falls back to when no unit suffix is found.
        /// </summary>
        public const string ParameterTypeTextKey = "4884412E-AAD1-4E69-922A-23C1C75250B1";
        public const string ParameterTypeVoltKey = "28379228-D94F-4F3B-8038-3FE85C36E292";
        public const string ParameterTypeAmpereKey = "BC2897DA-2143-4E76-8318-50A159276C56";
        public const string ParameterTypeOhmKey = "B90F0DAE-B695-41F5-BCB0-0DE5F75C9E50";
        public const string ParameterTypeFaradKey = "0629FA77-BB3E-4045-91F0-CC1164D3D0AA";
        public const string ParameterTypeHenryKey = "DDF49AC0-734C-4C3E-82A9-0D5109AF02FB";
        public const string ParameterTypeWattsKey = "A40E567D-1324-4823-8379-FB7E896E18B9";
        public const string ParameterTypeHertzKey = "F4CAEC49-EE33-46C9-AF4A-260721F7AA26";
        public const string ParameterTypeCelsiusKey = "AB1C0C5E-0234-4A88-9ADD-184638343C79";
        public const string ParameterTypeDecibelKey = "5A9430B6-0CEE-4421-9B4D-C4D85138E548";
        public const string ParameterTypePercentKey = "935791AE-95D8-4D5E-B810-E9B66A56E5A5";
        public const string ParameterTypeMetreKey = "B0C104C5-1A99-4DE5-A539-D5FC817D4B3E";
        public const string ParameterTypeGramKey = "53176ED9-426D-47B6-A321-17B6CBE8A274";
        public const string ParameterTypeSecondKey = "9235072D-7541-4D79-BF65-C15ECBB62700";

        /// <summary>
        /// Maps each unit-type GUID key to its display label. The dictionary uses the default
        /// case-sensitive comparer, so a key must match the upper-case form exactly for
        /// IsParameterType to find it.
        /// </summary>
        public static readonly IDictionary<string, string> ParameterTypes = new Dictionary<string, string>
        {
            { ParameterTypeTextKey, "Text" },
            { ParameterTypeVoltKey, "Volt(V)" },
            { ParameterTypeAmpereKey, "Ampere(A)" },
            { ParameterTypeOhmKey, "Ohm" },
            { ParameterTypeFaradKey, "Farad(F)" },
            { ParameterTypeHenryKey, "Henry(H)" },
            { ParameterTypeWattsKey, "Watts(W)" },
            { ParameterTypeHertzKey, "Hertz(Hz)" },
            { ParameterTypeCelsiusKey, "Celsius(C)" },
            { ParameterTypeDecibelKey, "Decibel(dB)" },
            { ParameterTypePercentKey, "Percent(%)" },
            { ParameterTypeMetreKey, "Metre(m)" },
            { ParameterTypeGramKey, "Gram(g)" },
            { ParameterTypeSecondKey, "Second(s)" }
        };

        /// <summary>
        /// Set only through SetIsEditorsLicenseValueFunction and invoked afresh on every
        /// GetIsEditorsLicense call, so the answer can change over time.
        /// </summary>
        private static Func<bool> getIsEditorsLicenseValue;

        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; UriBuilder.Path keeps escapes such as %20, so the path
                // is unescaped before the file name is stripped to leave the directory. The value
                // is recomputed on every read.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        public static string AdsystemFolder
        {
            get
            {
                // Lazily computes the system root by cutting the system-templates folder just
                // after its last "System\" marker, e.g. "C:\X\System\Templates\" gives
                // "C:\X\System\".
                if (string.IsNullOrEmpty(adsystemFolder))
                {
                    string systemFolderMarker = @"System\";
                    string folder = DXP.IClientHelper.GetClientAPI(DXP.GlobalVars.Client).SpecialFolder_AltiumSystemTemplates();
                    int markerIndex = folder.LastIndexOf(systemFolderMarker);
                    // A marker at index 0, or none at all, leaves the cache empty and the property
                    // returns an empty string.
                    if (markerIndex > 0)
                    {
                        adsystemFolder = folder.Substring(0, markerIndex + systemFolderMarker.Length);
                    }
                }

                return adsystemFolder;
            }
        }

        // Create a new GUID For Vault
        public static string NewGuidUpperString()
        {
            // The default GUID format is 32 hex digits in hyphenated groups; upper-casing yields
            // the form used by the GUID constants in this class.
            return Guid.NewGuid().ToString().ToUpperInvariant();
        }

        public static DXP.IEDMS_Vault GetVault(string guid)
        {
            DXP.IEDMS_Vault vault = null;
            // Returns null when no vault manager is available; otherwise the result of the
            // manager's lookup by GUID is passed through.
            DXP.IEDMS_VaultManager vaultManager = EDP.Utils.GetVaultManager();
            if (vaultManager != null)
            {
                vault = DXP.IEDMS_VaultManagerHelper.GetInstalledVaultByGUID(vaultManager, guid);
            }

            return vault;
        }

        /// <summary>
        /// We check by if object supports a given interface by QueryInterface
        /// </summary>
        /// <param name="obj">Object to Check</param>
        /// <param name="interfaceArg">An Interface Name to Check</param>
        /// <returns>True/False</returns>
        public static bool Supports(object obj, Type interfaceArg)
        {
            // To check an object supports a specific managed interface, use
            // the Marshal.QueryInterface method with the object's QI for
            // IUnknown. The C# "is" operator uses late binding and will not
            // uncover interfaces failed against the IUnknown. 
            IntPtr pIUnk = Marshal.GetIUnknownForObject(obj);
            // The branches are tested in order and the first interface type that interfaceArg is
            // assignable to decides the result; if the object lacks that IID, false is returned
            // without trying the remaining branches.
            try
            {
                // Determines whether COM object supports
                // IVEN_Folder_ItemsSelectionChanged

                if (typeof(DXP.IVEN_Folder_ItemsSelectionChanged).IsAssignableFrom(interfaceArg))
                {
                    // Each branch passes the fixed IID string that belongs to the interface type
                    // it tests.
                    if (SupportsInterface("88A7CE93-3B03-4EF1-B46D-3935F8DFB88E", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Folder_Refresh
                else if (typeof(DXP.IVEN_Folder_Refresh).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("9B98BD01-6206-44C2-A710-C15B504FA2E0", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_AddFolderListToForceRefresh
                else if (typeof(DXP.IVEN_AddFolderListToForceRefresh).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("BDC189C3-F7D7-4B06-90B1-D0BF8E88EFDA", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Folder_ItemsLoaded
                else if (typeof(DXP.IVEN_Folder_ItemsLoaded).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("4DDC2865-838D-4FE3-B460-1740E26DC411", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Folder_EmptyView
                else if (typeof(DXP.IVEN_Folder_EmptyView).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("36DC6CD3-ECAF-4FDB-8A2D-EBA5C3368D40", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_AddNavigationWayPoint 
                else if (typeof(DXP.IVEN_AddNavigationWayPoint).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("8198B856-844C-46A0-AA91-72DA4F315F42", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Manager_RefreshView
                else if (typeof(DXP.IVEN_Manager_RefreshView).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("A99214F3-065B-4D4A-B393-A452549564C8", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Manager_SaveState
                else if (typeof(DXP.IVEN_Manager_SaveState).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("02A1067F-8D08-4C0E-9C85-F560BBC8B4D1", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Revision_VaultAction
                else if (typeof(DXP.IVEN_Revision_VaultAction).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("7BE16A31-BA0E-4B34-BAC3-AE1B2B46C9DD", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Folder_ItemsDblClick
                else if (typeof(DXP.IVEN_Folder_ItemsDblClick).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("B46081AF-112A-4327-8B59-DC10EC6A59B7", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Revision_RefreshFolder
                else if (typeof(DXP.IVEN_Revision_RefreshFolder).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("99F6D175-0E35-4059-B101-E719F8E99EF3", pIUnk))
                    {
                        return true;
                    }
                }
                // IVEN_Folder_ItemRevisionPlace
                else if (typeof(DXP.IVEN_Folder_ItemRevisionPlace).IsAssignableFrom(interfaceArg))
                {
                    if (SupportsInterface("96AE28B6-2820-45EC-852D-B75F3A70AE32", pIUnk))
                    {
                        return true;
                    }
                }
                else if ((typeof(DXP.IEDM_SearchFilter).IsAssignableFrom(interfaceArg)))
                {
                    if (SupportsInterface("19345FDC-2178-4110-A63F-67AFB03B3986", pIUnk))
                    {
                        return true;
                    }
                }
                else if ((typeof(DXP.IDragDropVaultComponent).IsAssignableFrom(interfaceArg)))
                {
                    if (SupportsInterface("B8B39EB7-43FE-4AF3-A72B-AACD8028F29D", pIUnk))
                    {
                        return true;
                    }
                }
                else
                {
                    // A type matching none of the branches is only logged and reported as
                    // unsupported.
                    Logger.Debug("Can't find matching interface. Object is not supported");
                }

                return false;
            }
            finally
            {
                // GetIUnknownForObject adds a reference to the IUnknown, so it is released here
                // even when a check throws.
                Marshal.Release(pIUnk);
            }
        }

        private static bool SupportsInterface(string guidString, IntPtr piunk)
        {
            IntPtr myInterface;

            // Get the GUID associated with the 
            // managed IIDRefreshableVault_ItemsSelectionChanged.
            // If you define the interface ID into you C# code we can use
            // typeof(IIDRefreshableVault_ItemsSelectionChanged).GUID;

            var interfaceId = new Guid(guidString);

            // QueryInterface returns an HRESULT; 0 is S_OK, and on success the returned pointer
            // holds its own added reference.
            int hr = Marshal.QueryInterface(piunk, ref interfaceId, out myInterface);
            // That extra reference is released at once because only the yes/no answer is kept,
            // never the pointer.
            if ((hr == 0) && (myInterface != IntPtr.Zero))
            {
                // The object supports this interface.
                Marshal.Release(myInterface);
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method will decode the given string
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns>Decoded string</returns>
        public static string DecodeVaultParamName(string parameterName)
        {
            return EncodingUtils.DecodeVaultParameterName(parameterName);
        }

        /// <summary>
        /// This method will encode the given string
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns>Encoded string</returns>
        public static string EncodeVaultParamName(string parameterName)
        {
            return EncodingUtils.EncodeVaultParameterName(parameterName);
        }

        /// <summary>
        /// Check if the given parameterType is present in ParameterTypes list
        /// </summary>
        /// <param name="parameterType"></param>
        /// <returns></returns>
        public static bool IsParameterType(string parameterType)
        {
            return ParameterTypes.ContainsKey(parameterType);
        }

        /// <summary>
        /// Split the give string which contains ParameterName and ParameterType
        /// </summary>
        /// <param name="parameterResult">The string which contains ParameterName and ParameterType</param>
        /// <param name="parameterName">Parameter Name.</param>
        /// <param name="parameterType">Parameter Type.</param>
        public static void ParseParameter(string parameterResult, out string parameterName, out string parameterType)
        {
            // The type is taken after the last underscore, so only the final "_suffix" is
            // considered; an underscore at index 0 is not a split point, and a null input throws.
            int lastIndexOf = parameterResult.LastIndexOf('_');
            if (lastIndexOf >= 1 && lastIndexOf < parameterResult.Length)
            {
                // parameterType is set to the suffix as part of the test. Example: "Gain_"
                // followed by the Volt key gives name "Gain" and the Volt key as type.
                if (IsParameterType(parameterType = parameterResult.Substring(lastIndexOf + 1)))
                {
                    parameterName = parameterResult.Substring(0, lastIndexOf);
                    return;
                }
            }

            // Without a known suffix the whole input is the name and the type is text, e.g.
            // "Pin_Count" stays "Pin_Count" with the text key, and a trailing "Name_" keeps its
            // underscore.
            parameterName = parameterResult;
            parameterType = ParameterTypeTextKey;
        }

        /// <summary>
        /// Split the give string which contains ParameterName and ParameterType
        /// </summary>
        /// <param name="parameterResult">The string which contains ParameterName and ParameterType</param>
        /// <returns>Parameter Result with Parameter Name and Parameter Type</returns>
        public static KeyValuePair<string, string> ParseParameter(string parameterResult)
        {
            // The key of the pair is the parameter name and the value is the type GUID key.
            ParseParameter(parameterResult, out string parameterName, out string parameterType);
            return new KeyValuePair<string, string>(parameterName, parameterType);
        }

        public static String FolderVaultPath(string folderGUID, DXP.IInterfaceList allFolders)
        {
            // A null folder list gives an empty path rather than throwing.
            if (allFolders == null)
            {
                return string.Empty;
            }

            // A GUID found in no root also ends as an empty string, because FindFolderAncestors
            // returns null and JoinFolderList maps null to empty.
            return JoinFolderList(FindFolderAncestors(allFolders, folderGUID));
        }

        private static DXP.InterfaceList FindFolderAncestors(DXP.IInterfaceList folders, string folderGuid)
        {
            // Each root folder gets its own fresh list, so a search that fails under one root
            // leaves nothing behind for the next.
            for (int i = 0; i < folders.GetCount(); i++)
            {
                DXP.IULB_Folder tempFolder = folders.Get(i) as DXP.IULB_Folder;
                InterfaceListDxp reverseList = new InterfaceListDxp();
                if (DoFind(tempFolder, reverseList, folderGuid))
                {
                    // DoFind collects the match first and its ancestors after it, so the list is
                    // reversed to run from root to target.
                    return ReverseList(reverseList);
                }
            }

            return null;
        }

        private static DXP.InterfaceList ReverseList(InterfaceListDxp reverseList)
        {
            InterfaceListDxp list = new InterfaceListDxp();
            // Copies from the last index down to 0, e.g. [R, Parts, Lib] becomes [Lib, Parts, R].
            for (int i = reverseList.GetCount() - 1; i >= 0; i--)
            {
                list.Add(reverseList.Get(i));
            }

            return list;
        }

        /// <summary>
        /// Depth-first search that appends to folderList only on the success path: the matching
        /// folder first, then each ancestor while the recursion unwinds.
        /// </summary>
        private static bool DoFind(DXP.IULB_Folder folder, InterfaceListDxp folderList, String folderGUID)
        {
            // Folder GUIDs are compared here ignoring case.
            if (folder.GetGUID().Equals(folderGUID, StringComparison.CurrentCultureIgnoreCase))
            {
                // The target is added first, making it the leaf end of the list.
                folderList.Add(folder);
                return true;
            }

            for (int i = 0; i < folder.GetSubFolderCount(); i++)
            {
                if (DoFind(folder.GetSubFolder(i), folderList, folderGUID))
                {
                    // Reached only when a subfolder branch found the target, so the current folder
                    // is added after its descendants.
                    folderList.Add(folder);
                    return true;
                }
            }

            return false;
        }

        private static String JoinFolderList(DXP.InterfaceList folders)
        {
            if (folders == null)
            {
                return string.Empty;
            }

            // Entries that are not IULB_Folder are skipped and do not produce empty path segments.
            List<String> normalFolders = new List<String>();

            for (int i = 0; i < folders.GetCount(); i++)
            {
                DXP.IULB_Folder folder = folders.Get(i) as DXP.IULB_Folder;
                if (folder != null)
                {
                    normalFolders.Add(folder.GetHRID());
                }
            }

            // Joins folder HRIDs from root to target, e.g. "Lib", "Parts", "R" becomes
            // "Lib\Parts\R".
            return String.Join("\\", normalFolders.ToArray());
        }

        public static DXP.IULB_Folder GetFolderByGUID(DXP.IEDMS_Vault vault, String folderGuid)
        {
            DXP.IULB_Folder folder = null;
            if (vault == null)
            {
                return folder;
            }

            // Fetches the vault's whole folder set asynchronously with a default flag set, then
            // blocks on the result.
            var allFoldersResults = vault.GetAllFolders(new DXP.TEDMS_VaultFlagSet(), null, null);
            // The result is still checked for success below; a failed fetch yields null.
            allFoldersResults.WaitUntilDone(30);
            if (!allFoldersResults.GetResult().GetSuccess())
            {
                return folder;
            }

            // Roots are searched in list order, and the first subtree that contains the GUID ends
            // the loop.
            for (int i = 0; i < allFoldersResults.GetFolders().GetCount(); i++)
            {
                DXP.IULB_Folder foldr = allFoldersResults.GetFolders().Get(i) as DXP.IULB_Folder;
                if (foldr != null)
                {
                    folder = ProcessFolder(foldr, folderGuid);
                    if (folder != null)
                        break;
                }
            }

            return folder;
        }

        /// <summary>
        /// Pre-order depth-first search: the folder itself is tested before its subfolders, and the
        /// first match found is returned, or null when the subtree has none.
        /// </summary>
        public static DXP.IULB_Folder ProcessFolder(DXP.IULB_Folder folder, String folderGUID)
        {
            DXP.IULB_Folder resultFolder = null;
            // GUIDs are matched ignoring case under the current culture, the same comparison
            // DoFind uses.
            if (string.Equals(folderGUID, folder.GetGUID(), StringComparison.CurrentCultureIgnoreCase))
            {
                resultFolder = folder;
                return resultFolder;
            }

            for (int i = 0; i < folder.GetSubFolderCount(); i++)
            {
                DXP.IULB_Folder subFolder = ProcessFolder(folder.GetSubFolder(i), folderGUID);
                if (subFolder != null)
                {
                    resultFolder = subFolder;
                    return resultFolder;
                }
            }

            return resultFolder;
        }

        /// <summary>
        /// Searches the parameters of the given folder for the parameter
        /// </summary>
        /// <param name="folder">Folder to process</param>
        /// <param name="parameterName">Parameter to search</param>
        /// <returns></returns>
        public static DXP.IULB_FolderParameter FindFolderParameter(DXP.IULB_Folder folder, String parameterName)
        {
            // Parameters are scanned in index order and the first whose HRID matches ignoring case
            // (ordinal) is returned; null parameters are skipped and a missing name yields null.
            for (int i = 0; i < folder.GetParameterCount(); i++)
            {
                DXP.IULB_FolderParameter fp = folder.GetParameter(i);
                if (fp != null && string.Equals(fp.GetHRID(), parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    return fp;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the Flags from context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public static DXP.TEDMS_VaultFlagSet GetVaultFlagsFromContext(DXP.IEDM_AsyncContext context, DXP.TEDMS_VaultFlagSet flags)
        {
            // With no context the flag set is returned unchanged.
            if (context == null)
            {
                return flags;
            }

            // Applies "Nav_Wait" to the default flag and "Nav_ForceRefresh" to the force-refresh
            // flag, each independently, and returns the same flags argument that was passed in.
            AddOrRemoveFlag(flags, "Nav_Wait", DXP.TEDMS_VaultFlag.eEDMVF_Default, context);
            AddOrRemoveFlag(flags, "Nav_ForceRefresh", DXP.TEDMS_VaultFlag.eEDMVF_ForceRefresh, context);
            return flags;
        }

        /// <summary>
        /// Add or remove Flags from the VaultFlagSet based on the context information
        /// </summary>
        /// <param name="flags">Vault Flags</param>
        /// <param name="paramName">Parameter Name to be Removed or Added</param>
        /// <param name="flag">The flag to add or remove</param>
        /// <param name="context">Context.</param>
        private static void AddOrRemoveFlag(DXP.TEDMS_VaultFlagSet flags, string paramName,
             DXP.TEDMS_VaultFlag flag, DXP.IEDM_AsyncContext context)
        {
            // A parameter absent from the context comes back as the empty default here.
            string paramValue = context.GetParameter(paramName, string.Empty);

            // Absent or blank values leave the flag as it is; "true" in any case adds it and any
            // other text removes it. Example: GetNavigationParameters writes "True", which adds
            // the force-refresh flag.
            if (!string.IsNullOrWhiteSpace(paramValue))
            {
                if (paramValue.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                {
                    flags.Add(flag);
                }
                else
                {
                    flags.Remove(flag);
                }
            }
        }

        public static string ConvertBoolString(bool value)
        {
            // Booleans are stored as "-1" for true and "0" for false.
            return value ? "-1" : "0";
        }

        public static bool ConvertStringToBool(string value)
        {
            // Only exactly "-1" counts as true; "1", "true" or "True" all give false.
            return !string.IsNullOrWhiteSpace(value) && value == "-1";
        }

        public static bool ContainsForceRefresh(DXP.IEDM_AsyncContext context)
        {
            bool cf;
            // When the parameter is absent, the default is false. So only a context whose
            // Nav_ForceRefresh is "true" counts as force refresh.
            return context != null && bool.TryParse(context.GetParameter("Nav_ForceRefresh", false.ToString()), out cf) && cf;
        }

        public static void PrintContext(DXP.IEDM_AsyncContext context, string prefix, bool ignoreRestrictions = false)
        {
            // Logging happens only in debug mode unless the caller forces it with
            // ignoreRestrictions.
            if (!ignoreRestrictions && !IsDebugMode)
            {
                return;
            }

            Logger.Debug("==========================");
            if (context != null)
            {
                for (int k = 0; k < context.GetParameterCount(); k++)
                {
                    string paramName = context.GetParameterNameAtIndex(k);
                    Logger.Debug("{0} Context {1} {2}", prefix, paramName,
                        context.GetParameter(paramName, string.Empty));
                }
            }
            else
            {
                Logger.Debug(prefix + ". Empty Context ");
            }
        }

        // Updating the context with relavant parameters from VaultStateEventArg
        public static DXP.IEDM_AsyncContext GetNavigationParameters(VaultStateEventArg arg,
            DXP.IEDM_AsyncContext context)
        {
            // A null arg leaves the context untouched; a non-null arg needs a non-null context,
            // because parameters are written to it below.
            if (arg == null)
            {
                return context;
            }

            DXP.IULB_ItemRevision revision = null;
            DXP.IULB_Item item = null;
            // Without a vault the GUIDs already in arg are written as they are.
            var vault = VaultManager.Instance.GetVault(arg.VaultGUID);

            if (vault != null)
            {
                // A revision GUID takes precedence: its folder and item GUIDs overwrite those in
                // arg. Only when no revision GUID is given is the item looked up, and then only
                // the folder GUID is overwritten.
                if (!string.IsNullOrWhiteSpace(arg.RevisionGUID))
                {
                    revision = vault.ItemRevisionByGUID(arg.RevisionGUID);
                    if (revision != null)
                    {
                        arg.FocusFolderGUID = revision.GetFolderGUID();
                        arg.ItemGUID = revision.GetItemGUID();
                    }
                }
                else if (!string.IsNullOrWhiteSpace(arg.ItemGUID))
                {
                    item = vault.ItemByGUID(arg.ItemGUID);
                    if (item != null)
                    {
                        arg.FocusFolderGUID = item.GetFolderGUID();
                    }
                }
            }

            // arg is changed in place above, so the caller's object also ends up holding the
            // resolved folder and item GUIDs.
            context.SetParameter("Nav_FocusFolderGUID", arg.FocusFolderGUID);
            context.SetParameter("Nav_FocusItemGUID", arg.ItemGUID);
            context.SetParameter("Nav_FocusRevisionGUID", arg.RevisionGUID);
            context.SetParameter("Nav_Wait", arg.Wait.ToString());
            // bool.ToString gives "True" and "False". Force refresh is always set and focusing the
            // revision node is always cleared, whatever arg holds; ContainsForceRefresh and
            // AddOrRemoveFlag both accept "True".
            context.SetParameter("Nav_ForceRefresh", true.ToString());
            context.SetParameter("Nav_FocusRevisionNode", false.ToString());
            context.SetParameter("Nav_PageInFolder", arg.PageInFolder.ToString());
            context.SetParameter("Nav_PageSize", arg.PageSize.ToString());
            context.SetParameter("Nav_Filtered", arg.Filtered.ToString());
            return context;
        }

        // dxp://{Command=NavigateVault,VaultGUID:1122223333,FolderPath:XX%5Caaa}
        public static string GetFolderPathFromDxpCommand(string pathCommand)
        {
            // Returns the first value stored under the key "FolderPath", matched ordinally (so
            // case-sensitively), with '&' and '=' passed as the pair and key/value separators.
            return ParseParametersHelper.GetFirstValue(pathCommand, "FolderPath", StringComparison.Ordinal, "&", "=");
        }

        // "DXP://VaultExplorer:Navigate?VaultGUID=VAULTGUID&Plugin=Folders&FolderGUID=FOLDERGUID"
        public static string GetDxpCommandByFolderGuid(string vaultGuid, string folderGuid)
        {
            // Both GUIDs are inserted verbatim by string.Format, with no escaping.
            return string.Format("DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&FolderGUID={1}", vaultGuid,
                folderGuid);
        }

        // "DXP://VaultExplorer:Navigate?VaultGUID=VAULTGUID&Plugin=Folders&FolderPath=XX"
        public static string GetDxpCommandByFolderPath(string vaultGuid, string folderPath)
        {
            // The folder path is inserted verbatim, so backslashes or '&' in it reach the command
            // string unchanged.
            return string.Format("DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&FolderPath={1}", vaultGuid,
                folderPath);
        }

        //========================================================================
        // REVISION RELATED METHODS
        //========================================================================
        public static string GetDxpCommandByRevisionGuid(string vaultGuid, string revisionGuid)
        {
            // Same navigation format as the folder variants, keyed by RevisionGUID instead.
            return string.Format("DXP://VaultExplorer:Navigate?VaultGUID={0}&Plugin=Folders&RevisionGUID={1}", vaultGuid,
                revisionGuid);
        }

        public static string AppendArgument(string dxpCommand, string argument, string value)
        {
            // The value is inserted without escaping; only the argument name is escaped, and only
            // for the regex check below. Example: "X?A=1" with ("B","2") gives "X?A=1&B=2", while
            // ("A","3") leaves it unchanged.
            string data = string.Format("&{0}={1}", argument, value);
            if (!string.IsNullOrWhiteSpace(dxpCommand))
            {
                // The argument is not appended when the command already has it as a key, after '?'
                // or '&'. An empty command becomes just "&name=value", with a leading '&'.
                if (!Regex.IsMatch(dxpCommand, "[?&]" + Regex.Escape(argument) + "="))
                {
                    dxpCommand += data;
                }
            }
            else
            {
                dxpCommand = data;
            }

            return dxpCommand;
        }

        /// <summary>
        /// This will determine if the incoming string can be a guid or not
        /// </summary>
        /// <param name="input">String to check</param>
        /// <returns>Yes/NO</returns>
        public static bool IsGuid(string input)
        {
            Guid result;
            // Guid.TryParse accepts the standard formats, with or without hyphens and braces.
            return Guid.TryParse(input, out result);
        }

        /// <summary>
        /// GEts the focused Control from the list
        /// </summary>
        /// <param name="controls">ControlCollection</param>
        /// <returns>Control</returns>
        public static Control GetFocused(Control.ControlCollection controls)
        {
            // Controls are checked in collection order: a focused control is returned directly,
            // and the first one whose descendants hold focus is searched recursively.
            foreach (Control ctr in controls)
            {
                if (ctr.Focused)
                    return ctr;
                // The recursion result is returned even when it is null, so later siblings are not
                // examined.
                if (ctr.ContainsFocus)
                    return GetFocused(ctr.Controls);
            }

            return null;
        }

        public static bool IsDotNetAspect(IPluginDescriptor descriptor)
        {
            // Decided by a case-sensitive substring test on the plugin DLL path.
            return descriptor != null && descriptor.DllPath != null &&
                   (descriptor.DllPath.Contains("Plugins.RevisionAspects") ||
                    descriptor.DllPath.Contains("Plugins.FolderAspects"));
        }

        public static bool IsWhereUsedPlugin(string guid)
        {
            // string.Equals is ordinal, so only this exact upper-case GUID text matches; a
            // lower-case form gives false.
            return !string.IsNullOrWhiteSpace(guid) && guid.Equals("C5F55F1D-BFB9-40D3-A1AB-9C362152BDA4");
        }

        public static bool IsItemLifeCyclePlugin(string guid)
        {
            return !string.IsNullOrWhiteSpace(guid) && guid.Equals("B7853954-5A76-40A1-A555-A89FFC228889");
        }

        /// <summary>
        /// Matches key=value pairs that follow '?' or '&amp;'; group 2 is the key and group 3 the
        /// value, which stops at '&amp;', '=' or '#'. Keys without '=' are not matched.
        /// </summary>
        private static readonly Regex queryStringParser = new Regex(@"[\?&](([^&=]+)=([^&=#]*))",
            RegexOptions.Compiled);

        /// <summary>
        /// Matches keys without needing a leading '?' or '&amp;'; group 3 holds the value and is
        /// empty when '=' is absent, e.g. "a=1&amp;b" gives a="1" and b="".
        /// </summary>
        private static readonly Regex queryParametersParser =
            new Regex(@"([^?=&]+)(\=([^&]*))?", RegexOptions.Compiled);

        public static Dictionary<string, string> ParseQueryString(string queryString)
        {
            // Example: "x?a=1&b=%20" gives a="1" and b=" ". ToDictionary throws on a repeated key,
            // and no catch here stops that exception.
            return queryStringParser.Matches(queryString)
                .Cast<Match>()
                .ToDictionary(m => Uri.UnescapeDataString(m.Groups[2].Value),
                    m => Uri.UnescapeDataString(m.Groups[3].Value));
        }

        /// <summary>
        /// The string is split before each key and value is unescaped, so encoded '&amp;' or '='
        /// stay inside their values. A duplicate key or a null input is caught and logged, and
        /// null is returned.
        /// </summary>
        public static Dictionary<string, string> ParseParameters(string parametersStr)
        {
            Dictionary<string, string> queryDictionary = null;
            try
            {
                // Keys and values are unescaped only after the regex has split the string.
                queryDictionary = queryParametersParser.Matches(parametersStr)
                    .Cast<Match>()
                    .ToDictionary(m => Uri.UnescapeDataString(m.Groups[1].Value),
                        m => Uri.UnescapeDataString(m.Groups[3].Value));
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }

            return queryDictionary;
        }

        public static InterfaceListDxp CreateInterfaceListDxp<T>(IEnumerable<T> list, Func<T, object> value)
        {
            var iil = new InterfaceListDxp();
            // A null or empty source gives an empty list; otherwise the projection is applied to
            // each element in enumeration order.
            if (list != null && list.Any())
            {
                foreach (var c in list)
                {
                    iil.Add(value(c));
                }
            }

            return iil;
        }

        public static String ULB_ReleasedFileTypeToString(DXP.TULB_ReleasedFileType fileTypeSet)
        {
            // Values outside the four handled cases map to an empty string; the image type maps to
            // the plural "Images".
            switch (fileTypeSet)
            {
                case DXP.TULB_ReleasedFileType.eULB_RFT_BOM:
                    return "BOM";
                case DXP.TULB_ReleasedFileType.eULB_RFT_Design:
                    return "Design";
                case DXP.TULB_ReleasedFileType.eULB_RFT_Image:
                    return "Images";
                case DXP.TULB_ReleasedFileType.eULB_RFT_Release:
                    return "Released";
            }

            return string.Empty;
        }

        public static DXP.TULB_ReleasedFileType ULB_ReleasedFileTypeFromString(String value)
        {
            // The exact strings produced by ULB_ReleasedFileTypeToString round-trip, and matching
            // is case-sensitive.
            switch (value)
            {
                case "BOM":
                    return DXP.TULB_ReleasedFileType.eULB_RFT_BOM;
                case "Design":
                    return DXP.TULB_ReleasedFileType.eULB_RFT_Design;
                case "Images":
                    return DXP.TULB_ReleasedFileType.eULB_RFT_Image;
                case "Released":
                    return DXP.TULB_ReleasedFileType.eULB_RFT_Release;
                default:
                    // Any unknown text, including a different case, falls back to the release
                    // type.
                    return DXP.TULB_ReleasedFileType.eULB_RFT_Release;
            }
        }

        public static RevisionSequence ULB_RevisionSequenceFromString(string value)
        {
            // Accepts the names ULB_RevisionSequenceToString produces; the ASME case uses the
            // underscored spelling "ASME_Y14_35M".
            switch (value)
            {
                case "NumericZero":
                    return RevisionSequence.NumericZero;
                case "NumericOne":
                    return RevisionSequence.NumericOne;
                case "AlphaUpper":
                    return RevisionSequence.AlphaUpper;
                case "AlphaLower":
                    return RevisionSequence.AlphaLower;
                case "ASME_Y14_35M":
                    return RevisionSequence.AsmeY1435M;
                default:
                    // Unknown, null or differently cased text falls back to NumericOne.
                    return RevisionSequence.NumericOne;
            }
        }

        public static String ULB_RevisionSequenceToString(RevisionSequence value)
        {
            // Any other enum value maps to an empty string.
            switch (value)
            {
                case RevisionSequence.NumericZero:
                    return "NumericZero";
                case RevisionSequence.NumericOne:
                    return "NumericOne";
                case RevisionSequence.AlphaUpper:
                    return "AlphaUpper";
                case RevisionSequence.AlphaLower:
                    return "AlphaLower";
                case RevisionSequence.AsmeY1435M:
                    return "ASME_Y14_35M";
            }

            return string.Empty;
        }

        //=================================================================
        // REVISION NAMING SCHEME METHODS
        //=================================================================

        public static string GetInitialRevIdChar(RevisionSequence sequence)
        {
            // First id of each sequence: NumericZero starts at "0", NumericOne at "1", and both
            // upper-case sequences start at "A".
            switch (sequence)
            {
                case RevisionSequence.NumericZero:
                    return "0";
                case RevisionSequence.NumericOne:
                    return "1";
                case RevisionSequence.AlphaUpper:
                    return "A";
                case RevisionSequence.AlphaLower:
                    return "a";
                case RevisionSequence.AsmeY1435M:
                    return "A";
            }

            return string.Empty;
        }

        public static string GetInitialRevId(RevisionSequence sequence, int minWidth, string startFrom = "")
        {
            // A non-empty startFrom replaces the sequence's first character but is still padded to
            // minWidth.
            var id = !string.IsNullOrEmpty(startFrom) ? startFrom : GetInitialRevIdChar(sequence);
            return PadRevisionId(sequence, minWidth, id);
        }

        public static string PadRevisionId(RevisionSequence sequence, int minWidth, string revId)
        {
            var r = revId;
            // Ids already at or beyond minWidth are returned unchanged; nothing is truncated.
            if (revId.Length < minWidth)
            {
                // Numeric sequences pad with '0' and alphabetic ones with their first letter, so
                // padding never changes the value, e.g. AlphaUpper "C" with width 2 gives "AC".
                char pad = '0';
                if (sequence == RevisionSequence.AlphaLower)
                {
                    pad = 'a';
                }
                else if (sequence == RevisionSequence.AlphaUpper || sequence == RevisionSequence.AsmeY1435M)
                {
                    pad = 'A';
                }

                // Left-pads to minWidth, e.g. NumericOne "7" with width 3 gives "007".
                r = new string(pad, minWidth - r.Length) + revId;
            }

            return r;
        }

        public static string IncrementRevId(RevisionSequence sequence, int minWidth, string revId)
        {
            // minWidth only affects numeric sequences; alphabetic ids grow only by a carry out of
            // the leftmost character.
            switch (sequence)
            {
                case RevisionSequence.AlphaUpper:
                    return IncrementAlphaRevId(revId, "ABCDEFGHIJKLMNOPQRSTUVWXYZ", "A");
                case RevisionSequence.AlphaLower:
                    return IncrementAlphaRevId(revId, "abcdefghijklmnopqrstuvwxyz", "a");
                case RevisionSequence.AsmeY1435M:
                    // This charset has 20 letters; I, O, Q, S, X and Z are absent, so "H" goes to
                    // "J" and "Y" wraps.
                    return IncrementAlphaRevId(revId, "ABCDEFGHJKLMNPRTUVWY", "A");
                case RevisionSequence.NumericZero:
                case RevisionSequence.NumericOne:
                    // Both numeric sequences increment the same way; they differ only in their
                    // starting character.
                    return IncrementNumericRevId(revId, sequence, minWidth);
            }

            // Sequence values not handled above yield an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Works like an odometer over charset, carrying from right to left. Examples with
        /// AlphaUpper: "AZ" gives "BA" and "ZZ" gives "AAA". An empty revId comes back empty.
        /// </summary>
        private static string IncrementAlphaRevId(string revId, string sequence, string wrapChar)
        {
            var r = revId;
            bool doWrap = false;
            // The loop stops at the first position that does not wrap; each wrapping position is
            // set to the first character and the carry moves left.
            for (var i = revId.Length - 1; i >= 0; i--)
            {
                var s = revId[i].ToString();
                s = NextSequenceChar(s, sequence, out doWrap);
                r = r.Remove(i, 1).Insert(i, s);
                if (!doWrap)
                {
                    break;
                }
            }

            // A carry out of the leftmost position adds one more character in front, e.g. ASME "Y"
            // becomes "AA".
            if (doWrap)
            {
                return wrapChar + r;
            }

            return r;
        }

        private static string IncrementNumericRevId(string revId, RevisionSequence sequence, int minWidth)
        {
            // Text that does not parse counts as 0 and so becomes 1. Example: "009" with width 3
            // gives 10, padded to "010".
            int n = 0;
            int.TryParse(revId, out n);
            n++;
            return PadRevisionId(sequence, minWidth, n.ToString());
        }

        private static string NextSequenceChar(string s, string charset, out bool wrap)
        {
            wrap = false;
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            // The lookup uses culture-sensitive comparison against the charset.
            var i = charset.IndexOf(s, StringComparison.CurrentCulture);
            if (i >= 0)
            {
                if (i < charset.Length - 1)
                {
                    return charset[i + 1].ToString();
                }

                // The last character of the charset wraps to the first and reports a carry.
                wrap = true;
                return charset[0].ToString();
            }

            // A character missing from the charset is reset to the first one without a carry, e.g.
            // ASME "AI" becomes "AA".
            return charset[0].ToString();
        }

        private static List<DXP.IULB_RevisionNameLevel> CreateSortedLevelList(
            DXP.IULB_RevisionNamingScheme revisionScheme)
        {
            // Collects every level of the scheme and orders them ascending by GetLevel(); OrderBy
            // is stable, so equal levels keep the scheme's order.
            var levels = new List<DXP.IULB_RevisionNameLevel>();
            for (var i = 0; i < revisionScheme.GetLevelCount(); i++)
            {
                levels.Add(revisionScheme.GetLevel(i));
            }

            return levels.OrderBy(x => x.GetLevel()).ToList();
        }

        /// <summary>
        /// Gives one starting id per sorted level: the sequence's first character unless startFrom
        /// has an entry at that index. Extra startFrom entries are ignored, and startFrom must not
        /// be null.
        /// </summary>
        private static List<string> GetInitialRevisionIds(List<DXP.IULB_RevisionNameLevel> sortedLevels, List<string> startFrom)
        {
            var revisionIds = new List<string>();
            for (int i = 0; i < sortedLevels.Count; i++)
            {
                revisionIds.Add(GetInitialRevIdChar(ULB_RevisionSequenceFromString(sortedLevels[i].GetSequence())));
                // startFrom is indexed in sorted-level order, not in the scheme's own order.
                if (startFrom.Count > i)
                {
                    revisionIds[i] = startFrom[i];
                }
            }

            return revisionIds;
        }

        public static string GetInitialRevisionId(DXP.IULB_RevisionNamingScheme revisionScheme,
            List<string> startFrom, DXP.IULB_ItemRevision itemRevision = null)
        {
            var initialRevisionID = string.Empty;
            // A null scheme or a scheme with no levels yields an empty id, and itemRevision is
            // left untouched.
            if (revisionScheme == null)
            {
                return initialRevisionID;
            }

            if (revisionScheme.GetLevelCount() == 0)
            {
                return initialRevisionID;
            }

            // Both lists share the same index order, so revisionIds[i] belongs to sortedLevels[i].
            var sortedLevels = CreateSortedLevelList(revisionScheme);
            var revisionIds = GetInitialRevisionIds(sortedLevels, startFrom);
            for (int i = 0; i < sortedLevels.Count; i++)
            {
                DXP.IULB_RevisionNameLevel level = sortedLevels[i];
                var revId = GetInitialRevId(ULB_RevisionSequenceFromString(level.GetSequence()),
                    level.GetMinimumWidth(),
                    revisionIds[i]);
                // Each level is put in front of the id built so far, so levels sorted ascending by
                // GetLevel() end up with the highest level leftmost. Each level's separator comes
                // after its own part. Example: levels 0 ("1", sep "") and 1 ("A", sep "."),
                // giving "A.1".
                initialRevisionID = revId + level.GetSeparator() + initialRevisionID;
                // Levels and separators are appended to itemRevision in ascending level order,
                // without clearing what it already holds.
                if (itemRevision != null)
                {
                    itemRevision.AddRevisionIdLevel(revId);
                    itemRevision.AddRevisionIdSeparator(level.GetSeparator());
                }
            }

            return initialRevisionID;
        }

        public static void SetItemRevisionInitialRevisionId(DXP.IULB_ItemRevision revision,
             DXP.IULB_RevisionNamingScheme revisionScheme, List<string> startFrom)
        {
            if (revision == null)
            {
                return;
            }

            if (revisionScheme == null)
            {
                return;
            }

            if (revisionScheme.GetLevelCount() == 0)
            {
                return;
            }

            var sortedLevels = CreateSortedLevelList(revisionScheme);
            // Existing levels and separators are cleared first, so repeated calls do not pile up
            // entries.
            revision.ClearRevisionIdLevels();
            revision.ClearRevisionIdSeparators();

            var revisionIds = GetInitialRevisionIds(sortedLevels, startFrom);

            string revId = string.Empty;
            // The bound is the scheme's level count, the same number of entries that sortedLevels
            // and revisionIds hold.
            for (int i = 0; i < revisionScheme.GetLevelCount(); i++)
            {
                DXP.IULB_RevisionNameLevel level = sortedLevels[i];
                var lrevId = GetInitialRevId(ULB_RevisionSequenceFromString(level.GetSequence()),
                    level.GetMinimumWidth(),
                    revisionIds[i]);

                revision.AddRevisionIdLevel(lrevId);
                revision.AddRevisionIdSeparator(level.GetSeparator());
                // Same ordering as GetInitialRevisionId: each new level goes in front, followed by
                // its separator.
                revId = lrevId + level.GetSeparator() + revId;
            }

            // The composed id is set only after every level has been added; early returns above
            // leave the revision unchanged.
            revision.SetRevisionId(revId);
        }

        /// <summary>
        /// Check if the given vault is an enterprise vault.
        /// </summary>
        /// <param name="vault"></param>
        /// <returns>Yes/No</returns>
        public static bool IsEnterpriseVault(DXP.IEDMS_Vault vault)
        {
            var dxpServerManager = EDP.Utils.GetDXPServerManager();
            // True only when a server manager and its enterprise vault exist, the GUIDs are equal
            // as exact strings, and the vault's service URL differs, ignoring case, from one fixed
            // hosted address; a null service URL throws.
            return vault != null && dxpServerManager != null && dxpServerManager.GetEnterpriseVault() != null && dxpServerManager.GetEnterpriseVault().GetVaultGUID() == vault.GetVaultGUID() && !vault.GetServiceURL().Equals("http://vault.live.altium.com", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Check if the TaskService is bound to origin services.
        /// DxpServer.IAltiumServer
        /// </summary>
        /// <param name="vault"></param>
        /// <returns>Yes/No</returns>
        public static bool TaskServiceIsAvailable(DXP.IEDMS_Vault vault)
        {
            // The enterprise check runs first, so the server manager is known to be non-null when
            // the task service is queried.
            return IsEnterpriseVault(vault) && EDP.Utils.GetDXPServerManager().GetTaskService() != null;
        }

        public static void SetIsEditorsLicenseValueFunction(Func<bool> getIsEditorsLicenseValueFunc)
        {
            getIsEditorsLicenseValue = getIsEditorsLicenseValueFunc;
        }

        /// <summary>
        /// Defaults to true when no delegate has been set, so a caller that never sets one is
        /// treated as licensed.
        /// </summary>
        public static bool GetIsEditorsLicense()
        {
            if(getIsEditorsLicenseValue == null)
            {
                return true;
            }

            // Exceptions thrown by the delegate reach the caller.
            return getIsEditorsLicenseValue.Invoke();
        }

        /// <summary>
        /// Add the delay using an asynchronous delay.
        /// </summary>
        /// <remarks>The delay is done while showing the loading progress.</remarks>
        /// <param name="delayMilliseconds">The delay in milliseconds.</param>
        public static async Task ShowDelay(int delayMilliseconds)
        {
            try
            {
                // The loading dialog is shown before waiting; the empty second argument and the 0
                // come straight from the dialog call.
                DialogService.ShowLoadingProgressDialog("Please wait for the processing of information", "", 0);
                await Task.Delay(TimeSpan.FromMilliseconds(delayMilliseconds));
            }
            finally
            {
                // The dialog is hidden even when the delay throws; Task.Delay rejects negative
                // spans other than -1 ms, which waits indefinitely.
                DialogService.HideLoadingProgressDialog();
            }
        }

        /// <summary>
        /// Returns a new image of the given size, scaled from the whole source; the source is left
        /// as it is.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image image, System.Drawing.Size size)
        {
            // The caller owns the returned Bitmap and must dispose it separately from the source
            // image.
            return new System.Drawing.Bitmap(image, size);
        }
    }
}
