using System.ComponentModel;
using System.Runtime.InteropServices;
using Altium.Controls.Wpf;
using System.Windows.Forms;
using DXP;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Managers.SkinManager;
using VaultExplorer.Common.NotificationEntities;

namespace VaultExplorer.Common.Entities
{
	/// <summary>
	/// Base form for revision aspects, exposed to the host through COM dispatch. The DispId values
	/// are part of that contract, so changing one breaks the host's calls.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public abstract class BaseRevisionAspectForm : DXP.ExternalForm, IAspectView, IVEN_Broadcaster, SCH.IServerModel2
	{
		private string aspectName;

		protected BaseRevisionAspectForm(BaseForm argFrm) : base(argFrm)
		{
			// The skin is applied only when a parent form is given.
			if (argFrm != null)
			{
				Style.ApplySkin(argFrm);				
			}
		}

		/// <summary>
		/// The IAspectView interface.
		/// </summary>
		protected override bool SupportsServiceImpl(string argServiceName)
		{
			// Adds the two service names this form provides on top of the base ones.
			return base.SupportsServiceImpl(argServiceName) ||
				   argServiceName == "AspectView" ||
				   argServiceName == "VEN_Broadcaster";
		}

		/// <summary>
		/// Called when the aspect name changes so that the aspect frame is aware of its name.
		/// </summary>
		[DispId(3344)]
		public string GetAspectName()
		{
			return aspectName;
		}

		/// <summary>
		/// Called when a revision details frame is displaying/changing the items visible aspects.
		/// </summary>
		[DispId(3345)]
		public virtual void SetAspectName(string argAspectName)
		{
			aspectName = argAspectName;
		}

		/// <summary>
		/// Called when an item revision is selected in the Vault explorer.
		/// </summary>
		[DispId(3346)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetState(object argVault, object argItem, object argRevision)
		{
		}

		/// <summary>
		/// Called by the aspect view to request that an aspect's summary string is updated.
		/// </summary>
		[DispId(3348)]
		public void UpdateSummaryStringForAspect(string argAspectName)
		{
		}

		/// <summary>
		/// Called by the aspect view immediately before it calls SetState on the new item revision.  This gives the 
		/// aspects an opportunity to clear out their view or otherwise indicate that they are retrieving information
		/// for the item revision.
		/// </summary>
		/// <param name="argAspectName"></param>
		[DispId(3349)]
		public void RetrievingSummaryStringForAspect(string argAspectName)
		{
		}

		/// <summary>
		/// Called by the framework when the summary string for an aspect tab's caption needs to be updated.
		/// </summary>
		[DispId(3350)]
		public virtual string GetSummaryString()
		{
			// An empty string means the tab caption shows no summary; derived forms override this
			// to supply one.
			return string.Empty;
		}

		/// <summary>
		/// Called by the framework before GetAspectSummaryString to make sure that the retrieving string is set
		/// before attempting to retrieve the "real" string.
		/// </summary>
		[DispId(3351)]
		public virtual string GetRetrievingSummaryString()
		{
			return string.Empty;
		}

		/// <summary>
		/// Called by the framework when no summary string is available.
		/// </summary>
		[DispId(3352)]
		public virtual string GetNoSummaryString()
		{
			return string.Empty;
		}

		/// <summary>
		/// Called by the framework to see if the aspect is visible based on the current state.  For example, a PDF aspect
		/// is visible only when a single revision with a main field of a PDF is being viewed.
		/// </summary>
		[DispId(3353)]
		public bool IsVisible()
		{
			// Always visible; this method is not virtual, so derived forms cannot change it.
			return true;
		}

		/// <summary>
		/// Transmit a notification to the manager.
		/// </summary>
		/// <param name="argNotification">The notification object.</param>
		[DispId(3502), EditorBrowsable(EditorBrowsableState.Never)]
		public void ReceiveNotification(object argNotification)
		{
			Logger.Debug("-- Aspect {0} - ReceiveNotification: {1}", aspectName, argNotification);
		}

		/// <summary>
		/// This provides access to the revision details frame and enables an aspect to transmit position in and 
		/// out of the frame.
		/// </summary>
		/// <param name="argNotification">The reference to the notification.</param>
		[DispId(3496), EditorBrowsable(EditorBrowsableState.Never)]
		public void BroadcastNotification(object argNotification)
		{
			// Notifications are dropped without error when there is no revision details frame to
			// send them to.
			var parentWindow = base.ParentWindow as IExternalRevisionDetailsFrame;
			if (parentWindow == null)
				return;

			var rdFrame = parentWindow.Internal_GetRevisionDetailsFrame() as IRevisionDetailsFrame;
			if (rdFrame == null)
				return;

			((INotificationTransmiter)rdFrame).TransmitToManager(argNotification);
		}

		[DispId(510359)]
		public virtual string GetState_Parameters()
		{
			// Null means this aspect saves no state parameters.
			return null;
		}

		[DispId(510360)]
		public virtual void SetState_Parameters(string argValue)
		{
		}
	}
}
