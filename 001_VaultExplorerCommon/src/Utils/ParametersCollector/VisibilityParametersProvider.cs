using System;
using System.Collections.Generic;
using DXP;

namespace VaultExplorer.Common.Utils.ParametersCollector
{
    /// <summary>
    /// This class provides methods for work with vault's visibility parameters
    /// </summary>
    public static class VisibilityParametersProvider
    {
        public static readonly string PrefixVisibilityParameterName = "ParameterVisibility_";

        /// <summary>
        /// Check that parameter is a visibility parameter (name starts with visibility prefix)
        /// </summary>
        /// <param name="parameterName">name of param</param>
        /// <returns>true if parameter is a visibility parameter</returns>
        public static bool IsVisibilityParameter(String parameterName)
        {
            // Case-sensitive and ordinal-free: a null name throws, and "parametervisibility_X"
            // does not count.
            return parameterName.StartsWith(PrefixVisibilityParameterName);
        }

        /// <summary>
        /// Return names of all parameters which visible for the specified folder. Algorithm:
        /// 1. Walk through folder and all of its parent folders until will not be found a folder with ConfigureVisibilityOnAdd=true parameter
        /// 2. Return list of parameter with prefix "ParameterVisibility_" and which value is true
        /// </summary>
        public static List<String> GetVisibleParameters(IEDMS_Vault vault, IULB_Folder folder)
        {
            List<String> rParams = new List<String>();

            if (vault == null || folder == null) return rParams;

            // Parameters are read from the folder that was found, which may be an ancestor.
            IULB_Folder startFolder = FindFolderWithVisibilityParameters(vault, folder);

            if (startFolder != null)
            {
                for (Int32 i = 0; i < startFolder.GetParameterCount(); i++)
                {
                    string name = IULB_FolderHelper.GetParameter(startFolder, i).GetHRID();
                    Boolean value;

                    // Only values that parse as true count; anything unparsable counts as hidden.
                    if (IsVisibilityParameter(name) && Boolean.TryParse(IULB_FolderHelper.GetParameter(startFolder, i).GetDefaultValue(), out value) && value)
                    {
                        rParams.Add(DecodeVisibilityParameterName(name));
                    }
                }
            }

            return rParams;
        }

        /// <summary>
        /// Tries find a folder which has ConfigureVisibilityOnAdd = true parameter. The function start search from self folder and then goes to one level up until will not be found such folder.
        /// </summary>
        /// <param name="startFolder">start point for search</param>
        /// <returns>folder which has ConfigureVisibilityOnAdd = true parameter. Null of wasn't found.</returns>
        private static IULB_Folder FindFolderWithVisibilityParameters(IEDMS_Vault vault, IULB_Folder startFolder)
        {
            IULB_Folder result = null;

            if (vault == null || startFolder == null) return result;

            if (GetConfigureVisibilityOnAdd(vault, startFolder, false))
            {
                result = startFolder;
            }
            else if (!String.IsNullOrWhiteSpace(startFolder.GetParentFolderGUID()))
            {
                result = FindFolderWithVisibilityParameters(vault, Helpers.GetFolderByGUID(vault, startFolder.GetParentFolderGUID()));
            }

            return result;
        }

        /// <summary>
        /// Return value of ConfigureVisibilityOnAdd parameter. 
        /// </summary>
        /// <param name="folder">folder for which will be taken the value of  ConfigureVisibilityOnAdd parameter. </param>
        /// <param name="checkParentFolders">true if we need to check value of all folders' parents too (true value will be return from first found folder which has ConfigureVisibilityOnAdd=true)</param> 
        /// <returns>true if param value is true</returns>
        public static bool GetConfigureVisibilityOnAdd(IEDMS_Vault vault, IULB_Folder folder, bool checkParentFolders)
        {
            Boolean rResult = false;

            if (vault == null || folder == null) return rResult;

            IULB_FolderParameter parameter = FindParameter(vault, folder, Helpers.CParamNameConfigureVisibilityOnAdd);

            // TryParse writes into rResult, so an unparsable value gives false. Parsing is
            // case-insensitive, so "TRUE" counts.
            rResult = parameter != null && Boolean.TryParse(parameter.GetDefaultValue(), out rResult) && rResult;

            if (!rResult && checkParentFolders && !String.IsNullOrWhiteSpace(folder.GetParentFolderGUID()))
            {
                IULB_Folder parentFolder = Helpers.GetFolderByGUID(vault, folder.GetParentFolderGUID());
                if (parentFolder != null)
                {
                    // Recursion ends at the first folder set to true, or at the root.
                    rResult = GetConfigureVisibilityOnAdd(vault, parentFolder, checkParentFolders);
                }
            }

            return rResult;
        }

