/*
 * Base view models for virtual folders. The non-generic class holds the plugin id, the vault
 * state, the imported services, the header buttons and the Updated event. SetState records the
 * vault on the state descriptor and on Vault before it calls SetStateImpl. The generic class adds
 * an item collection and the selected item.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using EDP;
using DXP;
using VaultExplorer.Common.Entities.Common;
using VaultExplorer.Common.Wpf.Properties;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.Services;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    #region Using Directives

    #endregion

    public abstract class AbstractVirtualFolderViewModel : AspectViewModelBase
    {
        private readonly string pluginId;
        private IStateDescriptor stateDescriptor;

        #region Import Properties

        [Import]
        private IComponentCompositionService compositionService;

        [Import]
        private IUserInteractionService userInteractionService;

        #endregion

        /// <summary>
        /// Starts with an empty handler so OnUpdated can raise the event without a null check.
        /// </summary>
        public event Action<VirtualFolderUpdateEventArgs> Updated = (a)=>{};

        public abstract void Execute(object arg);
        public abstract void Refresh(bool isPaging = false);
        public abstract void Initialize(IEDMS_Vault vault, object arg);

        protected AbstractVirtualFolderViewModel(string pluginId)
        {
            this.pluginId = pluginId;
        }

        public int RequestsAmount { get; protected set; }

        public string PluginId => pluginId;

        public virtual bool IsVisible => true;

        public ObservableCollection<IButtonDescriptor> HeaderButtons { get; } = new ObservableCollection<IButtonDescriptor>();

        public virtual bool IsAvailable => true;

        public virtual void ShowCreateForm(object sender)
        {
        }

        public void SetState(IEDMS_Vault vault, object arg)
        {
            // The vault is stored on the descriptor and on Vault before SetStateImpl runs, so the
            // derived code already sees it.
            StateDescriptor.Vault = vault;
            Vault = vault;
            SetStateImpl(vault, arg);
        }

        protected abstract void SetStateImpl(IEDMS_Vault vault, object arg);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static IEDMS_TaskService GetTaskService()
        {
            // Null when there is no server manager; otherwise the task service is taken from that
            // manager.
            var dxpServerManager = EDP.Utils.GetDXPServerManager();
            return dxpServerManager == null ? null : IEDMS_DXPServerManagerHelper.GetTaskService(dxpServerManager);
        }
        /// <summary>
        /// True when a task service could be obtained; no message is shown.
        /// </summary>
        protected static bool TryGetTaskService(out IEDMS_TaskService service, bool showErrorMessage = false)
        {
            service = GetTaskService();
            return service != null;
        }
        /// <summary>
        /// Same as TryGetTaskService, but a missing service is reported to the user with an error
        /// message.
        /// </summary>
        protected bool TryGetTaskServiceAndShowError(out IEDMS_TaskService service)
        {
            service = GetTaskService();
            if (service == null)
            {
                userInteractionService.ShowErrorMessage(Resources.Message_TaskServiceIsNotInitialized);
            }
            return service != null;
        }

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        protected IStateDescriptor StateDescriptor => stateDescriptor ??= new StateDescriptor();

        protected IComponentCompositionService CompositionService => compositionService;

        protected IUserInteractionService UserInteractionService => userInteractionService;

        protected void OnUpdated(bool justNotify = false, bool selectFolder = false)
        {
            Updated(new VirtualFolderUpdateEventArgs{OnlyNotification = justNotify, SelectVirtualFolder = selectFolder});
        }

        /// <summary>
        /// Null until SetNotificationTransmiter is called.
        /// </summary>
        private INotificationTransmiter notificationTransmiter;
        protected override INotificationTransmiter NotificationTransmiter =>
            notificationTransmiter;

        protected internal void SetNotificationTransmiter(INotificationTransmiter value)
        {
            notificationTransmiter = value;
        }
    }

    public abstract class AbstractVirtualFolderViewModel<T> : AbstractVirtualFolderViewModel where T: class, INotifyPropertyChanged
    {
        private T selectedItem;

        public ObservableCollectionEx<T> Items { get; } = new ObservableCollectionEx<T>();

        /// <summary>
        /// Empty at construction.
        /// </summary>
        public ObservableCollection<T> SelectedItems { get; } = [];

        protected AbstractVirtualFolderViewModel(string pluginId) : base(pluginId)
        {
        }

        public T SelectedItem
        {
            get => selectedItem;
            set => Set(ref selectedItem, value);
        }

        /// <summary>
        /// The base returns null, so InternalRefreshAsync adds no rows unless a derived class
        /// overrides this.
        /// </summary>
        public virtual T CreateNewItem(object o)=> default;
    }
}
