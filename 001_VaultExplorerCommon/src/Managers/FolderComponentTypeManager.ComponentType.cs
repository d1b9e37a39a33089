using System;
using ComponentLib;
using DXP;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Managers;

    public partial class FolderComponentTypeManager
    {
        /// <summary>
        /// The folder's component type is the type paired with the component template that the
        /// folder names in its TemplateRevisionGUID parameter. Returns that type's tag, or null when
        /// the folder has no template, the template no type, or the type no tag. Throws when the
        /// tags cannot be read.
        /// </summary>
        private DXP.IULB_Tag LoadComponentTypeFromFolder()
        {
            string templateRevisionGuid = Helpers.FindFolderParameter(folder, Helpers.CComponentTemplateRevisionGuidParameter)?.GetDefaultValue();
            if (string.IsNullOrEmpty(templateRevisionGuid))
            {
                return null;
            }

            string typeGuid = null;
            var pairList = GlobalVars.CmplibManager.GetComponentTypeComponentTemplatePairList();
            for (int i = 0; i < pairList.GetCount() && typeGuid is null; i++)
            {
                var pair = (IComponentTypeComponentTemplatePair)pairList.Get(i);
                if (string.Equals(pair.GetComponentTemplateRevisionGUID(), templateRevisionGuid, StringComparison.OrdinalIgnoreCase))
                {
                    typeGuid = pair.GetComponentTypeGUID();
                }
            }

            if (string.IsNullOrEmpty(typeGuid))
            {
                return null;
            }

            var tagsResult = vault.GetTagsForTagFamily(Constants.Constants.CTagFamilyCmpTypeGuid, new DXP.TEDMS_VaultFlagSet(DXP.TEDMS_VaultFlag.EDMSVaultFlag_IncludeObsolete), null, null);
            if (!tagsResult.WaitUntilDone(BaseTimeout))
            {
                throw new TimeoutException("Failed to load component types for folder " + folder.GetHRID() + Environment.NewLine + " Request Timeout");
            }

            if (!tagsResult.GetOutput().GetSuccess())
            {
                throw new Exception("Failed to load component types for folder " + folder.GetHRID() + Environment.NewLine + tagsResult.GetOutput().GetMessage());
            }

            var tags = tagsResult.GetTags();
            for (int i = 0; i < tags.GetCount(); i++)
            {
                if (tags.Get(i) is DXP.IULB_Tag tag && string.Equals(tag.GetGUID(), typeGuid, StringComparison.OrdinalIgnoreCase))
                {
                    return tag;
                }
            }

            return null;
        }
    }