        /// <summary>
        /// Find parameter within folder 
        /// </summary>
        /// <param name="folder">folder where will be search the param</param>
        /// <param name="parameterName">name of param</param>
        /// <returns>IULB_FolderParameter object if was found. Otherwise returns NULL.</returns>
        public static IULB_FolderParameter FindParameter(IEDMS_Vault vault, IULB_Folder folder, string parameterName)
        {
            IULB_FolderParameter result = null;

            if (vault == null || folder == null) return result;

            for (int i = 0; i < folder.GetParameterCount(); i++)
            {
                IULB_FolderParameter param = IULB_FolderHelper.GetParameter(folder, i);
                // The name comparison ignores case, unlike the prefix check used for visibility
                // names.
                if (parameterName.Equals(param.GetHRID(), StringComparison.InvariantCultureIgnoreCase))
                {
                    result = param;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Remove prefix "ParameterVisibility_" from visibility parameter's name
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <returns>decoded parameter's name</returns>
        public static String DecodeVisibilityParameterName(String parameterName)
        {
            if (IsVisibilityParameter(parameterName))
            {
                return parameterName.Substring(PrefixVisibilityParameterName.Length);
            }
            else
            {
                return parameterName;
            }
        }

        /// <summary>
        /// Add prefix "ParameterVisibility_" to visibility parameter's name
        /// </summary>
        /// <param name="parameterName">name of parameter</param>
        /// <returns>encoded parameter's name</returns>
        public static String EncodeVisibilityParameterName(String parameterName)
        {
            if (IsVisibilityParameter(parameterName))
            {
                return parameterName;
            }
            else
            {
                return PrefixVisibilityParameterName + parameterName;
            }
        }

        /// <summary>
        /// Remove all visibility parameters from the folder
        /// IMPORTANT: you must call folder.SaveChanges() after adding or removing parameters by this method.
        /// </summary>
        /// <param name="vault">Vault object</param> 
        /// <param name="folder">Folder from where you need to delete all visibility parameters</param>
        public static void RemoveAllVisibilityParamters(IEDMS_Vault vault, IULB_Folder folder)
        {
            // Indexing backward, so a removal does not skip the parameter that follows it.
            for (int i = folder.GetParameterCount() - 1; i >= 0; i--)
            {
                IULB_FolderParameter param = IULB_FolderHelper.GetParameter(folder, i);
                if (IsVisibilityParameter(param.GetHRID()))
                {
                    folder.RemoveFolderParameter(param.GetGUID());
                }
            }
        }

        /// <summary>
        /// Add ConfigureVisibilityOnAdd parameter into folder
        /// IMPORTANT: you must call folder.SaveChanges() after adding or removing parameters by this method.
        /// </summary>
        /// <param name="vault">Vault object</param>
        /// <param name="folder">Folder in which need to
        ///  configure visibility parameter</param> 
        /// <param name="value">value (true or false)</param>
        public static void SetConfigureVisibilityOnAdd(IEDMS_Vault vault, IULB_Folder folder, bool value)
        {
            if (vault == null || folder == null) return;

            IULB_FolderParameter param = FindParameter(vault, folder, Helpers.CParamNameConfigureVisibilityOnAdd);

            if (param == null)
            {
                // Create ConfigureVisibilityOnAdd parameter
                param = IEDMS_VaultHelper.CreateFolderParameter(vault);
                param.SetFolderGUID(folder.GetGUID());
                param.SetHRID(Helpers.CParamNameConfigureVisibilityOnAdd);
                folder.AddFolderParameter(param);
            }
            // The value is stored as "True" or "False", which Boolean.TryParse reads back.
            param.SetDefaultValue(value.ToString());
        }

        /// <summary>
        /// Create or set value of visibility parameter
        /// IMPORTANT: you must call folder.SaveChanges() after adding or removing parameters by this method.
        /// </summary>
        /// <param name="vault">Vault object</param>
        /// <param name="folder">Folder instance</param> 
        /// <param name="parameterName">name of visibility param</param>
        /// <param name="value">value (true or false)</param>
        public static void SetParameterVisible(IEDMS_Vault vault, IULB_Folder folder, String parameterName, bool value)
        {
            if (vault == null || folder == null) return;

            IULB_FolderParameter param = FindVisibilityParameter(vault, folder, parameterName);

            if (param == null)
            {
                param = IEDMS_VaultHelper.CreateFolderParameter(vault);
                param.SetFolderGUID(folder.GetGUID());
                // The encoding step leaves an already-prefixed name unchanged, so callers may pass
                // either form.
                param.SetHRID(EncodeVisibilityParameterName(parameterName));
                folder.AddFolderParameter(param);
            }

            param.SetDefaultValue(value.ToString());
        }

        /// <summary>
        /// Find visibility parameter within folder
        /// </summary>
        /// <param name="vault">Vault object</param> 
        /// <param name="folder">folder where will be search parameter</param>
        /// <param name="parameterName">name of visibility param</param>
        /// <returns>IULB_FolderParameter object if was found. Otherwise returns NULL.</returns>
        private static IULB_FolderParameter FindVisibilityParameter(IEDMS_Vault vault, IULB_Folder folder, String parameterName)
        {
            if (vault == null || folder == null) return null;

            for (int i = 0; i < folder.GetParameterCount(); i++)
            {
                IULB_FolderParameter param = IULB_FolderHelper.GetParameter(folder, i);
                if (IsVisibilityParameter(param.GetHRID()))
                {
                    // Both names are compared decoded and case-sensitive, so a prefixed and a bare
                    // name find the same parameter, while names that differ only in case do not.
                    if (DecodeVisibilityParameterName(parameterName) == DecodeVisibilityParameterName(param.GetHRID()))
                    {
                        return param;
                    }
                }
            }
            return null;
        }
    }
}
