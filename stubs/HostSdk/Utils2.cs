// Stand-in for the host program's SDK: more of the static utilities (DXP.Utils: task dialog,
// handles, hashing, message routing; EDP.Utils: the vault-data module's item popup and its
// view-only questions).
using System;
using System.Collections.Generic;
using DXP;

namespace DXP
{
    public static partial class Utils
    {
        public static TaskDialogResult RunTaskDialog(string argTitle, string argText, List<string> argButtons, TaskDialogIcon argIcon, bool argShowVerification)
        {
            bool verificationChecked = false;
            return RunTaskDialogEx(argTitle, argText, argButtons, argIcon, argShowVerification, string.Empty, ref verificationChecked);
        }

        /// <summary>A window handle passed over COM (a number or an IntPtr) as an IntPtr; anything else is zero.</summary>
        public static IntPtr ToIntPtr(object argValue)
        {
            switch (argValue)
            {
                case IntPtr p: return p;
                case uint u: return new IntPtr(u);
                case int i: return new IntPtr(i);
                case long l: return new IntPtr(l);
                case ulong ul: return new IntPtr((long)ul);
                default: return IntPtr.Zero;
            }
        }

        /// <summary>A hash of the string that does not change between runs (FNV-1a over its characters).</summary>
        public static int GetFxHashCode(string argValue)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in argValue ?? string.Empty) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public static bool MessageRouterSendCommandToModule(string argModuleCommand, string argParameters, object argContext) =>
            MessageRouterSendCommandToModule(argModuleCommand, ref argParameters, argContext);
    }
}

namespace EDP
{
    public static partial class Utils
    {
        /// <summary>Makes the module's item popup; the caller (the host, a test) sets it. Null when unset.</summary>
        public static Func<IEDesignData_VaultAspectItemsPopup> VaultAspectItemsPopupFactory { get; set; }

        public static IEDesignData_VaultAspectItemsPopup CreateEDesignData_VaultAspectItemsPopup() => VaultAspectItemsPopupFactory?.Invoke();

        /// <summary>Licence question (harness design editable): answers view-only.</summary>
        public static bool IsHarnessDesignViewOnly() => true;

        /// <summary>Licence question (system-level design editable): answers view-only.</summary>
        public static bool IsSystemLevelDesignViewOnly() => true;
    }
}
