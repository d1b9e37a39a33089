/*
 * Names a target parent folder and the folders to move into it.
 */
using System;
using System.Collections.Generic;

namespace VaultExplorer.Common.EventArguments
{
    public class MoveFoldersEventArgs : EventArgs
    {
        public string ParentFolderGuid { get; set; }

        /// <summary>
        /// The list is created here and cannot be replaced, so senders add identifiers to it.
        /// </summary>
        public List<string> FoldersGuids { get; } = new List<string>();
    }
}
