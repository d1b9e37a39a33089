/*
 * Turns a vault search result into a flat component record for display and, on request, into item
 * and item-revision objects built from it. Import stores the vault and the search item and copies
 * the fixed fields. It also copies the other plain parameters and then decodes the RP_ tag entries
 * and the typed parameters into two dictionaries keyed by name. GetItem and GetRevision read the
 * stored vault and search item, so Import has to run first. Each of them builds its object once
 * and returns that same instance on later calls. In both dictionaries, the first value added for a
 * name is the one kept.
 */
namespace VaultExplorer.Common.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using DXP;
    using Entities.SDK;
    using Managers;
    using Utils;

    [ComVisible(false)]
    public class ComponentWrapper
    {
        #region Variables

        /// <summary>
        /// Access-right bit flags tested against the numeric AccessRights text; for example "5"
        /// (binary 0101) grants read and create but not update or delete.
        /// </summary>
        private const int CRead = 0x0001;
        private const int CUpdate = 0x0002;
        private const int CCreate = 0x0004;
        private const int CDelete = 0x0008;
        private FolderSearchManager folderSearchManager;
        private IEDMS_Vault vault;
        private IEDM_SearchItem item;
        private IULB_ItemRevision revision;
        private IULB_Item revisionItem;
        private IULB_LifeCycleState lifeCycleState;
        /// <summary>
        /// Plain name/value pairs keyed by trimmed name; the first value added for a name is kept,
        /// though the typed-parameter conversion may later replace it.
        /// </summary>
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        /// <summary>
        /// Typed parameters keyed by trimmed name, filled from the search item's typed-parameter
        /// list; the first entry for a name wins here too.
        /// </summary>
        private readonly Dictionary<string, IEDM_Parameter> typedParams = new Dictionary<string, IEDM_Parameter>();
        /// <summary>
        /// Turns a typed parameter's real value back into display text in ImportParamTypes; that
        /// step is skipped when this is null.
        /// </summary>
        private IParameterValueConvertorFactory convertor = EDP.Utils.CreateEDMS_ParameterValueConvertorFactory();

        #endregion

        public ComponentWrapper(FolderSearchManager folderSearchManager)
        {
            this.folderSearchManager = folderSearchManager;
        }

        #region Properties

        public string ReleaseNotes { get; set; }
        public string ReleaseDate { get; set; }
        public string ComponentType { get; set; }
        public string ContentType { get; set; }

        public IULB_LifeCycleState LifeCycleState
        {
            get { return this.lifeCycleState; }

            set
            {
                this.lifeCycleState = value;

                // A null state clears State and StateColor with the field.
                if (value == null)
                {
                    State = null;
                    StateColor = System.Drawing.Color.Empty;
                    return;
                }

                // State shows the state's HRID, and StateColor is built from the HTML colour
                // string that PaintHelper derives from the state's text colour.
                State = value.GetHRID();
                StateColor = System.Drawing.ColorTranslator.FromHtml(PaintHelper.GetRevisionStateTrueHtmlColor(value.GetTextColor()));
            }
        }

        public System.Drawing.Color StateColor { get; set; }
        public string State { get; set; }
        public string Folder { get; set; }
        public string FolderGUID { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public string ItemName { get; set; }
        public string ItemHRID { get; set; }
        public string ItemGUID { get; set; }
        public string HRID { get; set; }
        public string GUID { get; set; }
        public string ContentTypeGuid { get; set; }
        public string ImagePath { get; set; }

        public Dictionary<string, string> Parameters { get { return this.parameters; } }

        #endregion

        #region Methods

        /// <summary>
        /// Case-insensitive scan, unlike the dictionary's own case-sensitive keys; returns the
        /// matching parameter's type string, or null when no name matches.
        /// </summary>
        public string GetTypedParamTypeByName(string name)
        {
            var iParameter = typedParams
                .Where(paramType => paramType.Key.Equals(name, StringComparison.CurrentCultureIgnoreCase)).Select(paramType => paramType.Value)
                .FirstOrDefault();

            return iParameter != null ? iParameter.GetParameterType() : null;
        }

        /// <summary>
        /// Same case-insensitive scan as GetTypedParamTypeByName, returning the parameter itself or
        /// null.
        /// </summary>
        public IEDM_Parameter GetTypedParamByName(string name)
        {
            return typedParams.Where(paramType => paramType.Key.Equals(name, StringComparison.CurrentCultureIgnoreCase))
                .Select(paramType => paramType.Value).FirstOrDefault();
        }

        /// <summary>
        /// Must run before GetItem or GetRevision, which read the vault and search item stored
        /// here. Base fields and plain parameters are read first, so decoded RP_ tags are only
        /// added under names not already present.
        /// </summary>
        public void Import(IEDMS_Vault vault, IEDM_SearchItem item)
        {
            this.vault = vault;
            this.item = item;

            ImportBaseParameters();
            ImportComponentParameters();
        }

        /// <summary>
        /// Builds the item on the first call and caches it; later calls return that instance even
        /// if the properties changed since.
        /// </summary>
        public IULB_Item GetItem()
        {
            if (this.revisionItem == null)
            {
                this.revisionItem = vault.CreateItem();
                this.revisionItem.SetDescription(Description);
                this.revisionItem.SetFolderGUID(FolderGUID);
                this.revisionItem.SetLifeCycleDefinitionGUID(LifeCycleState.GetDefinitionGUID());
                this.revisionItem.SetContentTypeGUID(this.item.GetParameter("ContentTypeGUID"));
                this.revisionItem.SetRevisionNamingSchemeGUID(this.item.GetParameter("RevisionNamingSchemeGUID"));
                EDMCopyAccessRight(this.item.GetParameter("AccessRights"), this.revisionItem);
                CopyEDMRecord(this.item, this.revisionItem);
                // Set after CopyEDMRecord so the item carries the item GUID and HRID instead of
                // the search item's own, which that copy has just written.
                this.revisionItem.SetGUID(this.ItemGUID);
                this.revisionItem.SetHRID(this.ItemHRID);
            }

            return this.revisionItem;
        }

        /// <summary>
        /// Built on the first call and cached like GetItem. Fields come from the stored search
        /// item, except FolderGUID, Description, ItemGUID and ItemHRID, which come from this
        /// wrapper's properties.
        /// </summary>
        public IULB_ItemRevision GetRevision()
        {
            if (this.revision == null)
            {
                this.revision = vault.CreateItemRevision();
                this.revision.SetRevisionId(this.item.GetParameter("RevisionId"));
                this.revision.SetFolderGUID(FolderGUID);
                this.revision.SetAncestorRevisionGUID(this.item.GetParameter("AncestorRevisionGUID"));
                this.revision.SetDescription(Description);
                this.revision.SetComment(this.item.GetParameter("Comment"));
                this.revision.SetLifeCycleStateGUID(this.item.GetParameter("LifeCycleStateGUID"));
                this.revision.SetItemGUID(ItemGUID);
                this.revision.SetItemHRID(ItemHRID);
                this.revision.SetItemDescription(this.item.GetParameter("ItemDescription"));
                this.revision.SetSourceVaultGUID(this.item.GetParameter(Helpers.CParamNameSourceVaultGUID));
                this.revision.SetSourceGUID(this.item.GetParameter(Helpers.CParamNameSourceGUID));
                DateTime oReleaseDate;
                // The release date is stored as an OLE Automation date; when the text does not
                // parse, no release date is set on the revision.
                if (DateTimeHelper.TryParseDelphiLocalDateTime(this.item.GetParameter("ReleaseDate"), out oReleaseDate))
                {
                    this.revision.SetReleaseDate(oReleaseDate.ToOADate());
                }
                
                this.revision.SetContentTypeGUID(this.item.GetParameter("ContentTypeGUID"));
                CopyEDMRecord(this.item, this.revision);
                // Re-reads the RP_ tags and typed parameters before they are copied; names already
                // present are skipped, so no duplicates are added.
                ImportComponentParameters();

                // Typed parameters take precedence: when any exist, the plain pairs are not added
                // at all; otherwise each plain pair becomes an untyped parameter.
                if (this.typedParams.Count > 0)
                {
                    foreach (var typedParam in this.typedParams.Values)
                    {
                        this.revision.AddParameter(typedParam);
                    }
                }
                else
                {
                    foreach (var parameter in parameters)
                    {
                        this.revision.AddParameter(new EDM_Parameter(parameter.Key, parameter.Value));
                    }
                }
            }

            return this.revision;
        }

        #endregion

        #region Private parts

        private void CopyShareableRecord(IEDM_ShareableRecord source, IEDM_ShareableRecord dest)
        {
            dest.SetCanCreate(source.GetCanCreate());
            dest.SetCanDelete(source.GetCanDelete());
            dest.SetCanRead(source.GetCanRead());
            dest.SetCanUpdate(source.GetCanUpdate());
        }

        /// <summary>
        /// Copies the audit fields plus GUID and HRID from source to destination; callers that need
        /// other identifiers must set them afterwards.
        /// </summary>
        private void CopyEDMRecord(IEDM_Record source, IEDM_Record dest)
        {
            dest.SetLastModifiedDate(source.GetLastModifiedDate());
            dest.SetLastModifiedByName(source.GetLastModifiedByName());
            dest.SetLastModifiedByGUID(source.GetLastModifiedByGUID());
            dest.SetCreatedDate(source.GetCreatedDate());
            dest.SetCreatedByName(source.GetCreatedByName());
            dest.SetCreatedByGUID(source.GetCreatedByGUID());
            dest.SetGUID(source.GetGUID());
            dest.SetHRID(source.GetHRID());
        }

        /// <summary>
        /// Returns -1 for text that is not an integer; because -1 has every bit set, such text
        /// grants all four rights in EDMCopyAccessRight.
        /// </summary>
        private int AccessRightToIntDef(string s)
        {
            int ret;
            return int.TryParse(s, out ret) ? ret : -1;
        }

        /// <summary>
        /// Leaves the record's rights untouched when the text is null or empty; otherwise each
        /// right is set from its own bit.
        /// </summary>
        private void EDMCopyAccessRight(string accessRight, IEDM_ShareableRecord record)
        {
            if (!string.IsNullOrEmpty(accessRight))
            {
                record.SetCanRead((AccessRightToIntDef(accessRight) & CRead) > 0);
                record.SetCanUpdate((AccessRightToIntDef(accessRight) & CUpdate) > 0);
                record.SetCanCreate((AccessRightToIntDef(accessRight) & CCreate) > 0);
                record.SetCanDelete((AccessRightToIntDef(accessRight) & CDelete) > 0);
            }
        }

        /// <summary>
        /// Reads RP_COUNT entries named RP_0, RP_1 and so on, each holding "tag:value"; for example
        /// "Voltage:5V" adds a parameter named from the decoded tag Voltage, with value 5V.
        /// </summary>
        private void ImportComponentParameters()
        {
            var count = 0;
            // A missing or non-numeric RP_COUNT leaves count at 0, so no tags are read.
            int.TryParse(this.item.GetParameter("RP_COUNT"), out count);

            for (var index = 0; index < count; index++)
            {
                var rpTagValue = this.item.GetParameter("RP_" + index);
                var colonIndex = rpTagValue.IndexOf(":");

                // Skips entries with no colon and entries that start with one, where the tag would
                // be empty. Only the first colon splits the text, so a value may itself contain
                // colons.
                if (colonIndex <= 0)
                {
                    continue;
                }

                var parameterValue = rpTagValue.Substring(colonIndex + 1);
                var tag = rpTagValue.Substring(0, colonIndex);

                // Blank tags or values are dropped rather than added as empty parameters.
                if (!string.IsNullOrWhiteSpace(tag) && !string.IsNullOrWhiteSpace(parameterValue))
                {
                    AddParameter(Helpers.DecodeVaultParamName(tag), parameterValue);
                }
            }

            ImportParamTypes(this.item);
        }

        /// <summary>
        /// Builds a typed parameter for each index that has a non-blank name and type. When the
        /// real value is not NaN and the convertor parses it, the converted text replaces both the
        /// typed value and any plain parameter of the same name, so both dictionaries show the same
        /// text.
        /// </summary>
        private void ImportParamTypes(IEDM_SearchItem searchItem)
        {
            var typedParameterCount = searchItem.GetTypedParameterCount();

            for (int i = 0; i < typedParameterCount; i++)
            {
                var typedParameterName = searchItem.GetTypedParameterName(i);
                var typedParameterType = searchItem.GetTypedParameterType(i);
                var typedParameterValue = searchItem.GetTypedParameterValue(i);
                var typedParameterRealValue = searchItem.GetTypedParameterRealValue(i);
                var isSystemParameter = searchItem.GetIsSystemParameter(i);

                if (string.IsNullOrWhiteSpace(typedParameterName) || string.IsNullOrWhiteSpace(typedParameterType))
                {
                    continue;
                }

                var param = new EDM_Parameter(typedParameterName, typedParameterValue);
                param.SetParameterType(typedParameterType);
                param.SetParameterRealValue(typedParameterRealValue);
                param.SetIsSystemParameter(isSystemParameter);

                if (!double.IsNaN(typedParameterRealValue) && convertor != null)
                {
                    var convertedValue = typedParameterValue;
                    if (convertor.TryParseRealValue(typedParameterRealValue, typedParameterType, ref convertedValue))
                    {
                        param.SetParameterValue(convertedValue);
                        if (this.parameters.ContainsKey(typedParameterName))
                        {
                            this.parameters[typedParameterName] = convertedValue;
                        }
                    }
                }

                AddTypedParameter(param);
            }
        }

        /// <summary>
        /// Copies the fixed fields first, then each parameter whose name does not start with RP_;
        /// those tag entries are decoded separately by ImportComponentParameters.
        /// </summary>
        private void ImportBaseParameters()
        {
            GUID = this.item.GetGUID();
            HRID = this.item.GetHRID();
            ItemGUID = this.item.GetParameter("ItemGUID");
            ItemHRID = this.item.GetParameter("ItemHRID");
            // ItemName has no separate source and mirrors the item HRID.
            ItemName = ItemHRID;
            Description = this.item.GetParameter("Description");
            Comment = this.item.GetParameter("Comment");
            FolderGUID = this.item.GetParameter("FolderGUID");
            Folder = this.folderSearchManager.GetFolderPathByGUID(FolderGUID);
            // Assigning through the property also sets State and StateColor, or clears them when
            // the vault returns no state.
            LifeCycleState = vault.LifeCycleStateByGUID(this.item.GetParameter("LifeCycleStateGUID"));
            ContentType = this.item.GetParameter("ContentType");
            ContentTypeGuid = this.item.GetParameter("ContentTypeGUID");
            ImagePath = GlobalVars.EDesignData.Get32x32ImagefileNameFromContentTypeGUID(ContentTypeGuid);
            ComponentType = this.item.GetParameter("ComponentType");
            ReleaseDate = this.item.GetParameter("ReleaseDate");
            ReleaseNotes = this.item.GetParameter("ReleaseNote");

            for (var i = 0; i < this.item.GetParameterCount(); i++)
            {
                var name = this.item.GetParameterName(i);
                var value = this.item.GetParameterValue(i);

                if (!IsComponentParam(name))
                {
                    AddParameter(name, value);
                }
            }

            // Typed parameters are read here and again after the RP_ tags are decoded. The second
            // pass lets converted real values also replace plain parameters that came from those
            // tags, while repeated typed entries are skipped by name.
            ImportParamTypes(this.item);
        }

        /// <summary>
        /// The key is trimmed, and the value is trimmed when not null. Blank names, names already
        /// present and names matching a predefined column (compared in upper case) are ignored.
        /// </summary>
        private void AddParameter(string name, string value)
        {
            var key = name.Trim();

            if (string.IsNullOrWhiteSpace(key) || this.parameters.ContainsKey(key) || Constants.Constants.CColumnNamesPredefined.Contains(key.ToUpper()))
            {
                return;
            }

            this.parameters.Add(key, value?.Trim());
        }

        /// <summary>
        /// Keyed by the trimmed parameter name; a repeated name keeps the first parameter.
        /// </summary>
        private void AddTypedParameter(IEDM_Parameter param)
        {
            var key = param.GetParameterName().Trim();

            if (string.IsNullOrWhiteSpace(key) || this.typedParams.ContainsKey(key))
            {
                return;
            }

            this.typedParams.Add(key, param);
        }

        /// <summary>
        /// True for names with the case-sensitive RP_ prefix, which hold encoded tag entries rather
        /// than plain values.
        /// </summary>
        private bool IsComponentParam(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.StartsWith("RP_");
        }

        #endregion
    }
}
