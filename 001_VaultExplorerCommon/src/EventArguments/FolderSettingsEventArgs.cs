/*
 * Carries a set of browse options, the aspect name they apply to and one name/value custom option.
 */
using System;
using System.Collections.Generic;
using VaultExplorer.Common.Enums;

namespace VaultExplorer.Common.EventArguments
{
    public class FolderSettingsEventArgs : EventArgs
    {
        public HashSet<BrowseItemsOption> Settings { get; set; }

        public string AspectName { get; set; }

        public Tuple<string,string> CustomOption { get; set; }
    }
}
