/*
 * View model for a folder details pane. SetState receives a vault, a folder and an async context,
 * chooses which folder aspect view from the plugins manager to show, and exposes that view's
 * content and its selected items or revisions. SetState stores its arguments first and goes no
 * further until LoadedCommand has run; DoLoad then replays the stored call. Each full SetState
 * resets the view mode, applies defaults for one folder type, rebuilds the aspect list and header
 * menu when needed, and then selects an aspect on the UI dispatcher and pushes the state into it.
 * The aspect chosen for each folder type is cached in memory and persisted as a versioned options
 * value. Browse options are saved to and loaded from the async context's parameters, and frame
 * notifications can clear the folder cache state before they are forwarded to the selected aspect.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Altium.Controls.Wpf;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Properties;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers.FolderCache;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Wpf.Views;
using Helpers = VaultExplorer.Common.Utils.Helpers;
using IView = VaultExplorer.Common.Interfaces.IView;
using IFolderAspectView = DXP.IFolderAspectView;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Entities.SDK.Notifications;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Enums;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class FolderDetailsViewModel : NotifyPropertyChangedBase, IFolderDetailsView, IFolderDetailsHeaderViewOwner, IView
    {
        /// <summary>
        /// Prefix of folder parameter names that mark a column as visible;
        /// GetFolderVisibleColumnList strips it off to get the column name.
        /// </summary>
        private const string FolderParamColumnVisibility = @"ColumnVisibility_";
        private const string KeyColumnsSettings = "FlexibleBrowseItems.GridView.VCisibleColumns";
        /// <summary>
        /// Stored aspect settings have the form "&lt;aspect guid&gt;_version:1"; a stored value
        /// whose suffix after the separator is not this version is ignored when read.
        /// </summary>
        private const string SettingsVersion = @"1";
        private const string SettingsVersionSeparator = @"_version:";
        /// <summary>
        /// Wrappers for the aspect views built for the current folder type; UpdateSettingsButton
        /// clears the list when it rebuilds the aspects, and SetPlugin clears it too.
        /// </summary>
        private readonly System.Collections.Generic.List<FolderAspectWrapper> folderAspectWrappers = new System.Collections.Generic.List<FolderAspectWrapper>();
        /// <summary>
        /// Cache from folder type GUID to aspect plugin GUID. GetFolderAspectGuidByType fills it
        /// lazily, and SetFolderAspectGuidByType and SetDefaultViewForMigratedFolder overwrite
        /// entries.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, string> folderTypeAspectMapping = new System.Collections.Generic.Dictionary<string, string>();
        private readonly IPluginsManager pluginsManager = ComponentCompositionService.Instance.TryResolve<IPluginsManager>();
        /// <summary>
        /// Captured from the constructing thread; Dispatcher.FromThread returns null if that thread
        /// has no dispatcher. UpdateAspect marshals its work through it.
        /// </summary>
        private readonly Dispatcher uiDispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
        /// <summary>
        /// The settings options from the last SetState call, kept so DoLoad and
        /// OnBrowseSettingsChanged can replay the same call.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> lastSettingsOptions;
        private FolderDetailsFrame folderDetailsFrame;
        private IEDM_AsyncContext navigationContext;
        private string descriptionText = Resources.Text_NoFolderSelected;
        private IEDMS_Vault vault;
        private string lastFolderType;
        /// <summary>
        /// The aspects the plugins manager returned for lastFolderType, in its order; null until
        /// UpdateSettingsButton first runs.
        /// </summary>
        private System.Collections.Generic.List<FolderAspectViewInfo> currentFolderAspects;
        /// <summary>
        /// Volatile because DoLoad sets it while SetState reads it inside its lock.
        /// </summary>
        private volatile bool isLoaded;
        private FolderDetailsViewMode viewMode;
        private object viewContent;

        public FolderDetailsViewModel()
        {
            // DoLoad runs when the view fires its loaded command, and SetState does nothing beyond
            // storing its arguments until then.
            LoadedCommand = new RelayCommand<object>(DoLoad);
            HeaderModel.InitializeBrowseMenuItems();
            HeaderView.Settings.OnViewChanged += OnViewSettingsChanged;
            HeaderView.Settings.OnBrowseOptionsChanged += OnBrowseSettingsChanged;

            // Initial browse options are subfolders plus items; LoadUserDefinedBrowseItemsOptions
            // and SetDefaultViewForMigratedFolder can replace this set later.
            HeaderView.Settings.SelectedSettings = new System.Collections.Generic.HashSet<BrowseItemsOption>
                { BrowseItemsOption.SubFolders, BrowseItemsOption.Items };
        }

        public FolderDetailsHeaderViewModel HeaderModel { get; } = new FolderDetailsHeaderViewModel();

        public FolderDetailsViewMode ViewMode
        {
            get => viewMode;
            set => Set(ref viewMode, value);
        }

        public ICommand LoadedCommand { get; }

        public object ViewContent
        {
            get => viewContent;
            set => Set(ref viewContent, value);
        }

        public FolderDetailsFrame FolderDetailsFrame
        {
            get => folderDetailsFrame;
            set => SetFolderDetailsFrame(value);
        }

        public string Id { get; set; }

        /// <summary>
        /// Each of these selection getters asks SelectedAspect and yields null when no aspect
        /// wrapper exists.
        /// </summary>
        public IInterfaceList GetSelectedItems => SelectedAspect?.AspectView.GetState_Items();


        public IULB_Item GetSelectedItem => SelectedAspect?.AspectView.GetState_Item();

        public IULB_ItemRevision GetSelectedRevision => SelectedAspect?.AspectView.GetState_Revision();

        public IInterfaceList GetSelectedRevisions => SelectedAspect?.AspectView.GetState_Revisions();

        /// <summary>
        /// With exactly one wrapper, that wrapper counts as selected whatever its IsSelected flag
        /// says. With several wrappers, the first flagged one is used, or null if none is flagged.
        /// </summary>
        private FolderAspectWrapper SelectedAspect =>
            this.folderAspectWrappers.Count == 1 ? this.folderAspectWrappers.First() : this.folderAspectWrappers.FirstOrDefault(i => i.IsSelected);

        public IULB_Folder CurrentFolder { get; private set; }

        public int DefaultPageSize { get; set; }

        public void ShowEmptyMessage(bool show = true)
        {
            ViewMode = show ? FolderDetailsViewMode.NoData : FolderDetailsViewMode.FolderDetails;
        }

        public IFolderDetailsHeaderView HeaderView => HeaderModel;

        public string DescriptionText
        {
            get => descriptionText;
            set => Set(ref descriptionText, value);
        }

        public bool IsModal { get; set; }

        /// <summary>
        /// Both events start with an empty handler so they can be raised without a null check.
        /// OnBrowseOptionsChanged has no such default because OnBrowseSettingsChanged uses its
        /// null-ness to decide who handles a change.
        /// </summary>
        public event System.EventHandler<PagingEventArgs> OnPageChange = (a, b) => { };

        public event System.EventHandler<FolderSettingsEventArgs> OnViewOptionsChanged = (a, b) => { };
        public event System.EventHandler OnBrowseOptionsChanged;

        public void ClearCache()
        {
            // Clearing lastFolderType forces the next UpdateSettingsButton call to reload the
            // aspects and rebuild the header menu.
            CurrentFolder = null;
            this.lastFolderType = null;
            FoldersCacheStateManager.ClearStates();
        }

        public void SetStatePaging(int page, int pageSize, int amountRecords, int amountOnCurrentPage)
        {
        }      

        /// <summary>
        /// If anyone subscribes to OnBrowseOptionsChanged, the change is only forwarded. Otherwise
        /// the options are written into a fresh async context and the current folder is reloaded
        /// with the last settings options, so the new options take effect.
        /// </summary>
        private void OnBrowseSettingsChanged(object sender, FolderSettingsEventArgs e)
        {
            if (OnBrowseOptionsChanged != null)
            {
                OnBrowseOptionsChanged(sender, e);
                return;
            }
            else if (vault != null && CurrentFolder != null)
            {
                // A new context is created rather than reusing navigationContext, and it becomes
                // the navigation context that SetState then stores.
                navigationContext = vault.CreateAsyncContext();
                SaveUserDefinedBrowseItemsOptions(navigationContext);

                SetStatePaging(0, 0, 0, 0);

                SetState(vault, CurrentFolder, navigationContext, lastSettingsOptions);
            }
        }

        /// <summary>
        /// Handles notifications raised by the attached frame: revision vault actions that change
        /// items clear the shared folder cache state, and every notification then goes to the
        /// selected aspect.
        /// </summary>
        private void OnFolderDetailsFrameTransmitNotificationToSubscribers(object sender, TransmitToSubscribersEventArg e)
        {
            if (Helpers.Supports(e.Notification, typeof(IVEN_Revision_VaultAction)) || e.Notification is RevisionVaultAction)
            {
                TVaultActionNotification action =
                    (e.Notification as IVEN_Revision_VaultAction).GetAction();

                switch (action)
                {
                    // Create, move, rollback, lifecycle undo and permanent delete always
                    // invalidate the cached folder states; other actions do so only when
                    // IsVaultItemOrRevisionChanged reports a change.
                    case TVaultActionNotification.EAct_ItemCreate:
                    case TVaultActionNotification.EAct_ItemMove:
                    case TVaultActionNotification.EAct_ItemRollback:
                    case TVaultActionNotification.EAct_LCUndo:
                    case TVaultActionNotification.EAct_ItemPermanentDelete:
                        {
                            FoldersCacheStateManager.ClearStates();
                            break;
                        }
                    default:
                        {
                            if (FolderAspectViewModelBase.IsVaultItemOrRevisionChanged(action))
                            {
                                FoldersCacheStateManager.ClearStates();
                            }

                            break;
                        }
                }
            }

            // This uses the first wrapper flagged as selected, not SelectedAspect, so a lone
            // wrapper that is not flagged does not receive the notification.
            folderAspectWrappers.FirstOrDefault(i => i.IsSelected)?.AspectView.ReceiveNotification(e.Notification);
        }

        /// <summary>
        /// Returns the aspect plugin GUID to show for a folder type, checking the in-memory cache
        /// first. One folder type maps to a fixed aspect without reading options. Other types read
        /// the stored versioned value, falling back to a default chosen by folder type, and the
        /// result is cached for later calls.
        /// </summary>
        private string GetFolderAspectGuidByType(string folderTypeGuid)
        {
            if (!this.folderTypeAspectMapping.TryGetValue(folderTypeGuid, out var settingValue))
            {
                switch (folderTypeGuid)
                {
                    case "0367E1B8-7585-4509-A987-2018DA65D9CC":
                        settingValue = "7AFD9249-FA8D-4783-8FB8-894CC1F94EDF";
                        break;
                    default:
                        {
                            string defaultPlugin = folderTypeGuid switch
                            {
                                "89B6B381-D64E-456E-BF2A-E08CBB186A84" or
                                    "CA868FAC-E317-11DF-B822-12313F0024A2" or
                                    "CA9FB298-E317-11DF-B822-12313F0024A2" =>
                                    "7AFD9249-FA8D-4783-8FB8-894CC1F94EDF",
                                _ => "A8CF94B0-AA50-4CD1-8154-B39D6CB410F0",
                            };

                            // SetFolderAspectGuidByType writes this same section and key.
                            var optionsManager = VaultManager.Instance.OptionsManager;
                            var section = optionsManager.GetVaultIniSection(CLayoutOptionsKey.LayoutOptions_Folder, string.Empty);
                            var versionedSetting = optionsManager.ReadString(section, $"DefinedViewMenuItemsOption_{folderTypeGuid}", defaultPlugin);

                            // Worked example: a stored value "X_version:1" gives version "1" and
                            // value "X". An unversioned legacy value "X" splits into just ["X"],
                            // so its "version" is "X", the check fails, settingValue stays null
                            // and the default plugin is used. A missing key returns defaultPlugin
                            // unversioned and ends the same way.
                            if (GetSettingVersion(versionedSetting) == SettingsVersion)
                            {
                                settingValue = GetSettingValue(versionedSetting);
                            }

                            if (string.IsNullOrEmpty(settingValue))
                            {
                                settingValue = defaultPlugin;
                            }

                            break;
                        }
                }

                // Add cannot collide here because TryGetValue has just shown the key is absent.
                this.folderTypeAspectMapping.Add(folderTypeGuid, settingValue);
            }

            return settingValue;
        }

        /// <summary>
        /// The cache is updated first so later lookups in this session return the new aspect
        /// without reading options; the stored value is then written with the version suffix that
        /// GetFolderAspectGuidByType requires.
        /// </summary>
        private void SetFolderAspectGuidByType(string folderTypeGuid, string folderAspectGuid)
        {
            this.folderTypeAspectMapping[folderTypeGuid] = folderAspectGuid;
            var writer = GlobalVars.Client
                .GetOptionsManager()
                .GetOptionsWriter("EDesignData");

            var areaParam = $"DefinedViewMenuItemsOption_{folderTypeGuid}";
            var versionedSettingValue = CreateVersionedSettingValue(folderAspectGuid);
            writer.WriteString(nameof(CLayoutOptionsKey.LayoutOptions_Folder), areaParam, versionedSettingValue);
        }

        private string GetSettingVersion(string versionedValue)
        {
            // With no separator the split has a single element, so the whole string is returned as
            // the "version".
            return versionedValue.Split(new[] { SettingsVersionSeparator }, StringSplitOptions.None).LastOrDefault();
        }

        private string GetSettingValue(string versionedValue)
        {
            // With no separator the whole string is returned, which is why the caller also checks
            // the version.
            return versionedValue.Split(new[] { SettingsVersionSeparator }, StringSplitOptions.None).FirstOrDefault();
        }

        private string CreateVersionedSettingValue(string folderAspectGuid)
        {
            return $"{folderAspectGuid}{SettingsVersionSeparator}{SettingsVersion}";
        }

        /// <summary>
        /// Header view change. A custom option is only re-raised to OnViewOptionsChanged. Otherwise
        /// the named aspect is found or built, made the only selected wrapper, its content shown
        /// and the current state pushed into it, and the choice is persisted for the folder type.
        /// </summary>
        private void OnViewSettingsChanged(object sender, FolderSettingsEventArgs e)
        {
            if (e.CustomOption != null)
            {
                OnViewOptionsChanged(this, e);
                return;
            }

            var wrapper = folderAspectWrappers.FirstOrDefault(i => i.AspectView.GetAspectName() == e.AspectName);

            // A wrapper may not exist yet, because UpdateAspect only builds one for the aspect it
            // first shows; the rest are built on demand from currentFolderAspects.
            if (wrapper == null)
            {
                var aspectViewInfo =
                    currentFolderAspects.FirstOrDefault(i => i.FolderAspectView.GetAspectName() == e.AspectName);

                if (aspectViewInfo != null)
                {
                    var descriptor = aspectViewInfo.PluginDescriptor;
                    var folderAspectView = aspectViewInfo.FolderAspectView;
                    wrapper = AddAspectWrapper(folderAspectView, descriptor);
                    folderAspectWrappers.Add(wrapper);
                }
            }

            bool isChangedSelectedAspect = false;
            // Choosing the aspect that is already selected changes nothing and persists nothing.
            if (wrapper != null && !wrapper.IsSelected)
            {
                isChangedSelectedAspect = true;
                ViewContent = null;

                folderAspectWrappers.ForEach(i => i.IsSelected = false);
                wrapper.IsSelected = true;

                ViewContent = ((wrapper.AspectView as IView)?.ViewContent);

                Helpers.PrintContext(navigationContext, "-- YY FolderDetailsView before SetState ", false);
                wrapper.AspectView.SetState(vault, CurrentFolder, navigationContext);
            }

            // Persisting here is what makes GetFolderAspectGuidByType choose this aspect the next
            // time a folder of the same type is opened.
            if (isChangedSelectedAspect && CurrentFolder != null && wrapper != null)
            {
                SetFolderAspectGuidByType(CurrentFolder.GetFolderTypeGUID(), wrapper.Descriptor.GUID);
            }
        }

        public void ActivateDefaultView()
        {
            ShowDefaultView();
        }

        /// <summary>
        /// Stores vault, folder, context and options before checking isLoaded, so a call made
        /// before loading is kept and replayed by DoLoad; returns false in that case and true after
        /// a full update.
        /// </summary>
        public bool SetState(IEDMS_Vault vault, IULB_Folder folder, IEDM_AsyncContext context,
            System.Collections.Generic.Dictionary<string, string> settingsOptions = null)
        {
            lock (folderDetailsFrame)
            {
                this.vault = vault;
                CurrentFolder = folder;
                this.navigationContext = context;
                lastSettingsOptions = settingsOptions;

                if (!isLoaded)
                {
                    Logger.Debug("Skip invocation because Handle is not created for FolderDetailsView. OnTransmitToSubscribers.");
                    return false;
                }

                ViewContent = null;
                ShowEmptyMessage(false);
                ActivateDefaultView();
                // Must run before UpdateSettingsButton because it can overwrite the folder type's
                // entry in folderTypeAspectMapping, which GetFolderAspectGuidByType consults first
                // when choosing the aspect name for the menu.
                SetDefaultViewForMigratedFolder();

                this.folderDetailsFrame.SetCurrentVault(vault);
                this.folderDetailsFrame.SetCurrentFolder(folder);

                UpdateSettingsButton(settingsOptions);

                // Runs after UpdateSettingsButton so currentFolderAspects and the header's
                // selected name are already set for the new folder.
                UpdateAspect(vault, folder);
            }

            return true;
        }

        /// <summary>
        /// Only the first call has an effect; it marks the view as loaded and, if a folder was set
        /// earlier, replays SetState with the stored arguments.
        /// </summary>
        private void DoLoad(object obj)
        {
            if (isLoaded)
            {
                return;
            }

            this.isLoaded = true;

            if (this.vault != null && CurrentFolder != null)
            {
                SetState(this.vault, CurrentFolder, this.navigationContext, lastSettingsOptions);
            }
        }

        /// <summary>
        /// Collects column names from folder parameters named with the visibility prefix whose
        /// default value is "True" in any case. Example: "ColumnVisibility_LifeCycle"=True gives
        /// "State", "columnvisibility_Description"=true gives "Description", and
        /// "ColumnVisibility_Size"=False is skipped. A name that is already listed with the same
        /// case is not added again.
        /// </summary>
        private System.Collections.Generic.List<string> GetFolderVisibleColumnList(IULB_Folder folder)
        {
            var columnList = new System.Collections.Generic.List<string>();
            for (var i = 0; i < folder.GetParameterCount(); i++)
            {
                // A null parameter leaves paramName null, and the check below skips it.
                var param = folder.GetParameter(i);
                
                var paramName = param?.GetHRID();
                if (string.IsNullOrEmpty(paramName) || !paramName.StartsWith(FolderParamColumnVisibility, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (!string.Equals(param.GetDefaultValue(), bool.TrueString, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                paramName = paramName.Substring(FolderParamColumnVisibility.Length);
                if (string.Equals(paramName, "LifeCycle", StringComparison.OrdinalIgnoreCase))
                {
                    paramName = "State";
                }

                if (!string.IsNullOrEmpty(paramName) && columnList.IndexOf(paramName) == -1)
                {
                    columnList.Add(paramName);
                }
            }

            return columnList;
        }

        /// <summary>
        /// Applies defaults for one folder type when the folder has no saved column settings and
        /// marks at least one column visible. It forces that type's aspect, switches browsing to
        /// items without subfolders, and saves the visible columns under the folder's GUID.
        /// </summary>
        private void SetDefaultViewForMigratedFolder()
        {
            if (CurrentFolder == null)
            {
                return;
            }

            var section = VaultExplorer.Common.Managers.VaultManager.Instance.OptionsManager.GetVaultIniSection(
                CLayoutOptionsKey.Vault, CurrentFolder.GetGUID());
            var previouslySaved =
                VaultExplorer.Common.Managers.VaultManager.Instance.OptionsManager.ReadString(section,
                    KeyColumnsSettings, string.Empty);
            // Any previously saved column setting for this folder means the defaults are not
            // applied over it.
            if (!string.IsNullOrEmpty(previouslySaved))
            {
                return;
            }

            if (CurrentFolder.GetFolderTypeGUID() != "89B6B381-D64E-456E-BF2A-E08CBB186A84")
            {
                return;
            }

            var columnList = GetFolderVisibleColumnList(CurrentFolder);
            if (!columnList.Any())
            {
                return;
            }

            // This writes the cache directly without persisting, so it affects aspect selection
            // only for the rest of this session unless something later saves a choice.
            folderTypeAspectMapping[CurrentFolder.GetFolderTypeGUID()] =
                "7AFD9249-FA8D-4783-8FB8-894CC1F94EDF";

            var settings = HeaderView.Settings.SelectedSettings;
            settings.Add(BrowseItemsOption.Items);
            settings.Remove(BrowseItemsOption.SubFolders);
            // The modified set is assigned back so the header's setter runs with the new options.
            HeaderView.Settings.SelectedSettings = settings;

            ColumnSettingsHelper.SaveColumnsVisibility(columnList, CurrentFolder.GetGUID(), KeyColumnsSettings);
        }

        /// <summary>
        /// Runs on the captured UI dispatcher. It selects the aspect whose name matches the
        /// header's selected name, or the first aspect otherwise, reuses or creates its wrapper,
        /// shows its content and pushes the vault, folder and navigation context into it.
        /// </summary>
        private void UpdateAspect(IEDMS_Vault vault, IULB_Folder folder)
        {
            uiDispatcher.InvokeUiDelegate(() =>
            {
                var folderAspects = currentFolderAspects;
                if (folderAspects != null)
                {

                    var selectedFolderAspect = folderAspects
                                                   .FirstOrDefault(i => i.FolderAspectView.GetAspectName() ==
                                                                        HeaderView.Settings.SelectedName)
                                               ?? folderAspects.FirstOrDefault();
                    // No aspects for the folder type leaves the view content cleared by SetState.
                    if (selectedFolderAspect != null)
                    {
                        ViewContent = null;

                        var descriptor = selectedFolderAspect.PluginDescriptor;
                        var folderAspectView = selectedFolderAspect.FolderAspectView;

                        var wrapper = AddAspectWrapper(folderAspectView, descriptor);
                        if (!this.folderAspectWrappers.Contains(wrapper))
                        {
                            this.folderAspectWrappers.Add(wrapper);
                        }

                        wrapper.IsSelected = true;

                        ViewContent = (wrapper.AspectView as IView)?.ViewContent;

                        Helpers.PrintContext(this.navigationContext, "-- YY FolderDetailsView before SetState ", false);
                        folderAspectView.SetState(vault, folder, this.navigationContext);
                        Helpers.PrintContext(this.navigationContext, "-- YY FolderDetailsView after SetState ", false);
                    }
                }
            });
        }

        /// <summary>
        /// Clears nothing itself; Refresh calls ClearCache first. The selected aspect is refreshed
        /// only if its view implements IRefreshable, and the same pattern applies below for
        /// IResetable.
        /// </summary>
        public void RefreshCurrentFolder()
        {
            (GetCurrentFolderAspectView() as IRefreshable)?.Refresh();
        }

        public void ResetCurrentFolder()
        {
            (GetCurrentFolderAspectView() as IResetable)?.Reset();
        }

        /// <summary>
        /// Resolves the current aspect view from currentFolderAspects and the header's selected
        /// name, the same rule UpdateAspect uses, rather than from the wrapper flags.
        /// </summary>
        private IFolderAspectView GetCurrentFolderAspectView()
        {
            if (currentFolderAspects == null)
            {
                return null;
            }

            var selectedFolderAspect =
                currentFolderAspects.FirstOrDefault(i => i.FolderAspectView.GetAspectName() == HeaderView.Settings.SelectedName)
                ?? currentFolderAspects.FirstOrDefault();
            return selectedFolderAspect?.FolderAspectView;
        }

        /// <summary>
        /// Reloads aspects and rebuilds the header menu when no folder type is remembered, there is
        /// no folder, the type has changed, or the remembered type is the project folder type.
        /// Example: moving between two folders of the same non-project type keeps the existing
        /// wrappers and menu.
        /// </summary>
        private void UpdateSettingsButton(System.Collections.Generic.Dictionary<string, string> settingsOptions)
        {
            var folderType = CurrentFolder?.GetFolderTypeGUID() ?? string.Empty;
            if (string.IsNullOrWhiteSpace(lastFolderType) ||
                CurrentFolder == null ||
                lastFolderType != folderType ||
                lastFolderType == Constants.Constants.FolderTypeGUIDProject)
            {
                // Wrappers belong to the previous aspect list, so they are dropped before a new
                // list is fetched.
                folderAspectWrappers.Clear();

                currentFolderAspects = pluginsManager
                    .GetFolderAspectsDelphi(folderType, Id).ToList();
                lastFolderType = folderType;
                var aspectGuid = GetFolderAspectGuidByType(folderType);

                // Without explicit options the menu selects the aspect whose plugin GUID matches
                // the stored choice, ignoring case, or no name if none matches. With options, the
                // menu is built from them and the last key in enumeration order is selected.
                if (settingsOptions == null || !settingsOptions.Any())
                {
                    var name = currentFolderAspects
                        .FirstOrDefault(t => string.Equals(t.PluginDescriptor.GUID, aspectGuid,
                            StringComparison.OrdinalIgnoreCase))
                        ?.FolderAspectView.GetAspectName() ?? string.Empty;
                    HeaderView.Settings.UpdateSettingMenu(currentFolderAspects, vault, name);
                }
                else
                {
                    HeaderView.Settings.UpdateSettingMenu(settingsOptions, settingsOptions.Keys.Last());
                }
            }     
        }

        public void ShowDefaultView()
        {
            ViewMode = FolderDetailsViewMode.FolderDetails;
        }

        /// <summary>
        /// Reuses an existing wrapper with the same aspect name; the frame is attached only to
        /// newly built wrappers. The caller adds the wrapper to the list only when it is new.
        /// </summary>
        private FolderAspectWrapper AddAspectWrapper(IFolderAspectView folderAspectView, IPluginDescriptor descriptor)
        {
            var wrapper = this.folderAspectWrappers.FirstOrDefault(i => i.AspectView.GetAspectName() == folderAspectView.GetAspectName());
                
            if (wrapper == null)
            {
                folderAspectView.SetParentFolderDetailsFrame(folderDetailsFrame);
                wrapper = new FolderAspectWrapper();
                wrapper.Descriptor = descriptor;
                wrapper.AspectView = folderAspectView;
            }

            return wrapper;
        }

        /// <summary>
        /// Only WPF virtual folder plugins are handled; any other plugin leaves the view unchanged.
        /// The current folder and wrappers are dropped so the plugin's content replaces the folder
        /// view.
        /// </summary>
        public void SetPlugin(IPluginVirtualFolder clickedPlugin)
        {
            if (clickedPlugin is IWpfPluginVirtualFolder plugin)
            {
                ViewContent = null;
                CurrentFolder = null;
                folderAspectWrappers.Clear();
                ViewMode = FolderDetailsViewMode.VirtualFolder;
                ViewContent = plugin.ViewContent;
            }
        }

        public void Refresh()
        {
            ClearCache();
            RefreshCurrentFolder();
        }

        public void Reset()
        {
            ClearCache();
            ResetCurrentFolder();
        }

        /// <summary>
        /// Sends the selected aspect a synthetic permanent delete action whose parameters list the
        /// item GUIDs, e.g. ["A","B"] gives "ItemGUID=A,B". Nothing is sent when no wrapper is
        /// flagged as selected, and the folder cache state is not cleared here.
        /// </summary>
        public void NotifyItemsDeleted(System.Collections.Generic.List<string> itemGuids)
        {
            var wrapper = folderAspectWrappers.FirstOrDefault(i => i.IsSelected);
            if (wrapper == null)
            {
                return;
            }

            var vaultAction = new RevisionVaultAction
                {Action = (int)TVaultActionNotification.EAct_ItemPermanentDelete, Parameters = $@"ItemGUID={string.Join(@",", itemGuids)}"};
            wrapper.AspectView.ReceiveNotification(vaultAction);
        }

        public void LoadUserDefinedBrowseItemsOptions(IEDM_AsyncContext context)
        {
            LoadUserDefinedBrowseItemsOptions(context, string.Empty);
        }

        /// <summary>
        /// Rebuilds the selected browse options from context parameters named with the optional
        /// prefix plus "UserDefinedBrowseItemsOption_" and the option's position in Enum.GetValues
        /// order, so adding or reordering enum members shifts which parameter each option reads. A
        /// null context leaves the options untouched.
        /// </summary>
        public void LoadUserDefinedBrowseItemsOptions(IEDM_AsyncContext context, string optionNameSuffix)
        {
            if (context == null)
            {
                return;
            }

            HeaderView.Settings.ClearSettings();

            var settings = HeaderView.Settings.SelectedSettings;

            var options = Enum.GetValues(typeof(BrowseItemsOption)) as BrowseItemsOption[];
            for (int i = 0; i < options.Length; i++)
            {
                BrowseItemsOption browserOption = options[i];
                var settingName = string.Format(optionNameSuffix + "UserDefinedBrowseItemsOption_{0}", i);
                var setting = context.GetParameter(settingName);
                // Stored values are written as "-1" or "0" by the save overload and read back here
                // through Helpers.ConvertStringToBool.
                if (!string.IsNullOrWhiteSpace(setting))
                {
                    if (Helpers.ConvertStringToBool(setting))
                    {
                        settings.Add(browserOption);
                    }
                    else
                    {
                        settings.Remove(browserOption);
                    }
                }
                else
                {
                    // With no stored value, items are added and subfolders are added only for a
                    // known vault whose type ID differs from the one listed; any other option
                    // keeps its state from the set after ClearSettings.
                    if (browserOption == BrowseItemsOption.Items)
                    {
                        settings.Add(browserOption);
                    }
                    else if (browserOption == BrowseItemsOption.SubFolders && vault != null &&
                        vault.GetVaultTypeID() != "AltiumVault")
                    {
                        settings.Add(browserOption);
                    }
                }
            }

            HeaderView.Settings.SelectedSettings = settings;
        }

        public void SaveUserDefinedBrowseItemsOptions(IEDM_AsyncContext context)
        {
            SaveUserDefinedBrowseItemsOptions(context, string.Empty);
        }

        /// <summary>
        /// Writes each browse option as "-1" when selected or "0" otherwise, under the same
        /// parameter names the load overload reads, and also persists the selected aspect for the
        /// current folder type. A null context is tolerated by the filter check but not by
        /// SetParameter.
        /// </summary>
        public void SaveUserDefinedBrowseItemsOptions(IEDM_AsyncContext context, string optionNameSuffix)
        {
            System.Collections.Generic.HashSet<BrowseItemsOption> settings = HeaderView.Settings.SelectedSettings;

            bool IsNavigationOptionFilteredSet()
            {
                // && binds tighter than ||, so the result is true if the value parses as a true
                // bool, or if Helpers.ConvertStringToBool accepts it; a missing parameter reads as
                // "False".
                string strNav_Filtered = context?.GetParameter("Nav_Filtered", bool.FalseString);
                return bool.TryParse(strNav_Filtered?.ToUpperInvariant(), out var b) && b
                    || Helpers.ConvertStringToBool(strNav_Filtered);
            }

            if (IsNavigationOptionFilteredSet())
            {
                // When navigation is filtered, items are dropped from the selection, and that
                // choice is what gets saved below.
                settings.Remove(BrowseItemsOption.Items);
            }

            var options = Enum.GetValues(typeof(BrowseItemsOption)) as BrowseItemsOption[];

            for (int i = 0; i < options.Length; i++)
            {
                BrowseItemsOption browserOption = options[i];
                var setting_name = string.Format(optionNameSuffix + "UserDefinedBrowseItemsOption_{0}", i);
                var setting_value = settings.Contains(browserOption) ? "-1" : "0";
                context.SetParameter(setting_name, setting_value);
            }

            if (CurrentFolder != null && SelectedAspect != null)
            {
                SetFolderAspectGuidByType(CurrentFolder.GetFolderTypeGUID(), SelectedAspect.Descriptor.GUID);
            }
        }

        /// <summary>
        /// Moves the notification subscription from the old frame to the new one, so only the
        /// current frame reaches the handler; assigning the same frame again unsubscribes and
        /// resubscribes it, leaving a single subscription.
        /// </summary>
        private void SetFolderDetailsFrame(FolderDetailsFrame value)
        {
            if (folderDetailsFrame != null)
            {
                folderDetailsFrame.OnTransmitToSubscribers -= OnFolderDetailsFrameTransmitNotificationToSubscribers;
            }

            folderDetailsFrame = value;

            if (folderDetailsFrame != null)
            {
                folderDetailsFrame.OnTransmitToSubscribers += OnFolderDetailsFrameTransmitNotificationToSubscribers;
            }
        }

        /// <summary>
        /// Pairs an aspect view with its plugin descriptor and the selection flag that
        /// SelectedAspect and the notification forwarding read.
        /// </summary>
        private class FolderAspectWrapper
        {
            public object Content { get; set; }

            public IPluginDescriptor Descriptor { get; set; }

            public IFolderAspectView AspectView { get; set; }

            public bool IsSelected { get; set; }
        }
    }
}
