/*
 * Carries a folder, its vault, the property mode, a caption and an untyped tag for folder property
 * handling.
 */
using System;
using DXP;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.EventArguments
{
    public class VaultPropertiesEventArgs: EventArgs
    {
        public IULB_Folder Folder { get; set; }

        public IEDMS_Vault Vault { get; set; }

        public FolderPropertyMode Mode { get; set; }

        public object Tag { get; set; }

        public string Caption { get; set; }
    }
}
