/*
 * Folder settings control. It holds the selected view name and the chosen browse options as a
 * HashSet, so each option appears at most once. Its menu is rebuilt either from a folder's aspect
 * list for a vault or from a name-to-value map, and view changes and browse option changes raise
 * separate events.
 */
using DXP;
using System.Collections.Generic;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.EventArguments;

namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderSettingsButton
    {
        string SelectedName { get; }
        HashSet<BrowseItemsOption> SelectedSettings { get; set; }

        event System.EventHandler<FolderSettingsEventArgs> OnViewChanged;
        event System.EventHandler<FolderSettingsEventArgs> OnBrowseOptionsChanged;

        void UpdateSettingMenu(List<FolderAspectViewInfo> currentFolderAspects, IEDMS_Vault vault, string aspectName);

        void UpdateSettingMenu(Dictionary<string, string> settingsOptions, string selectedName);

        void ClearSettings();
    }
}
