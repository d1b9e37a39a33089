/*
 * Base view model for a folder's contents in the vault explorer. The host calls SetState, or
 * either Reload overload, to bind a vault, folder and context; that step also refreshes cached
 * browse flags and the header text. Browse options are read fresh from FolderDetailsFrame on each
 * query and drive the item-load options and the mode properties. Derived classes supply the native
 * items and revisions, which feed the popups, drag and drop, and place requests. Selection and
 * empty-folder notifications go out through the frame, which is also the notification transmitter,
 * so nothing is sent while no frame is set.
 */
using System.Runtime.Caching;
using Altium.Controls.Wpf;
using Altium.Controls.Wpf.ColumnSettings;
using DevExpress.Xpf.Grid;
using DXP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VaultExplorer.Common.Classes;
using VaultExplorer.Common.Constants;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Entities.SDK.FolderEntities;
using VaultExplorer.Common.Entities.SDK.Notifications;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.Classes;
using VaultExplorer.Common.Wpf.Commands;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Properties;


using Grid = System.Windows.Controls.Grid;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    /// <summary>
    /// Base class for all FolderAspect
    /// </summary>
    public abstract class FolderAspectViewModelBase : AspectViewModelBase, IExternalDrag, IRefreshable
    {
        // For getting records from DataSource
        protected internal IULB_Folder Folder { get; protected set; }

        /// <summary>
        /// Drag payload from the latest StartDrag. CancelDrag, ContinueDrag and GetSelectedItems
        /// all act on this same object, so it stays null until a drag has started.
        /// </summary>
        private DragDropObjectDxp dragDropObjectDxp;

        /// <summary>
        /// Shared busy flag that derived classes reach through ColumnsUpdateMonitor; while it
        /// reports busy, column order changes from the grid are not persisted.
        /// </summary>
        private readonly BusyMonitor columnsUpdateMonitor = new BusyMonitor();

        /// <summary>
        /// Commands are built once here. Create-other and import-library get CanExecute predicates
        /// that depend on the current Folder; the other commands can always run.
        /// </summary>
        public FolderAspectViewModelBase()
        {
            // Initialise the command
            ColumnsOrderChangedCommand = new RelayCommand<IList<ColumnVisibilityViewModel>>(DoPersistChangedColumns);
            // The selection handler is abstract, so each derived grid view decides how a selection
            // change is handled.
            ProcessSelectionChangedCommand = new GridEventCommand(DoProcessSelectionChanged);

            AddNewItemCommand = new SimpleCommand(DoAddNewComponent);
            CreateOtherItemCommand = new SimpleCommand(DoCreateItemCommand, CanCreateOtherComponent);
            ImportLibraryCommand = new SimpleCommand(DoImportLibraryCommand, CanImportLibrary);
            LinkButtonUrlCommand = new SimpleCommand(() => ProcessHelper.SafeStartProcess("https://docs.vendor.example/documentation/workspace-component-management"));
        }

        #region Public properties
        public IFolderDetailsFrame FolderDetailsFrame { get; set; }

        public ICommand ColumnsOrderChangedCommand { get; }
        public ICommand ProcessSelectionChangedCommand { get; }
        public ICommand AddNewItemCommand { get; }
        public ICommand CreateOtherItemCommand { get; }
        public ICommand ImportLibraryCommand { get; }
        public ICommand LinkButtonUrlCommand { get; }
        #endregion

        protected BusyMonitor ColumnsUpdateMonitor => columnsUpdateMonitor;

        private string componentsPromotionHeaderText;
        public string ComponentsPromotionHeaderText
        {
            get => componentsPromotionHeaderText;
            set => Set(ref componentsPromotionHeaderText, value, nameof(ComponentsPromotionHeaderText));
        }

        /// <summary>
        /// Sealed to the frame, so both SendNotification methods return early whenever
        /// FolderDetailsFrame is null.
        /// </summary>
        protected sealed override INotificationTransmiter NotificationTransmiter => FolderDetailsFrame;

        public abstract void Refresh();

        public static bool IsVaultItemOrRevisionChanged(TVaultActionNotification action)
        {
            // The check uses the numeric value of the enum, not named members: values 0 to 7 and 9
            // to 11 give true, so 8 gives false, as do negatives and anything above 11.
            int code = (int)action;
            return (code >= 0 && code <= 7) || (code >= 9 && code <= 11);
        }

        /// <summary>
        /// The notification argument is ignored; both Reload overloads reapply the current vault,
        /// folder and context through SetState, so derived overrides of SetState run on reload too.
        /// </summary>
        public virtual Task Reload(object argNotification)
        {
            return SetState(Vault, Folder, Context);
        }

        public virtual Task Reload()
        {
            return SetState(Vault, Folder, Context);
        }

        public void ShowAddNewItemPopup(Point screenPosition, bool addNavigateToItem = false)
        {
            ShowAddNewItemPopupImpl(screenPosition, addNavigateToItem);
        }

        public void ShowExportDataPopup(Point screenPosition, bool addNavigateToItem = false)
        {
            ExportDataImpl(screenPosition, addNavigateToItem);
        }


        /// <summary>
        /// Fields are assigned before the derived values, because the header text reads Folder.
        /// Both cached browse flags are force-refreshed here and nowhere else in this class.
        /// Derived overrides may return real asynchronous work; this base version returns an
        /// already completed task.
        /// </summary>
        public virtual Task SetState(IEDMS_Vault vault, IULB_Folder folder, IEDM_AsyncContext context)
        {
            Vault = vault;
            Folder = folder;
            Context = context;
            needExcludePlannedRevisions = NeedExcludePlannedRevisions(true);
            needExcludeRestrictedForUsage = NeedExcludeRestrictedForUsage(true);
            ComponentsPromotionHeaderText = GetComponentsPromotionHeaderText();

            // CreateComponentCaption is computed from Folder and has no backing field, so the
            // change has to be announced by hand once Folder is replaced.
            RaisePropertyChanged("CreateComponentCaption");
            return Task.FromResult(true);
        }

        private string GetComponentsPromotionHeaderText()
        {
            // The friendly type is lowercased and pluralised with a plain "s", so a Component
            // folder gives "components" in the formatted header.
            string friendlyContentType = ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(Folder?.GetFolderTypeGUID()).ToLower() + "s";
            return string.Format(Resources.WorkspaceComponentsPromotion_HeaderText, friendlyContentType);
        }

        public virtual object GetHitItem(int x, int y)
        { return null; }

        public abstract void ProcessDeleteItems(object argNotification);

        #region Helpers and extention methods
        // Checks if NavigationOption 'Use filtered data settings' is enabled
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static bool IsNavigationOptionFilteredSet(IEDM_AsyncContext context)
        {
            // Reads the navigation parameter with "False" as the default, so a missing parameter
            // behaves as not set.
            var value = context?.GetParameter("Nav_Filtered", bool.FalseString);
            // True if the text parses as the boolean true; any other text falls back to the shared
            // string-to-bool helper.
            return bool.TryParse(value?.ToUpperInvariant(), out var boolValue) && boolValue || Common.Utils.Helpers.ConvertStringToBool(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static string GetFocusedRevisionID(IEDM_AsyncContext context) => context?.GetParameter("Nav_FocusRevisionGUID", string.Empty) ?? string.Empty;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static string GetFocusedItemID(IEDM_AsyncContext context) => context?.GetParameter("Nav_FocusItemGUID", string.Empty) ?? string.Empty;

        #endregion

        public abstract InterfaceListDxp GetNativeItems();
        public abstract IULB_Item GetSelectedNativeItem();
        public abstract InterfaceListDxp GetNativeRevisions();
        public abstract IULB_ItemRevision GetSelectedNativeRevision();

        /// <summary>
        /// Must be overridden at descendants
        /// </summary>
        /// <param name="orderedColumns"></param>
        protected abstract void PersistChangedColumnsImpl(IEnumerable<ColumnVisibilityViewModel> orderedColumns);

        /// <summary>
        /// Must be overridden at descendants
        /// </summary>
        /// <param name="parameter"></param>
        protected abstract void DoProcessSelectionChanged(GridCommandParameterBase parameter);

        /// <summary>
        /// The add-new popup gets no data provider and empty item and revision lists, because it
        /// only offers creation and needs nothing from the current selection.
        /// </summary>
        protected virtual void ShowAddNewItemPopupImpl(Point screenPosition, bool addNavigateToItem)
        {
            var popup = CreateNewPopup();
            if (addNavigateToItem)
            {
                AddNavigateToMenuItemToPopup(popup);
            }

            ShowPopupExCore(screenPosition, popup, null, Vault, Folder, new InterfaceListDxp(), new InterfaceListDxp(), true, FolderDetailsFrame?.GetContentTypeFilter());
        }


        /// <summary>
        /// Unlike the add-new popup, this one carries an export data provider and the current
        /// native items and revisions. The navigate-to entry is added before any extra entries from
        /// derived classes.
        /// </summary>
        protected virtual void ExportDataImpl(Point screenPosition, bool addNavigateToItem)
        {
            var popup = CreateNewPopup();
            var dataProvider = CreateAndInitExportDataProvider();

            if (addNavigateToItem)
            {
                AddNavigateToMenuItemToPopup(popup);
            }
            AddExtraMenuItems(popup);
            ShowPopupExCore(screenPosition, popup, dataProvider, Vault, Folder, GetNativeItems(), GetNativeRevisions(), true, FolderDetailsFrame?.GetContentTypeFilter());
        }

        protected virtual void AddExtraMenuItems(IEDesignData_VaultAspectItemsPopup popup)
        { }

        /// <summary>
        /// Gets options for collection items. 
        /// TEDMS_GetOption.ekGetMinimum - <see cref="FullyLoadObject"/> is not called;
        /// TEDMS_GetOption.ekGetLatest is set or retuned based on what to show for a folder. By default olways latest revisions file versions are loaded;
        /// TEDMS_GetOption.ekGetFastOutdated is always returned component is out dated or not;
        /// TEDMS_GetOption.ekGetExcludeHiddenItems - is excluding hidden items from results if AltOpt_HiddenItemsFilter is enabled.
        /// </summary>
        /// <returns></returns>
        protected internal TEDMS_GetOptionSet GetItemOptions()
        {
            // ekGetMinimum is always the first option, so every set contains it whatever the
            // folder options are.
            var result = new TEDMS_GetOptionSet { TEDMS_GetOption.ekGetMinimum };

            var showInfo = Context.GetShowFolderOptions();
            // Example: a dialog browsing items only gets ekGetLatest even when the folder options
            // turn latest revisions off; with neither set, ekGetNoLatest is used instead.
            TEDMS_GetOption getOption = IsShowItemsOnly || showInfo.LatestRevisions ? TEDMS_GetOption.ekGetLatest : TEDMS_GetOption.ekGetNoLatest;
            result.Add(getOption);

            result.Add(TEDMS_GetOption.ekGetFastOutdated);

            // HiddenItems is the "Show Hidden Revisions" option, so the exclude option is added
            // when it is not set.
            if (!showInfo.HiddenItems)
            { result.Add(TEDMS_GetOption.ekGetExcludeHiddenItems); }

            return result;
        }

        /// <summary>
        /// These mode flags read the browse options from the frame again on every access and are
        /// false while there is no frame or the options cannot be read.
        /// </summary>
        protected override bool IsSimpleMode => AreBrowseItemsOptionsContains(TBrowseItemsOption.ekDialog);

        protected internal bool IsShowItemsOnly => AreBrowseItemsOptionsContains(TBrowseItemsOption.ekShowItemsOnly);

        protected override bool AllowEditing => AreBrowseItemsOptionsContains(TBrowseItemsOption.ekAllowMultiSel);

        /// <summary>
        /// True only when a frame exists and reports that placing is allowed.
        /// </summary>
        protected override bool AllowPlace => FolderDetailsFrame?.GetAllowPlace() == true;

        private bool needExcludePlannedRevisions;
        /// <summary>
        /// The value is cached. Without forceRefresh it returns whatever the last refresh found,
        /// which SetState triggers, so a change to the frame's options shows up only after the next
        /// SetState.
        /// </summary>
        protected bool NeedExcludePlannedRevisions(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                needExcludePlannedRevisions = AreBrowseItemsOptionsContains(TBrowseItemsOption.ekHideScheduledRevs);
            }
            return needExcludePlannedRevisions;
        }

        private bool needExcludeRestrictedForUsage;
        /// <summary>
        /// Cached the same way as the planned-revisions flag: it is filled from the read-only
        /// browse option and refreshed by SetState.
        /// </summary>
        protected bool NeedExcludeRestrictedForUsage(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                needExcludeRestrictedForUsage = AreBrowseItemsOptionsContains(TBrowseItemsOption.ekReadOnly);
            }
            return needExcludeRestrictedForUsage;
        }

        /// <summary>
        /// Every value of the enum; the count is passed as the set size when the frame's raw option
        /// value is decoded.
        /// </summary>
        private static readonly TBrowseItemsOption[] allBrowseItemsOptions = (TBrowseItemsOption[])Enum.GetValues(typeof(TBrowseItemsOption));

        /// <summary>
        /// Returns a newly decoded set on each call. The result is null when there is no frame, and
        /// also when reading or decoding throws; that error is only logged at debug level.
        /// </summary>
        protected internal HashSet<TBrowseItemsOption> GetBrowseItemsOptions()
        {
            if (FolderDetailsFrame == null) { return null; }

            try
            {
                var ulbOption = FolderDetailsFrame.Internal_GetBrowseItemsOption();
                return SetHelper<TBrowseItemsOption>.GetEnumSet(ulbOption, allBrowseItemsOptions.Length);
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
            }
            return null;
        }

        /// <summary>
        /// A null options set counts as not containing the option, so callers get false instead of
        /// an exception.
        /// </summary>
        protected internal bool AreBrowseItemsOptionsContains(TBrowseItemsOption option)
        {
            var options = GetBrowseItemsOptions();
            return options != null && options.Contains(option);
        }

        /// <summary>
        /// For sending notification from the FolderDetails Frame and updating the documents/components details frames 
        /// and image view controller (not for the download process).
        /// Also this notification is used to fill DataSource with data for further Rows with Document data.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="itemRevision"></param>
        protected internal void SendNotificationFolderSelected(IULB_Item item, IULB_ItemRevision itemRevision)
        {
            // Selection changes are dropped quietly when no frame is attached.
            if (NotificationTransmiter == null) 
            { return; }

            // Vault and Context come from the last SetState, so receivers see the item with the
            // folder state that was current when it was selected.
            ItemSelectionChanged notification = new ItemSelectionChanged
            {
                Item = item,
                Revision = itemRevision,
                Vault = Vault,
                Context = Context
            };

            NotificationTransmiter.TransmitToManager(notification);
        }
        /// <summary>
        /// For sending notification from the FolderDetails Frame when an empty folder has been loaded.
        /// There is no need to update the documents/components details frames and the image view controller
        /// (not for the download process).
        /// Also this notification is used for the Undo command updates.
        /// </summary>
        protected internal void SendNotificationEmptyFolderLoaded()
        {
            if (NotificationTransmiter == null) 
            { return; }

            // No item or revision is attached; receivers get only the vault and context of the
            // empty folder.
            var notification = new EmptyView
            {
                Vault = Vault,
                Context = Context,
            };
            NotificationTransmiter.TransmitToManager(notification);
        }

        /// <summary>
        /// Should be overriden in derived classes.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual IULB_ItemRevision GetRevisionFromItem(object item)
        {
            return null;
        }

        #region IExternalDrag
        /// <summary>
        /// Items are taken from the last drag payload, not from the grid, and only those that are
        /// IULB_Item are wrapped. The result is null when no drag has started or the list is empty.
        /// </summary>
        public IEnumerable<ItemWrapper> GetSelectedItems()
        {
            var list = dragDropObjectDxp?.GetSelectedItems() as IInterfaceList;
            var list2 = dragDropObjectDxp?.GetSelectedRevisions() as IInterfaceList;

            if (list != null && list.GetCount() > 0)
            {
                return from item in Enumerable.Range(0, list.GetCount()).Select((i) => list.Get(i)).OfType<IULB_Item>()
                       select new ItemWrapper(item);
            }

            return null;
        }

        /// <summary>
        /// The initial-state check comes first, so such a revision is refused in every view, even
        /// one with no current document.
        /// </summary>
        public bool CanStartDrag()
        {
            // do not support moving files created by multi-sheet view
            if (CheckIfRevisionIsInInitialState(GetSelectedNativeRevision()))
            {
                return false;
            }

            // do not drag harness if it is in design view
            // we cannot return false when client is null as it is context search view.
            string value = GlobalVars.Client?.GetCurrentView()?.GetOwnerDocument()?.GetKind();
            // No client, view, owner document or kind means there is nothing to check against, so
            // dragging is allowed.
            if (string.IsNullOrEmpty(value))
            {
                // This aspect is probably in a data panel search view
                return true;
            }

            // Harness documents allow the drag unless harness design view is in force; kind names
            // are compared case-insensitively.
            if (value.Equals("HarnessWiringDiagram", StringComparison.OrdinalIgnoreCase)
                || value.Equals("HarnessLayoutDrawing", StringComparison.OrdinalIgnoreCase))
            {
                return !EDP.Utils.IsHarnessDesignViewOnly();
            }
            //multi-sheet view
            else if ((value.Equals("SdDoc", StringComparison.OrdinalIgnoreCase)
                || value.Equals("MultiBoardAssembly", StringComparison.OrdinalIgnoreCase))
                && EDP.Utils.IsSystemLevelDesignViewOnly())
            {
                return false;
            }

            return true;
        }

        private bool CheckIfRevisionIsInInitialState(IULB_ItemRevision revision)
        {
            return Vault.IsInInitialState(revision);
        }

        /// <summary>
        /// An empty or missing item selection ends here before any payload is built, so
        /// GetSelectedItems keeps the previous payload.
        /// </summary>
        public void StartDrag()
        {
            // make sure data is selected before doing actual drop operation
            var items = GetNativeItems();
            if (items == null || items.GetCount() < 1)
            {
                return;
            }

            var revisions = GetNativeRevisions();
            var item = GetSelectedNativeItem();
            var rev = GetSelectedNativeRevision();
            // A new payload replaces the old one on each drag, and it carries the whole selection
            // along with the focused item, revision and its content type.
            dragDropObjectDxp = new DragDropObjectDxp();
            dragDropObjectDxp.Vault = Vault;
            dragDropObjectDxp.Revision = rev;
            dragDropObjectDxp.ContentTypeGUID = rev.GetContentTypeGUID();
            dragDropObjectDxp.Item = item;
            dragDropObjectDxp.SetSelectedItems(items);
            dragDropObjectDxp.SetSelectedRevisions(revisions);
            GlobalVars.Client.GetGUIManager().BeginDragDrop(dragDropObjectDxp);

        }

        /// <summary>
        /// Only sets the cancel flag on the current payload; it stays stored, so ContinueDrag can
        /// restart the same drag.
        /// </summary>
        public void CancelDrag()
        {
            // we dont actually need to do this, as drag & drop arguments are disposed after use; but for cleanup purposes make 
            dragDropObjectDxp?.SetCancelDragDrop(true);

        }

        public void ContinueDrag()
        {
            // Restarts only a drag that was cancelled, clearing the flag first so the restarted
            // drag is not seen as cancelled.
            if (dragDropObjectDxp != null && dragDropObjectDxp.GetCancelDragDrop())
            {
                dragDropObjectDxp.SetCancelDragDrop(false);

                GlobalVars.Client.GetGUIManager().BeginDragDrop(dragDropObjectDxp);
            }
        }

        public void DoPlaceSelection(object state)
        {
            var selectedItems = GetNativeItems();
            // A place request is sent only when exactly one item is selected; with none or several
            // selected nothing happens.
            if (selectedItems.GetCount() == 1)
            {
                var notification = new ItemRevisionPlace { Vault = Vault, Item = GetSelectedNativeItem(), Revision = GetSelectedNativeRevision() };
                FolderDetailsFrame.TransmitToManager(notification);
            }
        }
        #endregion

        #region Внутренние методы
        private void DoPersistChangedColumns(IList<ColumnVisibilityViewModel> orderedColumns)
        {
            // Nothing is saved before a vault is bound, or while the columns are being updated and
            // the monitor is busy.
            if (Vault == null || ColumnsUpdateMonitor.IsBusy)
            {
                return;
            }

            // Hidden columns are dropped, and Where keeps the incoming order, so derived classes
            // receive the visible columns in grid order.
            PersistChangedColumnsImpl(orderedColumns.Where(x => x.Visible));
        }

        protected virtual void DoAddNewComponent()
        {
            // Creates an item whose content type matches the folder's type.
            CreateAndEditItem(ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(Folder?.GetFolderTypeGUID()));
        }

        protected virtual void DoCreateItemCommand()
        {
            string contentTypeGuid = ContentTypeHelper.ContentTypeGuidByFolderTypeGuid(Folder?.GetFolderTypeGUID());
            // The component content type is replaced by an empty string, so this command does not
            // pass the folder's component type on as DoAddNewComponent does.
            if (contentTypeGuid == Constants.Constants.CContentTypeGUIDComponent)
            {
                contentTypeGuid = string.Empty;
            }
            CreateAndEditItem(contentTypeGuid);
        }

        private bool CanCreateOtherComponent()
        {
            // The comparison with "Component" is exact and case-sensitive; with no folder the
            // command is disabled.
            return Folder != null && ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(Folder.GetFolderTypeGUID()) == "Component";
        }

        private void CreateAndEditItem(string contentTypeGuid = "")
        {
            // Without a bound vault and folder the request is ignored.
            if (Vault == null || Folder == null)
            {
                return;
            }

            var popup = CreateNewPopup();
            // This view's frame is passed, so it is told of the new item; nothing happens if no
            // popup is created.
            popup?.CreateAndEditItem(Vault, Folder, contentTypeGuid, FolderDetailsFrame);
        }

        protected virtual void DoImportLibraryCommand()
        {
            if (Folder == null)
            {
                return;
            }

            // If the user does not pick a library file, nothing is sent.
            if (LibraryHelper.TryToChooseLibrary(LibraryHelper.SupportedLibraryFileExtensions.ToArray(), out string selectedFilePath))
            {
                // The command is a pipe-separated list of key=value pairs that carries the chosen
                // path and the target folder's GUID.
                string cmd = $"Server=LibraryMigrator|Command=MigrateCurrentLibrary|LibraryPath={selectedFilePath}|FolderGUID={Folder.GetGUID()}";
                DXP.Utils.MessageRouterSendCommandToModule("LibraryMigrator:MigrateCurrentLibrary", ref cmd, null);
            }
        }

        private bool CanImportLibrary()
        {
            // Import is enabled only for folders whose friendly content type is in the configured
            // list of importable types.
            return Folder != null && Constants.Constants.ImportLibraryPossibilityForFolders.Contains(ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(Folder.GetFolderTypeGUID()));
        }

        public string CreateComponentCaption
        {
            get
            {        
                // With no folder, the helper receives a null GUID; the caption always starts with
                // "Create ".
                var shortName = ContentTypeHelper.GetFriendlyContentTypeByFolderTypeGuid(Folder?.GetFolderTypeGUID());
                return "Create " + shortName;
            }
        }
        #endregion
    }
}
