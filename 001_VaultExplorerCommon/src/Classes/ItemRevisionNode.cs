using Altium.Controls.Wpf;
using DXP;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Utils.Extensions;

namespace VaultExplorer.Common.Classes
{
    /// <summary>
    /// Item revision node
    /// </summary>
    public class ItemRevisionNode : NotifyPropertyChangedBase, IContentTypeGUIDProvider
    {
        #region Properties

        /// <summary>
        /// Content type GUID used to classify this revision.
        /// </summary>
        public string ContentTypeGUID { get; protected set; }

        /// <summary>
        /// Item vault
        /// </summary>
        public string Vault { get; protected set; }

        /// <summary>
        /// Item vault GUID
        /// </summary>
        public string VaultGUID { get; protected set; }

        /// <summary>
        /// Item revision number
        /// </summary>
        public string ItemRevision { get; protected set; }

        /// <summary>
        /// Item description
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Designator
        /// </summary>
        public string Designator { get; protected set; }

        /// <summary>
        /// Component comment text.
        /// </summary>
        public string Comment { get; protected set; }

        /// <summary>
        /// Quantity
        /// </summary>
        public int Quantity { get; protected set; }

        /// <summary>
        /// Lifecycle state
        /// </summary>
        public string State { get; protected set; }

        /// <summary>
        /// State hex color foreground for state changing
        /// </summary>
        public string StateHtmlColor { get; protected set; }

        /// <summary>
        /// IULB_Item GUID
        /// </summary>
        public string ItemGUID { get; protected set; }

        /// <summary>
        /// Revision Id
        /// </summary>
        public string RevisionId { get; set; }

        /// <summary>
        /// IULB_ItemRevision GUID
        /// </summary>
        public string RevisionGUID { get; protected set; }

        /// <summary>
        /// Revision link count
        /// </summary>
        public int RevisionLinkCount { get; protected set; }
        #endregion Properties

        /// <summary>
        /// Parameterless constructor leaves every property at its default, null for strings and
        /// zero for counts; derived types fill them through the protected setters.
        /// </summary>
        public ItemRevisionNode() { }
    }
}
