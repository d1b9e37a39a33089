/*
 * Shows a paged or complete list of vault tasks of one task type, with header settings for showing
 * all pages and showing finished requests, and with column visibility saved per vault. A refresh
 * runs InternalRefresh, then InternalRefreshAsync, then GetTaskItemsAsync, then
 * TryGetTaskItemsAsync, which calls the derived TryGetTaskItems on a worker task; each returned
 * row is turned into an item by CreateNewItem. The page number in pageInfo and the cached
 * SearchParams carry over between refreshes. Each refresh cancels the one before it through
 * refreshCancellation. While ColumnsUpdateMonitor is busy, column changes made by code are not
 * written to user preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using VaultExplorer.Common.Classes;
using System.Windows;
using System.Windows.Input;
using DXP;
using VaultExplorer.Common.Wpf.Properties;
using VaultExplorer.Common.Wpf.Classes;
using VaultExplorer.Common.Interfaces.Services;
using System.ComponentModel.Composition;
using System.Threading;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Threading;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Entities.Common;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.Services;
using Altium.Controls.Wpf;
using Altium.Controls.Wpf.ColumnSettings;
using System.Threading.Tasks;
using static VaultExplorer.Common.Utils.VaultExtensions;
using Point = System.Windows.Point;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    #region Using Directives

    #endregion

    public abstract class AbstractTasksFolderViewModel<T> : AbstractVirtualFolderViewModel<T>, ITaskStreamListProvider where T : TaskItem
    {
        /// <summary>
        /// Items per page in paged mode; when ShowAllPages is on, the size sent is -1 instead.
        /// </summary>
        private const int PageSize = 40;

        private readonly TTaskType taskType;
        /// <summary>
        /// Current page index and size. The page helpers change it, and it is copied into the
        /// search params on every fetch.
        /// </summary>
        private FolderItemsShowPageInfo pageInfo;

        #region Import Properties

        /// <summary>
        /// Filled by composition, so it is null until the object has been composed.
        /// </summary>
        [Import]
        private ITaskService vaultTaskService;

        #endregion

        private bool isLoading;

        public FolderDetailsHeaderViewModel HeaderModel { get; } = new FolderDetailsHeaderViewModel();

        protected BusyMonitor ColumnsUpdateMonitor { get; } = new BusyMonitor();

        protected abstract string KeyColumnsSettingsForItems { get; }

        /// <summary>
        /// The page is reset before any command exists. Both menu items start checked, so a new
        /// folder shows all pages and finished requests.
        /// </summary>
        protected AbstractTasksFolderViewModel(string pluginId, TTaskType taskType, string showFinishedOptionCaption) : base(pluginId)
        {
            this.taskType = taskType;
            ResetPageNumber();
            TaskStreamsModel = new TaskStreamsViewModel(this);
            LoadNextPageCommand = new RelayCommand<object>(DoLoadNextPage, CanLoadNextPage);
            ColumnsOrderChangedCommand = new RelayCommand<IList<ColumnVisibilityViewModel>>(PersistChangedColumns);
            showAllPagesMenuItem.Command = new RelayCommand<object>(DoShowAllPages);
            HeaderModel.SettingsMenuItems.Add(showAllPagesMenuItem);

            showFinishedRequestsMenuItem.Header = showFinishedOptionCaption;
            showFinishedRequestsMenuItem.Command = new RelayCommand<object>(DoShowFinishedRequests);
            HeaderModel.SettingsMenuItems.Add(showFinishedRequestsMenuItem);
        }

        public Dictionary<string, ColumnVisibilityViewModel> Columns { get; protected set; }

        public TaskStreamsViewModel TaskStreamsModel { get; }

        public ICommand LoadNextPageCommand { get; }

        public ICommand ColumnsOrderChangedCommand { get; }

        private readonly MenuItemViewModel showAllPagesMenuItem = new MenuItemViewModel { Header = Resources.Text_ShowAllPages, IsCheckable = true, IsChecked = true };
        public bool ShowAllPages
        {
            get => showAllPagesMenuItem.IsChecked;
            protected set => showAllPagesMenuItem.IsChecked = value;
        }

        private readonly MenuItemViewModel showFinishedRequestsMenuItem = new MenuItemViewModel { IsCheckable = true, IsChecked = true };
        public bool ShowFinished
        {
            get => showFinishedRequestsMenuItem.IsChecked;
            protected set => showFinishedRequestsMenuItem.IsChecked = value;
        }

        public bool IsLoading
        {
            get => isLoading;
            set => UnconditionalSet(ref isLoading, value);
        }

        public IEDMS_TaskSearchParams SearchParams { get; protected set; }

        protected ITaskService VaultTaskService => vaultTaskService;

        IEnumerable<TaskStreamItem> ITaskStreamListProvider.GetItems(string taskGuid) => GetTaskStreamItems(taskGuid);

        /// <summary>
        /// True when the horizontal DPI scale is above 1.6. For example, 175% scaling (1.75) gives
        /// true, and 150% scaling (1.5) gives false.
        /// </summary>
        protected bool IsBigIconNeeded()
        {
            var service = ComponentCompositionService.Instance.TryResolve<IDpiAwarenessService>();
            return service.GetDpiScaleFactor().X > 1.6;
        }

        protected IButtonDescriptor CreateButtonDescriptor(string id, string caption, EventHandler handler, IsVisibleButtonHandler isVisibleHandler = null) => new ButtonDescriptor { Id = id, Caption = caption, ClickHandler = handler, IsVisibleHandler = isVisibleHandler };

        /// <summary>
        /// Each InternalRefreshAsync cancels this source and replaces it. An earlier fetch that is
        /// still awaiting then sees its token cancelled and returns null.
        /// </summary>
        private volatile CancellationTokenSource refreshCancellation = new CancellationTokenSource();

        #region Menu

        /// <summary>
        /// The checked state lives on the menu item. This handler only raises the ShowAllPages
        /// change and logs it; overrides can reload.
        /// </summary>
        protected virtual void DoShowAllPages(object sender)
        {
            OnPropertyChanged(nameof(ShowAllPages));
            Logger.Debug($"{nameof(ShowAllPages)} set to: {ShowAllPages}");
        }

        protected virtual void DoShowFinishedRequests(object sender)
        {
            OnPropertyChanged(nameof(ShowFinished));
            Logger.Debug($"ShowFinishedRequests set to: {ShowFinished}");
        }

        #endregion

        #region Paging

        /// <summary>
        /// After the increment, the page number is above zero. In paged mode InternalRefreshAsync
        /// then keeps the current items and appends the new page. The call blocks until the load
        /// finishes.
        /// </summary>
        protected virtual void DoLoadNextPage(object state)
        {
            IncreasePageNumber();
            InternalRefresh();
        }
        /// <summary>
        /// Next-page loading is offered only in paged mode and only while no load is running.
        /// </summary>
        protected virtual bool CanLoadNextPage(object obj)
        {
            return !ShowAllPages && !IsLoading;
        }

        #endregion

        #region Task Stream

        protected virtual IEnumerable<TaskStreamItem> GetTaskStreamItems(string taskGuid)
        {
            return GetEDMSTaskStreamItems(taskGuid).Select(itm=>new TaskStreamItemWrapper(itm));
        }
        #endregion

        #region Pagination

        protected virtual void IncreasePageNumber() => pageInfo.Number++;

        /// <summary>
        /// Clamped at zero: page 3 becomes 2, and page 0 stays 0.
        /// </summary>
        protected virtual void ReducePageNumber() => pageInfo.Number = Math.Max(0, pageInfo.Number - 1);

        protected virtual void ResetPageNumber() => pageInfo.Number = 0;

        #endregion

        #region Requests

        /// <summary>
        /// This is a lazy iterator, so nothing is requested until it is enumerated. An empty guid
        /// or a missing task service leaves taskStreamList null and yields nothing, with no
        /// message. Only a failed GetTaskStream call shows an error, and null entries in the list
        /// are skipped.
        /// </summary>
        protected IEnumerable<IEDMS_TaskStreamItem> GetEDMSTaskStreamItems(string taskGuid)
        {
            IEDMS_TaskStreamList taskStreamList = null;
            string errorMessage;
            // Because of short-circuit evaluation, GetTaskStream is called only with a non-empty
            // guid and an available service.
            if (!string.IsNullOrEmpty(taskGuid) && TryGetTaskService(out var taskService) && !taskService.GetTaskStream(taskGuid, out taskStreamList, out errorMessage))
            {
                UserInteractionService.ShowErrorMessage(errorMessage);
                yield break;
            }

            if (taskStreamList == null)
                yield break;

            for (var i = 0; i < taskStreamList.GetCount(); i++)
            {
                var item = IEDMS_TaskStreamListHelper.GetStreamItem(taskStreamList, i);
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the async refresh, including its error handling, has finished.
        /// </summary>
        protected void InternalRefresh()
        {
            AsyncHelper.RunSync(InternalRefreshAsync);
        }

        protected async Task InternalRefreshAsync()
        {
            IsLoading = true;
            try
            {
                // The guid of the selected item is kept so that the same task can be selected
                // again after the reload.
                var lastSelectedItem = SelectedItem?.Guid;
                // The list is cleared on the first page or in show-all mode; otherwise new rows
                // are appended. Clearing happens before the fetch, so a first-page fetch that
                // fails or is cancelled leaves the list empty.
                if (pageInfo.Number <= 0 || ShowAllPages)
                {
                    using (Items.DeclareSuppressChangeEventsBlock())
                    {
                        Items.Clear();
                    }
                }
                refreshCancellation.Cancel();
                refreshCancellation = new CancellationTokenSource();
                var taskItems = await GetTaskItemsAsync(refreshCancellation.Token);
                // Null comes from cancellation, an unavailable folder, a missing service or a
                // failed fetch. The current items are then kept, and the finally block still
                // clears IsLoading.
                if (taskItems == null)
                    return;

                // Change events are held back during the batch add. Rows for which CreateNewItem
                // returns null (the base result) are dropped.
                using (Items.DeclareSuppressChangeEventsBlock())
                {
                    for (var i = 0; i < taskItems.GetCount(); i++)
                    {
                        var itm = CreateNewItem(taskItems.Get(i));
                        if (itm != null)
                        {
                            Items.Add(itm);
                        }
                    }
                }

                // The previous selection is restored by guid, falling back to the first item, or
                // to null when the list is empty.
                var selected = Items.FirstOrDefault(it => it.Guid == lastSelectedItem) ?? Items.FirstOrDefault();

                SelectedItem = selected;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                UserInteractionService.ShowErrorMessage(ex.Message);
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected async Task<IInterfaceList> GetTaskItemsAsync(CancellationToken cancellationToken)
        {
            var operationName = $"{GetType()}->{nameof(GetTaskItemsAsync)}";
            // If the running "RefreshVaultOperation" already holds a step for this method, its
            // stored list is returned and no query is made.
            var stepResult = OperationTrackerService.Current.GetOperationStep("RefreshVaultOperation", operationName);
            if (stepResult != null)
            {
                return (IInterfaceList)stepResult.Result;
            }

            IInterfaceList taskItems = null;
            try
            {
                if (!IsAvailable)
                    return null;
                var taskService = GetTaskService();
                if (taskService == null)
                    return null;
                cancellationToken.ThrowIfCancellationRequested();
                // Set to zero first, so a failed or cancelled fetch reports no requests.
                RequestsAmount = 0;
                // Show-all mode always fetches from page 0.
                if (pageInfo.Number < 0 || ShowAllPages)
                    ResetPageNumber();
                pageInfo.Size = ShowAllPages ? -1 : PageSize;
                var searchParams = SearchParams;
                // The first fetch builds the search params from pageInfo and the task type. Later
                // fetches reuse them and change only the page index and size, so any other
                // criteria set on them stay.
                if (searchParams == null)
                    SearchParams = searchParams = vaultTaskService.CreateAndInitSearchParams(pageInfo, taskType);
                else
                {
                    searchParams.SetPageIndex(pageInfo.Number);
                    searchParams.SetItemsPerPage(pageInfo.Size);
                }

                var result = await TryGetTaskItemsAsync(searchParams);
                // Checked again after the await, so a fetch replaced by a newer refresh throws
                // here and its result is discarded.
                cancellationToken.ThrowIfCancellationRequested();

                if (!result.Success)
                {
                    UserInteractionService.ShowErrorMessage(result.ErrorMessage);
                }
                else
                {
                    // TryGetTaskItems may replace the search params through its ref parameter. The
                    // returned ones are stored, and their total record count becomes
                    // RequestsAmount.
                    searchParams = result.SearchParams;
                    taskItems = result.Items;
                    SearchParams = searchParams;
                    RequestsAmount = searchParams.GetTotalRecords();

                    // An empty page moves the page number back so that the next load requests the
                    // same index again. For example, if page 3 comes back empty the number becomes
                    // 2, and "load next" asks for 3 again.
                    if (taskItems.GetCount() == 0)
                        ReducePageNumber();
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                // Swallow the exception
                return null;
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                UserInteractionService.ShowErrorMessage(ex.Message);
            }

            // The step is recorded even when taskItems is null after an error, so later lookups in
            // the same operation also receive null.
            var newStep = new OperationStep(operationName, taskItems);
            OperationTrackerService.Current.SetOperationStep(OperationTrackerService.Current.CurrentOperation, newStep);

            return taskItems;
        }

        protected Task<GetTasksResult> TryGetTaskItemsAsync(IEDMS_TaskSearchParams searchParams)
        {
            // Runs the blocking query on the thread pool. The lambda captures searchParams, so any
            // replacement made through ref is carried back in the result.
            return Task.Factory.StartNew(() =>
            {
                var success = TryGetTaskItems(ref searchParams, out var taskItems, out var errorMessage);

                return new GetTasksResult
                {
                    Success = success,
                    Items = taskItems,
                    ErrorMessage = errorMessage,
                    SearchParams = searchParams
                };
            });
        }

        protected abstract bool TryGetTaskItems(ref IEDMS_TaskSearchParams searchParams, out IInterfaceList tasksItems, out string errorMsg);

        #endregion

        /// <summary>
        /// The default offers no export data, so ShowExportDataPopup shows nothing unless an
        /// override returns true.
        /// </summary>
        protected virtual bool TrySetupExportDataPopup(IEDesignData_VaultAspectItemsPopup popup, out IULB_Folder folder, out IInterfaceList items, out IInterfaceList revisions)
        {
            folder = null;
            items = revisions = null;
            return false;
        }

        protected override void SelectColumnsImpl()
        {
            // The dialog works on clones of the columns that have headers, so edits do not touch
            // the live columns until they are saved.
            var columns = Columns.Values
                .Where(c => !string.IsNullOrWhiteSpace(c.Header))
                .Select(column => column.CloneVisibilityModel())
                .OrderBy(c => c)
                .ToList();

            var isConfigured = false;
            // The busy block stops PersistChangedColumns from saving during configuration. The
            // save below runs after the block has ended, so it is not blocked.
            using (ColumnsUpdateMonitor.DeclareBusyBlock())
            {
                isConfigured = ColumnsConfigurationService.ConfigureSelectedColumns(columns, Vault);
            }

            if (isConfigured)
            {
                PersistChangedColumns(columns.Where(x => x.Visible).OrderBy(x => x));
            }
        }

        private void PersistChangedColumns(IEnumerable<ColumnVisibilityViewModel> orderedColumns)
        {
            // Saving is skipped when there is no vault, or while columns are being set by code
            // (for example in ApplyColumnsVisibility). This keeps programmatic changes from being
            // written back as user choices.
            if (Vault != null && !ColumnsUpdateMonitor.IsBusy)
            {
                var columnsInOrder = orderedColumns.Select(x => x.FieldName).ToList();
                UserPreferencesService.SetVisibleColumns(Vault.GetVaultGUID(), KeyColumnsSettingsForItems, columnsInOrder);
            }
        }

        /// <summary>
        /// Working order of the columns. It is captured from Columns on the first apply and
        /// afterwards kept sorted by VisibleIndex.
        /// </summary>
        private List<ColumnVisibilityViewModel> CurrentColumns { get; set; }
        protected void ApplyColumnsVisibility(IList<string> defaultVisibleColumns)
        {
            var vault = Vault;
            if (vault == null)
                return;

            // Returns the saved column names for this vault and key, with defaultVisibleColumns
            // passed for when nothing is saved.
            var visibleColumns = UserPreferencesService.GetVisibleColumns(vault.GetVaultGUID(), KeyColumnsSettingsForItems, Vault, defaultVisibleColumns);

            // With no names at all, the columns are left as they are and no change is raised.
            if (visibleColumns == null || !visibleColumns.Any())
                return;

            using (ColumnsUpdateMonitor.DeclareBusyBlock())
            {
                CurrentColumns ??= [.. Columns.Values];
                var newColumnsVisibility = new List<ColumnVisibilityViewModel>();
                var notVisible = new List<ColumnVisibilityViewModel>(CurrentColumns);
                // Example: with columns A, B, C, D and saved names [c, a], C gets index 1 and A
                // gets index 2, both visible. Names are matched case-insensitively, and names
                // without a matching column are ignored.
                var visibleIndex = 1;
                foreach (var item in visibleColumns)
                {
                    var _column = CurrentColumns.FirstOrDefault(column => string.Equals(column.FieldName, item, StringComparison.OrdinalIgnoreCase));
                    if (_column != null)
                    {
                        _column.Visible = true;
                        _column.VisibleIndex = visibleIndex;
                        newColumnsVisibility.Add(_column);
                        notVisible.Remove(_column);
                        visibleIndex++;
                    }
                }

                // The remaining columns are numbered after the visible ones in their old order and
                // hidden. In the example, D with old index 5 becomes 3 and is hidden.
                foreach (var column in notVisible.OrderBy(x => x.VisibleIndex).ToList())
                {
                    // A column whose index is 0 is passed through unchanged, neither renumbered
                    // nor hidden.
                    if (column.VisibleIndex == 0)
                    {
                        newColumnsVisibility.Add(column);
                        continue;
                    }

                    column.VisibleIndex = visibleIndex;
                    column.Visible = false;
                    newColumnsVisibility.Add(column);
                    visibleIndex++;
                }

                // The results are copied by field name onto the objects now in Columns. This is
                // needed because Columns may have been replaced since CurrentColumns was captured.
                foreach (var column in Columns.Values.ToList())
                {
                    var column1 = newColumnsVisibility.FirstOrDefault(x => string.Equals(x.FieldName, column.FieldName, StringComparison.OrdinalIgnoreCase));
                    if (column1 != null)
                    {
                        column.Visible = column1.Visible;
                        column.VisibleIndex = column1.VisibleIndex;
                    }
                }

                CurrentColumns = [.. Columns.Values.OrderBy(x => x.VisibleIndex)];
            }

            // Raised after the busy block so that bindings re-read the columns once.
            OnPropertyChanged(nameof(Columns));
        }
        protected virtual void DoShowContextMenu(GridCommandParameterBase parameter)
        {
            // Only grid view parameters that have a screen position are handled. A click on a
            // column header opens column selection, and a click on a row opens the export popup.
            if (parameter is not GridViewCommandParameter gridContext || !gridContext.ScreenPosition.HasValue)
                return;
            if (gridContext.InColumnHeader)
            {
                ShowSelectColumnsPopup(gridContext.ScreenPosition.Value);
                return;
            }
            if (gridContext.InRow)
            {
                ShowExportDataPopup(SelectedItem, gridContext.ScreenPosition.Value);
            }
        }

        private void ShowExportDataPopup(T selectedItemRow, Point screenPosition)
        {
            // CreateNewPopup may give null. The popup is shown only when TrySetupExportDataPopup
            // supplies data.
            var popup = CreateNewPopup();
            if (popup != null)
            {
                if (TrySetupExportDataPopup(popup, out var folder, out var items, out var revisions))
                {
                    var exportDataProvider = CreateAndInitExportDataProvider();
                    ShowPopupExCore(screenPosition, popup, null, exportDataProvider, Vault, folder, items, revisions, false, "");
                }
            }
        }
    }
}
