/*
 * Turns automation calls on a revision details frame into .NET events. ShowAspect raises
 * OnShowAspect with the aspect name, and TransmitToManager and TransmitToSubscribers raise their
 * matching events with the notification wrapped in a TransmitToSubscribersEventArg. Every
 * interface method forwards to a public virtual Impl method, so subclasses change behaviour by
 * overriding the hook while the dispatch IDs stay on this class. The constructor creates one
 * ModalActionFactory and one ReleasedItemFormFactory, and the factory getters hand back those same
 * instances on every call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Entities.SDK.Factories;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.RevisionEntities
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class RevisionDetailsFrame : SupportService, IRevisionDetailsFrame, INotificationTransmiter, IReleasedItemForm_ModalAction_FactoriesAccessible
    {
        /// <summary>
        /// Raised by ShowAspectImpl; with no subscriber, the request is dropped silently.
        /// </summary>
        public event EventHandler<AspectUpdateEventArgs> OnShowAspect;

        public event EventHandler<TransmitToSubscribersEventArg> OnTransmitToSubscribers;

        /// <summary>
        /// Uses the same argument type as OnTransmitToSubscribers, so subscribers tell the two
        /// apart only by which event fired.
        /// </summary>
        public event EventHandler<TransmitToSubscribersEventArg> OnTransmitToManager;

        private ReleasedItemFormFactory releasedItemFormFactory;

        private ModalActionFactory modalActionFactory;

        /// <summary>
        /// Both factories exist from construction and the fields are set nowhere else, so the
        /// factory getters never return null.
        /// </summary>
        public RevisionDetailsFrame()
        {
            modalActionFactory = new ModalActionFactory();
            releasedItemFormFactory = new ReleasedItemFormFactory();
        }

        protected override bool SupportsServiceImpl(string argServiceName)
        {
            Logger.Debug(" --XX SupportsServiceImpl RevisionDetailsFrame for " + argServiceName);
            // Also answers the released-item factories service name, matching the
            // IReleasedItemForm_ModalAction_FactoriesAccessible interface this class implements,
            // so callers probing for the factories find them here.
            return base.SupportsServiceImpl(argServiceName) || argServiceName == "RevisionDetailsFrame" || argServiceName == "ReleasedItemForm_ModalAction_FactoriesAccessible";
        }

        #region "IInterfaceBase_NoInfo"

        [DispId(3499)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetReleasedItemFormFactory()
        {
            return releasedItemFormFactory;
        }

        [DispId(3500)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Internal_GetModalActionFactory()
        {
            return modalActionFactory;
        }

        #endregion

        #region "INotificationTransmitter"

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DispId(3489)]
        public void TransmitToManager(object argNotification)
        {
            // Calls TransmitToManagerIml, spelled as declared below; overriding that method
            // changes what this entry point does.
            TransmitToManagerIml(argNotification);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DispId(3490)]
        public void TransmitToSubscribers(object argNotification)
        {
            TransmitToSubscribersImpl(argNotification);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DispId(3491)]
        public void SetNotificationManager(object argNotificationManager)
        {
            SetNotificationManagerImpl(argNotificationManager);
        }

        #endregion "INotificationTransmiter"

        #region "IRevisionDetailsFrame"

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DispId(3369)]
        public void SetState(object argVault, object argItem, object argRevision, object argSavedState)
        {
            // Vault, item, revision and saved state are passed straight to SetStateImpl, the hook
            // a subclass overrides to apply them.
            SetStateImpl(argVault, argItem, argRevision, argSavedState);
        }

        [DispId(3370)]
        public void ShowAspect(string argAspectName)
        {
            ShowAspectImpl(argAspectName);
        }

        [DispId(3371)]
        public void SetOnSummaryFrame_UpdateAspectSummary(string argnAspectName)
        {}

        [DispId(3372)]
        public void SetOnSummaryFrame_RetrievingAspectSummary(string argnAspectName)
        {}

        /// <summary>
        /// The three summary-string getters forward to overridable hooks whose defaults log the
        /// aspect name and return an empty string.
        /// </summary>
        [DispId(3373)]
        public string GetAspectFrameSummaryString(string argnAspectName)
        {
            return GetAspectFrameSummaryStringImpl(argnAspectName);
        }

        [DispId(3374)]
        public string GetRetrievingAspectFrameSummaryString(string argnAspectName)
        {
            return GetRetrievingAspectFrameSummaryStringImpl(argnAspectName);
        }

        [DispId(3375)]
        public string GetNoAspectFrameSummaryString(string argnAspectName)
        {
            return GetNoAspectFrameSummaryStringImpl(argnAspectName);
        }

        /// <summary>
        /// IsAspectVisibleImpl defaults to true, so without an override every aspect is reported
        /// visible.
        /// </summary>
        [DispId(3376)]
        public bool IsAspectVisible(string argnAspectName)
        {
            return IsAspectVisibleImpl(argnAspectName);
        }

        #endregion "IRevisionDetailsFrame"

        public virtual void TransmitToManagerIml(object argNotification)
        {
            if (OnTransmitToManager != null)
            {
                // A new argument object is built for each call, and the notification is passed
                // through untouched.
                OnTransmitToManager(this, new TransmitToSubscribersEventArg { Notification = argNotification });
            }
        }

        public virtual void TransmitToSubscribersImpl(object argNotification)
        {
            if (OnTransmitToSubscribers != null)
            {
                OnTransmitToSubscribers(this, new TransmitToSubscribersEventArg { Notification = argNotification });
            }
        }

        /// <summary>
        /// The default hook neither stores nor uses the manager, so a subclass that needs it must
        /// keep the reference itself.
        /// </summary>
        public virtual void SetNotificationManagerImpl(object argNotificationManager)
        {
          
        }

        public virtual void SetStateImpl(object argVault, object argItem, object argRevision, object argSavedState)
        {
            Logger.Debug("NOT IMPLEMENTED TTTSetState(object argVault, object argItem, object argRevision, object argSavedState)");
        }

        public virtual void ShowAspectImpl(string argAspectName)
        {
            if (OnShowAspect != null)
            {
                // The aspect name is forwarded as given, with no check that such an aspect exists.
                OnShowAspect(this, new AspectUpdateEventArgs { AspectName = argAspectName});
            }
        }

        public virtual string GetAspectFrameSummaryStringImpl(string argnAspectName)
        {
            Logger.Debug("NOT IMPLEMENTED TTTGetAspectFrameSummaryString(string argnAspectName) xxx" + argnAspectName);
            return string.Empty;
        }

        public virtual string GetRetrievingAspectFrameSummaryStringImpl(string argnAspectName)
        {
            Logger.Debug("NOT IMPLEMENTED TTTstring GetRetrievingAspectFrameSummaryString(string argnAspectName) xxx" + argnAspectName);
            return string.Empty;
        }

        public virtual string GetNoAspectFrameSummaryStringImpl(string argnAspectName)
        {
            Logger.Debug("NOT IMPLEMENTED TTTstring GetNoAspectFrameSummaryString(string argnAspectName) xxx" + argnAspectName);
            return string.Empty;
        }

        public virtual bool IsAspectVisibleImpl(string argnAspectName)
        {
            Logger.Debug("NOT IMPLEMENTED TTTbool IsAspectVisible(string argnAspectName) xxx" + argnAspectName);
            return true;
        }
    }
}
