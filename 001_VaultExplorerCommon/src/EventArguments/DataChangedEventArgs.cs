/*
 * Bundles the vault, component wrappers, parameter name map, required parameters, focused revision
 * id, folder and search identifier that handlers need after data changes.
 */
using DXP;
using System;
using System.Collections.Generic;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.EventArguments
{
    public class DataChangedEventArgs : EventArgs
    {
        public IEDMS_Vault Vault { get; set; }

        public List<ComponentWrapper> Components { get; set; }

        public Dictionary<string, string> AllParamNames { get; set; }

        public List<string> RequiredParameters { get; set; }

        public string FocusedRevisionId { get; set; }

        public IULB_Folder Folder { get; set; }

        public string SearchGuid { get; set; }
    }
}
