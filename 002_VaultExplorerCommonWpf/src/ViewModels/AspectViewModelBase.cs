using System;
using System.Collections.Generic;
using Altium.Controls.Wpf;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.Properties;
using VaultExplorer.Common.Wpf.Utils;
using VaultExplorer.Common.Wpf.ViewModels.MenuItems;
using Point = System.Windows.Point;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    /// <summary>
    /// Base of the folder-aspect, revision-aspect and virtual-folder view models: the vault state,
    /// the services they share and the host's item popup. No WPF type is held in a field, so the
    /// state part also loads where only WindowsBase is present.
    /// </summary>
    public abstract class AspectViewModelBase : NotifyPropertyChangedBase
    {
        private IUserPreferencesService userPreferencesService;
        private IColumnsConfigurationService columnsConfigurationService;

        public IEDMS_Vault Vault { get; set; }

        public IEDM_AsyncContext Context { get; set; }

        public string VaultID { get; set; }

        public string AspectName { get; set; }

        /// <summary>
        /// Set by the host-facing adapter that relays this model's notifications.
        /// </summary>
        public IVEN_Broadcaster Broadcaster { get; set; }

        /// <summary>
        /// Resolved on first use, so models that are not composed by MEF get the services too.
        /// </summary>
        protected IUserPreferencesService UserPreferencesService =>
            userPreferencesService ??= ComponentCompositionService.Instance?.TryResolve<IUserPreferencesService>();

        protected IColumnsConfigurationService ColumnsConfigurationService =>
            columnsConfigurationService ??= ComponentCompositionService.Instance?.TryResolve<IColumnsConfigurationService>();

        /// <summary>
        /// Where notifications from this aspect go; null means nobody listens.
        /// </summary>
        protected abstract INotificationTransmiter NotificationTransmiter { get; }

        protected virtual bool IsSimpleMode => false;

        protected virtual bool AllowEditing => false;

        protected virtual bool AllowPlace => false;

        /// <summary>
        /// Runs the column chooser; by default there are no columns to choose.
        /// </summary>
        protected virtual void SelectColumnsImpl()
        {
        }

        /// <summary>
        /// Fills the export rows for the given columns by calling processData; by default nothing
        /// is exported.
        /// </summary>
        protected virtual void OnGetExportData(List<string> columns, EventHandler<DataSourceEventArgs> processData)
        {
        }

        protected IEDesignData_VaultAspectItemsPopup CreateNewPopup() => EDP.Utils.CreateEDesignData_VaultAspectItemsPopup();

        protected void AddNavigateToMenuItemToPopup(IEDesignData_VaultAspectItemsPopup popup) =>
            popup?.AddNavigateToMenuItem(Resources.MenuItem_NavigateTo);

        /// <summary>
        /// The host's export asks this provider for rows, which OnGetExportData supplies.
        /// </summary>
        protected GridViewDataProvider CreateAndInitExportDataProvider()
        {
            var provider = new GridViewDataProvider();
            provider.OnGetData += OnGetExportData;
            return provider;
        }

        /// <summary>
        /// Opens a one-item menu at the screen position whose item runs SelectColumnsImpl.
        /// </summary>
        protected void ShowSelectColumnsPopup(Point screenPosition)
        {
            var item = new MenuItemViewModel { Header = Resources.MenuItem_SelectColumns, Command = new SimpleCommand(SelectColumnsImpl) };
            var menu = new ContextMenu { ItemsSource = new[] { item }, ItemContainerTemplateSelector = new Selectors.MenuItemTemplateSelector(), UsesItemContainerTemplate = true };
            menu.ApplyDialogsTheme();
            menu.HorizontalOffset = screenPosition.X;
            menu.VerticalOffset = screenPosition.Y;
            menu.Placement = System.Windows.Controls.Primitives.PlacementMode.AbsolutePoint;
            menu.IsOpen = true;
        }

        protected void ShowPopupExCore(Point screenPosition, IEDesignData_VaultAspectItemsPopup popup, object exportDataProvider,
            IEDMS_Vault vault, IULB_Folder folder, IInterfaceList items, IInterfaceList revisions, bool isFolderView, string contentTypeFilter) =>
            ShowPopupExCore(screenPosition, popup, NotificationTransmiter, exportDataProvider, vault, folder, items, revisions, isFolderView, contentTypeFilter);

        /// <summary>
        /// Shows the host's item popup for the given selection; the selection is also published
        /// to ItemPopupServiceHelper for the windows the popup opens. A null popup shows nothing.
        /// </summary>
        protected void ShowPopupExCore(Point screenPosition, IEDesignData_VaultAspectItemsPopup popup, INotificationTransmiter transmitter,
            object exportDataProvider, IEDMS_Vault vault, IULB_Folder folder, IInterfaceList items, IInterfaceList revisions,
            bool isFolderView, string contentTypeFilter)
        {
            if (popup == null)
            {
                return;
            }

            items ??= new InterfaceListDxp();
            revisions ??= new InterfaceListDxp();
            ItemPopupServiceHelper.SetSelectedItems(items);
            ItemPopupServiceHelper.SetSelectedRevisions(revisions);
            popup.ShowPopupEx((int)screenPosition.X, (int)screenPosition.Y, transmitter, exportDataProvider, vault, folder,
                items, revisions, isFolderView, AllowEditing, AllowPlace, IsSimpleMode, contentTypeFilter ?? string.Empty);
        }
    }
}
