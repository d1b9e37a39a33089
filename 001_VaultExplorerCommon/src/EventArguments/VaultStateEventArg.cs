/*
 * Records a vault browsing position: vault, focused folder, item and revision identifiers, page
 * and page size, plus filter and wait flags.
 */
using System;

namespace VaultExplorer.Common.EventArguments
{
    public class VaultStateEventArg : EventArgs
    {
        public bool Wait { get; set; }
        public string VaultGUID { get; set; }

        public string FocusFolderGUID { get; set; }

        public string ItemGUID { get; set; }
        public string RevisionGUID { get; set; }

        public int PageInFolder { get; set; }

        public int PageSize { get; set; }

        public bool Filtered { get; set; }

        /// <summary>
        /// Every member is a string, int or bool, so the memberwise copy shares no mutable state
        /// with the original.
        /// </summary>
        public VaultStateEventArg Clone()
        {
            return MemberwiseClone() as VaultStateEventArg;
        }
    }
}
