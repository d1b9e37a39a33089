using DXP;

namespace VaultExplorer.Common.Entities
{
	/// <summary>
	/// Base for revision aspects; keeps the vault, item and revision last passed to SetState.
	/// </summary>
	public abstract class BaseModelRevisionAspect
	{
		/// <summary>
		/// The vault of the last state change
		/// </summary>
		protected IEDMS_Vault Vault { get; set; }

		/// <summary>
		/// The item of the last state change
		/// </summary>
		protected IULB_Item Item { get; set; }

		/// <summary>
		/// The item revision of the last state change
		/// </summary>
		protected IULB_ItemRevision Revision { get; set; }

		private IRevisionDetailsFrame revisionDetailsFrame = null;

		/// <summary>
		/// Looked up again on every read; the result is null if the module is missing or has
		/// another type.
		/// </summary>
		protected IEDesignDataInterface DesignDataInterface => DXP.IClientHelper.GetServerModuleByName(DXP.GlobalVars.Client, "EDesignData") as IEDesignDataInterface;

		protected IRevisionDetailsFrame RevisionDetailsFrame
		{
			get
			{
				// Cached once found; while ParentWindow is null, each read tries again and returns
				// null.
				if (revisionDetailsFrame == null)
				{
					var parent = ParentWindow;
					if (parent != null)
						revisionDetailsFrame = parent.Internal_GetRevisionDetailsFrame() as IRevisionDetailsFrame;
				}

				return revisionDetailsFrame;
			}
		}

		/// <summary>
		/// The parent window of the aspect
		/// </summary>
		public IExternalRevisionDetailsFrame ParentWindow { get; set; }

        public IVEN_Broadcaster Broadcaster { get; set; }

		public string AspectName { get; set; }

		/// <summary>
		/// Set the current state of the aspect to the specified vault, item and item revision
		/// </summary>
		/// <param name="vault">Vault. May be undefined</param>
		/// <param name="item">Item. May be undefined</param>
		/// <param name="revision">Item revision. May be undefined</param>
		public virtual void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision)
		{
			// Any of the three may be null; derived aspects must check before use.
			Vault = vault;
			Item = item;
			Revision = revision;
		}
	}
}
