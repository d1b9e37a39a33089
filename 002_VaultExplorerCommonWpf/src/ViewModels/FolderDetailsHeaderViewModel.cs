/*
 * Builds the settings menu for a folder details header: checkable browse options, then a separator
 * and a View submenu of radio items, one per folder aspect plugin or view option.
 * InitializeBrowseMenuItems places the fixed items first, and the two UpdateSettingMenu overloads
 * then add or remove the separator and View submenu and rebuild its sub-items. Clicks go through
 * ChangeSettinsCommand and ChangeViewCommand to handlers that track the chosen view in
 * lastSelectedName and the checked options in selectedSettings. The handlers raise OnViewChanged
 * or OnBrowseOptionsChanged with a snapshot of both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DXP;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;
using Resources = VaultExplorer.Common.Wpf.Properties.Resources;
using VaultExplorer.Common.Enums;
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class FolderDetailsHeaderViewModel : FolderAspectHeaderViewModel, IFolderDetailsHeaderView, IFolderSettingsButton
    {
        /// <summary>
        /// Keeps only folder menu items, dropping separators and other kinds; used on both the
        /// top-level settings list and the View submenu.
        /// </summary>
        private static IEnumerable<FolderMenuItemViewModel> GetItems(IEnumerable<MenuItemViewModelBase> items)
        {
            return items.OfType<FolderMenuItemViewModel>();
        }
        /// <summary>
        /// The IsChecked given here is replaced by AddBrowseItemWithCommand, which sets it from
        /// selectedSettings when the item is added.
        /// </summary>
        private readonly MenuItemViewModel loadAllPagesMenuItem =
            new FolderMenuItemViewModel(BrowseItemsOption.LOAD_ALL_PAGES)
            {
                Header = Resources.Text_LoadAllPages,
                IsCheckable = true,
                IsChecked = true
            };
        /// <summary>
        /// Present in the menu only while the vault supports hidden revisions; see
        /// UpdateShowHiddenRevisionsMenuItem.
        /// </summary>
        private readonly MenuItemViewModel showHiddenRevisionsMenuItem =
            new FolderMenuItemViewModel(BrowseItemsOption.SHOW_HIDDEN_REVISIONS)
            {
                Header = Resources.Text_ShowHiddenRevisions,
                IsCheckable = true, IsChecked = false
            };
        private readonly MenuItemViewModel showOnlyLatestMenuItem =
            new FolderMenuItemViewModel(BrowseItemsOption.SHOW_ONLY_LATEST)
            {
                Header = Resources.Text_ShowOnlyLatest,
                IsCheckable = true,
                IsChecked = true
            };
        /// <summary>
        /// Not checkable itself; its SubItems hold the radio items that pick the view.
        /// </summary>
        private readonly MenuItemViewModel viewMenuItem =
            new FolderMenuItemViewModel(BrowseItemsOption.VIEW)
            {
                Header = Resources.Text_View,
                IsCheckable = false
            };
        private readonly MenuSeparatorViewModel viewSeparatorItem = new MenuSeparatorViewModel();
        /// <summary>
        /// Id of the chosen view. It is set from the default name, from clicks, or lazily by
        /// SelectedName, and SelectMenuItem uses it to restore the selection after a rebuild.
        /// </summary>
        private string lastSelectedName;

        /// <summary>
        /// Both events start with a no-op handler, so they are invoked without a null check.
        /// </summary>
        public event EventHandler<FolderSettingsEventArgs> OnViewChanged = (a, b) => { };
        public event EventHandler<FolderSettingsEventArgs> OnBrowseOptionsChanged = (a, b) => { };
        /// <summary>
        /// Cache of checked browse options. Reading SelectedSettings refreshes it from the menu,
        /// and it seeds IsChecked of items added later.
        /// </summary>
        private HashSet<BrowseItemsOption> selectedSettings = new HashSet<BrowseItemsOption>();

        public FolderDetailsHeaderViewModel()
        {
            ChangeSettinsCommand = new RelayCommand<FolderMenuItemViewModel>(DoChangeSettins);
            ChangeViewCommand = new RelayCommand<FolderMenuRadioItemViewModel>(DoChangeView);
        }

        public ICommand ChangeSettinsCommand { get; }

        public ICommand ChangeViewCommand { get; }

        /// <summary>
        /// A null or empty default name keeps the previous lastSelectedName. Zero or one plugin
        /// removes the View submenu. Otherwise the sub-items are synced: items with no matching
        /// plugin are removed, missing ones are added, and the selection is restored. Sort reorders
        /// the caller's list in place.
        /// </summary>
        public void UpdateSettingMenu(List<FolderAspectViewInfo> folderPlugins, IEDMS_Vault vault,
            string defaultFolderAspectName)
        {
            if (!string.IsNullOrEmpty(defaultFolderAspectName))
            {
                lastSelectedName = defaultFolderAspectName;
            }

            UpdateShowHiddenRevisionsMenuItem(vault);

            if (folderPlugins == null || folderPlugins.Count() <= 1)
            {
                RemoveMenuItemView();
                return;
            }

            AddRootViewItem();

            // Remove such plugin's menu items, that have been uninstalled
            foreach (var viewItem in GetItems(viewMenuItem.SubItems)
                         .Where(viewItem => folderPlugins
                             .All(plugin => !AreAspectNamesEqual(plugin, viewItem))).ToList())
            {
                // ToList above gathers the matches first, so removing here does not change
                // SubItems while it is being enumerated.
                viewMenuItem.SubItems.Remove(viewItem);
            }

            // Sorting plugins by their name to create the subitems in alphabetical order
            folderPlugins.Sort((a, b) => ComparePluginNames(a, b));

            // Create new menu item for new plugins
            foreach (var fp in folderPlugins.Where(fp =>
                         !GetItems(viewMenuItem.SubItems).Any(mi => AreAspectNamesEqual(fp, mi))))
            {
                // Only plugins without a matching item get one. They are appended after the
                // existing items, in the sorted order.
                var newItem = AddNewViewItem(fp.FolderAspectView.GetAspectName(), BrowseItemsOption.VIEW);
                newItem.Header = fp.PluginDescriptor.DisplayName;
            }

            // With no argument selectedName is "", so the selection falls to the item matching
            // lastSelectedName, otherwise to the first item.
            SelectMenuItem();
        }

        private void UpdateShowHiddenRevisionsMenuItem(IEDMS_Vault vault)
        {
            // A null vault counts as not supporting hidden revisions.
            var supportsHiddenRevisions = vault?.IsFeatureSupported("HiddenRevisionSupport") ?? false;
            // When the item's presence already matches the vault's support, there is nothing to
            // do, and the item is never added twice.
            if (supportsHiddenRevisions == SettingsMenuItems.Contains(showHiddenRevisionsMenuItem))
            {
                return;
            }

            if (supportsHiddenRevisions)
            {
                // Inserted at the index of showOnlyLatestMenuItem, so it lands just before it. If
                // that item is absent, IndexOf gives -1 and the item is appended.
                AddBrowseItemWithCommand(showHiddenRevisionsMenuItem,
                    SettingsMenuItems.IndexOf(showOnlyLatestMenuItem));
            }
            else
            {
                SettingsMenuItems.Remove(showHiddenRevisionsMenuItem);
            }
        }

        /// <summary>
        /// Keys become the ids and tags of the radio items and values their headers. The submenu is
        /// rebuilt from scratch each call, with option None, so clicks take the custom branch of
        /// DoChangeView. A null or empty dictionary removes the View submenu.
        /// </summary>
        public void UpdateSettingMenu(Dictionary<string, string> viewOptions, string selectedName)
        {
            if (viewOptions == null || !viewOptions.Any())
            {
                RemoveMenuItemView();
                return;
            }

            viewMenuItem.SubItems.Clear();
            AddRootViewItem();

            foreach (var item in viewOptions)
            {
                var newViewItem = AddNewViewItem(item.Key);
                newViewItem.Header = item.Value;
                newViewItem.Tag = item.Key;
            }

            // An explicit selectedName wins over lastSelectedName in SelectMenuItem.
            SelectMenuItem(selectedName);
        }

        /// <summary>
        /// Only unchecks the menu items; selectedSettings catches up the next time SelectedSettings
        /// is read.
        /// </summary>
        public void ClearSettings()
        {
            foreach (var item in GetItems(SettingsMenuItems))
            {
                item.IsChecked = false;
            }
        }

        public string SelectedName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(lastSelectedName))
                {
                    var selectedItem = GetItems(viewMenuItem.SubItems).FirstOrDefault(i => i.IsChecked);
                    if (selectedItem != null)
                    {
                        lastSelectedName = selectedItem?.Id;
                    }
                }

                return lastSelectedName;
            }
        }

        public HashSet<BrowseItemsOption> SelectedSettings
        {
            get
            {
                var folderMenuItems = GetItems(SettingsMenuItems);
                // Options of unchecked items are removed and options of checked items added. An
                // option with no item in the menu, such as SHOW_HIDDEN_REVISIONS after its
                // removal, keeps its cached state.
                selectedSettings.ExceptWith(folderMenuItems.Where(mi => !mi.IsChecked).Select(mi => mi.Option));
                selectedSettings.UnionWith(folderMenuItems.Where(mi => mi.IsChecked).Select(mi => mi.Option));

                // Returns a copy, so callers cannot change the cache.
                var newSet = new HashSet<BrowseItemsOption>();
                foreach (var setting in selectedSettings)
                    newSet.Add(setting);
                return newSet;
            }
            set
            {
                // Stores a copy, so later changes to the caller's set do not reach the cache.
                // Options for items not yet in the menu are applied when AddBrowseItemWithCommand
                // adds them.
                var copySet = new HashSet<BrowseItemsOption>();
                foreach (var setting in value)
                    copySet.Add(setting);
                selectedSettings = copySet;

                foreach (var item in GetItems(SettingsMenuItems))
                {
                    item.IsChecked = value.Contains(item.Option);
                }
            }
        }

        private static bool MenuHasName(FolderMenuItemViewModel mi, string name)
        {
            return name == mi.Id;
        }

        /// <summary>
        /// Compares the concatenated id and header with GUID plus display name, e.g. "g1"+"Grid"
        /// against "g1"+"Grid".
        /// </summary>
        private static bool AreAspectNamesEqual(FolderAspectViewInfo plugin, FolderMenuItemViewModel menuItem)
        {
            return menuItem.Id + menuItem.Header == plugin.PluginDescriptor.GUID + plugin.PluginDescriptor.DisplayName;
        }

        private static int ComparePluginNames(FolderAspectViewInfo a, FolderAspectViewInfo b)
        {
            // Null names sort first; case is ignored, so "alpha" sorts before "Zeta".
            if (a.PluginDescriptor.DisplayName == null && b.PluginDescriptor.DisplayName == null) return 0;
            if (a.PluginDescriptor.DisplayName == null) return -1;
            if (b.PluginDescriptor.DisplayName == null) return 1;

            return String.Compare(a.PluginDescriptor.DisplayName, b.PluginDescriptor.DisplayName,
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Two kinds of item are handled. A VIEW item with a non-blank id records its id as
        /// lastSelectedName and raises the event with no custom option. Any other item with a
        /// non-empty id raises it with its tag and header and leaves lastSelectedName unchanged. In
        /// both cases the checked siblings are unchecked first.
        /// </summary>
        private void DoChangeView(FolderMenuRadioItemViewModel item)
        {
            if (item == null)
            {
                return;
            }

            if (item.Option == BrowseItemsOption.VIEW && !string.IsNullOrWhiteSpace(item.Id))
            {
                var selectedItems = GetItems(viewMenuItem.SubItems).Where(mi => mi != item && mi.IsChecked);
                foreach (var selectedItem in selectedItems)
                {
                    selectedItem.IsChecked = false;
                }

                lastSelectedName = item.Id;
                FireViewChanged();
            }
            else if (!string.IsNullOrEmpty(item.Id))
            {
                var selectedItems = GetItems(viewMenuItem.SubItems).Where(mi => mi != item && mi.IsChecked);
                foreach (var selectedItem in selectedItems)
                {
                    selectedItem.IsChecked = false;
                }

                // Tag holds the dictionary key set by UpdateSettingMenu(Dictionary), so Item1 is
                // the key and Item2 the header.
                FireViewChanged(new Tuple<string, string>((string)item.Tag, item.Header));
            }

            // Runs even when neither branch did, so a click always leaves the clicked item
            // checked.
            item.IsChecked = true;
        }

        /// <summary>
        /// Handles top-level items. The three browse options raise OnBrowseOptionsChanged, and any
        /// other option, including None, is ignored.
        /// </summary>
        private void DoChangeSettins(FolderMenuItemViewModel item)
        {
            if (item == null)
            {
                return;
            }

            switch (item.Option)
            {
                case BrowseItemsOption.VIEW:
                {
                    lastSelectedName = item.Id;
                    FireViewChanged();
                    break;
                }
                case BrowseItemsOption.LOAD_ALL_PAGES:
                case BrowseItemsOption.SHOW_ONLY_LATEST:
                case BrowseItemsOption.SHOW_HIDDEN_REVISIONS:
                {
                    FireBrowseOptionsChanged();
                    break;
                }
            }
        }

        /// <summary>
        /// Call once before UpdateSettingMenu; calling it again adds the same items again. The
        /// resulting order is load all pages, show only latest, separator, View. The last two get
        /// no command.
        /// </summary>
        public void InitializeBrowseMenuItems()
        {
            AddBrowseItemWithCommand(loadAllPagesMenuItem);
            AddBrowseItemWithCommand(showOnlyLatestMenuItem);

            SettingsMenuItems.Add(viewSeparatorItem);
            SettingsMenuItems.Add(viewMenuItem);
        }

        private void AddBrowseItemWithCommand(MenuItemViewModel menuItem, int index = -1)
        {
            menuItem.Command = ChangeSettinsCommand;
            // The item is its own command parameter, so the handler receives the clicked item.
            menuItem.CommandParameter = menuItem;

            if (menuItem is FolderMenuItemViewModel folderMenuItem)
            {
                menuItem.IsChecked = selectedSettings.Contains(folderMenuItem.Option);
            }

            // -1 means append; any other value is an insert position.
            if (index == -1)
            {
                SettingsMenuItems.Add(menuItem);
            }
            else
            {
                SettingsMenuItems.Insert(index, menuItem);
            }
        }

        /// <summary>
        /// The default None is used by the dictionary overload, and the plugin overload passes
        /// VIEW.
        /// </summary>
        private FolderMenuRadioItemViewModel AddNewViewItem(string id, BrowseItemsOption option = BrowseItemsOption.None)
        {
            var newViewItem = new FolderMenuRadioItemViewModel(id, option);
            newViewItem.Command = ChangeViewCommand;
            newViewItem.CommandParameter = newViewItem;

            viewMenuItem.SubItems.Add(newViewItem);
            return newViewItem;
        }

        /// <summary>
        /// Building the arguments reads SelectedName and SelectedSettings, which also refreshes
        /// lastSelectedName and the selectedSettings cache.
        /// </summary>
        private void FireViewChanged(Tuple<string, string> customOption = null)
        {
            var args = new FolderSettingsEventArgs()
            {
                AspectName = SelectedName,
                Settings = SelectedSettings,
                CustomOption = customOption
            };
            OnViewChanged(this, args);
        }

        private void FireBrowseOptionsChanged()
        {
            var args = new FolderSettingsEventArgs()
            {
                AspectName = SelectedName,
                Settings = SelectedSettings
            };
            OnBrowseOptionsChanged(this, args);
        }

        /// <summary>
        /// Precedence is the item matching selectedName, then the one matching lastSelectedName,
        /// then the first item. For items A, B, C with lastSelectedName "B" and selectedName "C", C
        /// is checked and B is unchecked by UnCheck. Items matching neither name are unchecked in
        /// the loop.
        /// </summary>
        private void SelectMenuItem(string selectedName = "")
        {
            void UnCheck(MenuItemViewModel item, MenuItemViewModel selectedItem)
            {
                if (item == null || item == selectedItem)
                {
                    return;
                }

                item.IsChecked = false;
            }

            MenuItemViewModel firstItem = null;
            MenuItemViewModel selectedItem = null;
            MenuItemViewModel lastSelectedItem = null;

            foreach (var item in viewMenuItem.SubItems.OfType<FolderMenuItemViewModel>())
            {
                // The first item is taken as the fallback, and is then name-tested like the others.
                if (firstItem == null)
                {
                    firstItem = item;
                }

                // lastSelectedName is tested first, so if both names are equal the item becomes
                // lastSelectedItem. A null lastSelectedName matches only items whose Id is null.
                if (MenuHasName(item, lastSelectedName))
                {
                    lastSelectedItem = item;
                }
                else if (MenuHasName(item, selectedName))
                {
                    selectedItem = item;
                }
                else
                {
                    item.IsChecked = false;
                }
            }

            var itemToSelect = selectedItem ?? lastSelectedItem ?? firstItem;
            if (itemToSelect == null)
            {
                return;
            }

            itemToSelect.IsChecked = true;

            // Uncheck all the selected item
            UnCheck(selectedItem, itemToSelect);
            UnCheck(lastSelectedItem, itemToSelect);
            // UnCheck skips itemToSelect, so firstItem stays checked when it is the fallback or
            // the matched item.
            UnCheck(firstItem, itemToSelect);
        }

        /// <summary>
        /// The Contains checks stop repeated updates from adding the separator or View twice. Both
        /// are appended at the end, after any inserted browse items.
        /// </summary>
        private void AddRootViewItem()
        {
            if (!SettingsMenuItems.Contains(viewSeparatorItem))
            {
                SettingsMenuItems.Add(viewSeparatorItem);
            }

            if (!SettingsMenuItems.Contains(viewMenuItem))
            {
                SettingsMenuItems.Add(viewMenuItem);
            }
        }

        private void RemoveMenuItemView()
        {
            SettingsMenuItems.Remove(viewMenuItem);
            SettingsMenuItems.Remove(viewSeparatorItem);
        }

        #region IFolderDetailsHeaderView
        /// <summary>
        /// The view model serves as both the component header and the settings button.
        /// </summary>
        IComponentHeader IFolderDetailsHeaderView.ComponentHeader => this;
        IFolderSettingsButton IFolderDetailsHeaderView.Settings => this;
        #endregion
    }
}
