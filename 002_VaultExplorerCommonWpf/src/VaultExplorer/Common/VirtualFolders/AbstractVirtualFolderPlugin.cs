/*
 * Base class for a virtual-folder plugin that builds its images, WPF view, header view, header
 * buttons and view-model on first access by calling abstract or virtual factory methods that
 * subclasses implement. The view-model, reached through RequestManager, is the hub. When it is
 * created it receives composition imports and this plugin as its notification transmitter, and its
 * Updated notifications are re-raised through OnUpdate. Execute, Initialize, Refresh, SetState and
 * ShowCreateForm simply forward to it. The WPF view gets the view-model as its DataContext, and
 * MainControl wraps that view in a Windows Forms control. COM-dispatch members relay notifications
 * to overridable hooks and hand out two factory instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Entities.SDK.Factories;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Interfaces.Services;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels;
using VaultExplorer.Common.Wpf.Views;
using IView = VaultExplorer.Common.Interfaces.IView;

namespace VaultExplorer.Common.VirtualFolders
{
    public abstract class AbstractVirtualFolderPlugin : SupportService, IWpfPluginVirtualFolder
    {
        /// <summary>
        /// Created together with the plugin and returned unchanged by the DispId accessors at the
        /// end of the class.
        /// </summary>
        private readonly ModalActionFactory modalActionFactory = new ModalActionFactory();
        private readonly ReleasedItemFormFactory releasedItemFormFactory = new ReleasedItemFormFactory();
        private Bitmap imageTreeNode;
        private Bitmap imageDetailedView;
        private System.Windows.Forms.UserControl mainControl;
        private UserControl viewContent;
        private IView headerView;
        private ReadOnlyCollection<IButtonDescriptor> headerButtons;
        private AbstractVirtualFolderViewModel requestManager;
        /// <summary>
        /// Resolved once during construction; RequestManager uses it to satisfy the imports of the
        /// newly created view-model.
        /// </summary>
        private IComponentCompositionService compositionService = ComponentCompositionService.Instance.TryResolve<IComponentCompositionService>();

        /// <summary>
        /// Starts with an empty handler, so the Invoke in the RequestManager subscription works
        /// even when there are no subscribers.
        /// </summary>
        public event EventHandler<VirtualFolderUpdateEventArgs> OnUpdate = (a, b) => {};

        protected AbstractVirtualFolderPlugin()
        {
        }

        #region Abstraction       
        /// <summary>
        /// The caching properties call these factories lazily; a null result is not cached, so the
        /// factory is called again on the next access.
        /// </summary>
        protected abstract Bitmap GetImageTreeNode();

        protected abstract Bitmap GetImageDetailedView();

        protected abstract UserControl CreateView();

        protected abstract IView CreateHeaderView();

        public abstract string DisplayNameDetailedView { get; }

        public abstract int DisplayPriority { get; }

        protected abstract AbstractVirtualFolderViewModel CreateViewModel();

        protected abstract string TreeNodeDisplayName { get; }
        #endregion

        #region IPluginVirtualFolderView
        public Bitmap ImageTreeNode
        {
            get
            {
                // The first non-null bitmap is stored, and later reads return that same instance.
                return this.imageTreeNode ?? (this.imageTreeNode = this.GetImageTreeNode());
            }
        }
        public Bitmap ImageDetailedView
        {
            get
            {
                return this.imageDetailedView ?? (this.imageDetailedView = this.GetImageDetailedView());
            }
        }

        #endregion
        #region IPluginVirtualFolder
        public System.Windows.Forms.UserControl MainControl
        {
            get
            {
                // Reading this builds ViewContent first, which also creates the view-model, then
                // wraps it once in a Windows Forms host.
                return this.mainControl ?? (this.mainControl = new VirtualFolderMainView(this.ViewContent));
            }
        }

        public UserControl ViewContent
        {
            get
            {
                if (this.viewContent == null)
                {
                    this.viewContent = this.CreateView();
                    // Assigned right after creation so the view's bindings resolve against the
                    // view-model; reading RequestManager here creates the view-model if it does
                    // not exist yet.
                    this.viewContent.DataContext = this.RequestManager;
                }
                return this.viewContent;
            }
        }

        public IView HeaderView
        {
            get
            {
                if (this.headerView == null)
                {
                    this.headerView = this.CreateHeaderView();
                }
                return this.headerView;
            }
        }      

        /// <summary>
        /// Explicit IView implementation that returns the same cached WPF control as the public
        /// property.
        /// </summary>
        object IView.ViewContent { get { return this.ViewContent; } }

        public virtual string DescriptionDetailedView
        {
            get
            {
                return String.Format(Wpf.Properties.Resources.Text_DescriptionOfFolder, this.DisplayNameDetailedView);
            }
        }

        public virtual bool DisplayFirst
        {
            get
            {
                return true;
            }
        }

        public string DisplayNameTreeNode
        {
            get
            {
                // Example: a TreeNodeDisplayName of "Requests" with RequestsAmount 5 gives
                // "Requests (5)".
                return String.Format("{0} ({1})", this.TreeNodeDisplayName, this.RequestsAmount);
            }
        }

        protected virtual ReadOnlyCollection<IButtonDescriptor> CreateHeaderButtons()
        {
            // The default is an empty read-only list; override to supply buttons, and
            // HeaderButtons caches whatever is returned.
            return new List<IButtonDescriptor>().AsReadOnly();
        }

        public ReadOnlyCollection<IButtonDescriptor> HeaderButtons
        {
            get
            {
                if (this.headerButtons == null)
                {
                    this.headerButtons = this.CreateHeaderButtons();
                }
                return this.headerButtons;
            }
        }

        public string ID
        {
            get
            {
                // Reading the ID creates the view-model if it does not exist yet.
                return this.RequestManager.PluginId;
            }
        }

        public bool IsVisible
        {
            get
            {
                // Reading this also creates the view-model; it is false when creation yields null.
                return this.RequestManager != null && this.RequestManager.IsVisible;
            }
        }

        /// <summary>
        /// Each forwarder goes through RequestManager, so the first call creates the view-model;
        /// the call is skipped if the view-model is null.
        /// </summary>
        public void Execute(object arg)
        {
            this.RequestManager?.Execute(arg);
        }

        public void Initialize(IEDMS_Vault vault, object arg)
        {
            this.RequestManager?.Initialize(vault, arg);
        }

        public void Refresh()
        {
            this.RequestManager?.Refresh(false);
        }

        public void SetState(IEDMS_Vault vault, object arg)
        {
            this.RequestManager?.SetState(vault, arg);
        }

        public void ShowCreateForm(object sender = null)
        {
            this.RequestManager?.ShowCreateForm(sender);
        }

        protected AbstractVirtualFolderViewModel RequestManager
        {
            get
            {
                if (this.requestManager == null)
                {
                    // Runs only on first access, in this order: composition imports, then this
                    // plugin as notification transmitter, then a subscription that re-raises
                    // Updated with this plugin as the sender.
                    this.requestManager = CreateViewModel();
                    compositionService.SatisfyImportsOnce(this.requestManager);
                    this.requestManager.SetNotificationTransmiter(this);
                    this.requestManager.Updated += (args) => this.OnUpdate.Invoke(this, args);
                }
                return this.requestManager;
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply the count shown in DisplayNameTreeNode; it falls back
        /// to 0 when RequestManager is null.
        /// </summary>
        protected virtual int RequestsAmount
        {
            get
            {
                return this.RequestManager?.RequestsAmount ?? 0;
            }
        }

        protected IComponentCompositionService CompositionService
        {
            get
            {
                return this.compositionService;
            }
        }

        #endregion
        #region Notification related

        /// <summary>
        /// Fixed DispId values give these members stable COM dispatch identifiers.
        /// </summary>
        [DispId(3489)]
        public void TransmitToManager(object argNotification)
        {
            this.OnTransmitToManager(argNotification);
        }

        [DispId(3490)]
        public void TransmitToSubscribers(object argNotification)
        {
            Logger.Debug("AbstractVirtualFolderPlugin:  TransmitToSubscribers");
            this.OnTransmitToSubscribers(argNotification);
        }

        [DispId(3491)]
        public void SetNotificationManager(object notificationManager)
        {
            // Only an IVEN_Broadcaster is assigned, and only when it differs from the current one;
            // the hook below still runs for any argument, including null.
            if (notificationManager is IVEN_Broadcaster broadcaster && broadcaster != this.RequestManager.Broadcaster)
            {
                this.RequestManager.Broadcaster = broadcaster;
            }

            this.OnSetNotificationManager(notificationManager);
            Logger.Debug("AbstractVirtualFolderPlugin:  SetNotificationManager");
        }

        protected virtual void OnTransmitToManager(object notification)  {}

        protected virtual void OnTransmitToSubscribers(object notification)  {}

        protected virtual void OnSetNotificationManager(object notificationManager)  {}

        /// <summary>
        /// Reports support for two extra service names and passes all other names to the base
        /// implementation.
        /// </summary>
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            if (argServiceName == "ReleasedItemForm_ModalAction_FactoriesAccessible" || argServiceName == "NotificationTransmiter")
            {
                return true;
            }

            return base.SupportsServiceImpl(argServiceName);
        }

        /// <summary>
        /// Both accessors return the same instance on every call, the one created with the plugin.
        /// </summary>
        [DispId(3499)]
        public object Internal_GetReleasedItemFormFactory()
        {
            return this.releasedItemFormFactory;
        }

        [DispId(3500)]
        public object Internal_GetModalActionFactory()
        {
            return this.modalActionFactory;
        }
        #endregion
    }
}
