using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using DXP;
using VaultExplorer.Common.Wpf.Interfaces;
using VaultExplorer.Common.Wpf.ViewModels;

namespace VaultExplorer.Common.Wpf
{
    /// <summary>
    /// Represents base adapter class for WPF revision aspect views.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public abstract class BaseRevisionAspectWpfFormAdapter : WpfExternalForm, IAspectView, IVEN_Broadcaster, SCH.IServerModel2, INotificationListener
    {
        /// <summary>
        /// Null until SetAspectName is called. GetAspectName and ToString read this field, and
        /// SetAspectNameImpl copies the same value to the view model.
        /// </summary>
        private string aspectName;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRevisionAspectWpfFormAdapter"/> class.
        /// </summary>
        /// <param name="view"></param>
        public BaseRevisionAspectWpfFormAdapter(UserControl view, RevisionAspectViewModelBase viewModel, bool wpfOnly) : base(view)
        {
            ViewModel = viewModel;
            // The view model sends its notifications through this adapter, and
            // BroadcastNotification passes them on to the revision details frame.
            ViewModel.Broadcaster = this;
        }
        #endregion

        #region protected
        /// <summary>
        /// Gets the <see cref="RevisionAspectViewModelBase"/> to play as data context for <see cref="WpfExternalForm.WpfElement"/>.
        /// </summary>
        /// <value>
        /// The view model that corresponds to <see cref="WpfExternalForm.WpfElement"/>.
        /// </value>
        protected RevisionAspectViewModelBase ViewModel { get; set; }

        /// <summary>
        /// Determines whether the service specified by its name is supported.
        /// </summary>
        /// <param name="argServiceName">Name of the service.</param>
        /// <returns><c>true</c>, if the service is supported.</returns>
        /// <value><c>false</c>, otherwise.</value>
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            // The host asks for services by name, so each name here must match an interface this
            // class implements.
            return base.SupportsServiceImpl(argServiceName)
                     || argServiceName == "AspectView"
                     || argServiceName == "VEN_Broadcaster";
        }
        #endregion


        #region IAspectView
        [DispId(3344)]
        public string GetAspectName()
        {
            return this.aspectName;
        }

        [DispId(3345)]
        public void SetAspectName(string argAspectName)
        {
            this.SetAspectNameImpl(argAspectName);
        }

        [DispId(3346)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetState(object argVault, object argItem, object argRevision)
        {
            // Set only while still null, so the first parent that is an
            // IExternalRevisionDetailsFrame is kept. Any other parent leaves it null, and the next
            // call tries again.
            if (this.ViewModel.ParentWindow == null)
            {
                this.ViewModel.ParentWindow = this.ParentWindow as IExternalRevisionDetailsFrame;
            }

            // The casts use 'as', so an argument of any other type reaches the view model as null.
            this.ViewModel.SetState(argVault as IEDMS_Vault, argItem as IULB_Item, argRevision as IULB_ItemRevision);
        }

        [DispId(3348)]
        public void UpdateSummaryStringForAspect(string argAspectName)
        {
            // No legacy code here. Not required.
        }

        [DispId(3349)]
        public void RetrievingSummaryStringForAspect(string argAspectName)
        {
            // No legacy code here. Not required.
        }

        [DispId(3350)]
        public string GetSummaryString()
        {
            return this.ViewModel.GetSummaryString();
        }

        [DispId(3351)]
        public string GetRetrievingSummaryString()
        {
            return this.ViewModel.GetRetrievingSummaryString();
        }

        [DispId(3352)]
        public string GetNoSummaryString()
        {
            return this.ViewModel.GetNoSummaryString();
        }

        [DispId(3353)]
        public bool IsVisible()
        {
            // Reading ContentHost creates the host on first use and gives it WpfElement as its
            // child.
            return this.ContentHost.Child.IsVisible;
        }
        #endregion

        #region ILEDM_NotificationListener
        [DispId(3502)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReceiveNotification(object argNotification)
        {
            this.ViewModel.ReceiveNotification(argNotification);
        }
        #endregion

        #region IVEN_Broadcaster

        [DispId(3496)]
        public void BroadcastNotification(object argNotification)
        {
            // The notification is dropped with no error when the parent is not a revision details
            // frame or has no inner frame.
            IExternalRevisionDetailsFrame externalParent = this.ParentWindow as IExternalRevisionDetailsFrame;
            if (externalParent == null)
            {
                return;
            }

            IRevisionDetailsFrame revisionDetailsFrame = externalParent.Internal_GetRevisionDetailsFrame() as IRevisionDetailsFrame;
            if (revisionDetailsFrame == null)
            {
                return;
            }

            ((INotificationTransmiter)revisionDetailsFrame).TransmitToManager(argNotification);
        }
        #endregion

        [DispId(510359)]
        public string GetState_Parameters()
        {
            // Always null; state parameters only come in through SetState_Parameters.
            return null;
        }

        [DispId(510360)]
        public void SetState_Parameters(string argValue)
        {
            this.ViewModel.SetStateParameters(argValue);
        }
        
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Every "ViewModel" in the type name is removed, e.g. FooViewModel with aspect "Bar"
            // gives "Foo[Bar]".
            return $"{this.ViewModel.GetType().Name.Replace("ViewModel", string.Empty)}[{this.aspectName}]";
        }


        #region INotificationListener

        public void NotifyItemsDeleted(List<string> itemGuids)
        {
            ViewModel.NotifyItemsDeleted(itemGuids);
        }

        #endregion

        #region Impl methods

        /// <summary>
        /// Invoked to actually set the specified aspect name.
        /// </summary>
        protected virtual void SetAspectNameImpl(string argAspectName)
        {
            // The field and the view model are kept in step; an override that skips base leaves
            // them out of step.
            this.aspectName = argAspectName;

            this.ViewModel.AspectName = argAspectName;
        }

        #endregion
    }
}
