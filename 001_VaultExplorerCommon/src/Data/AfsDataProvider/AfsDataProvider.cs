/*
 * Reads component types from the vault service as tags and builds them into a tree of
 * ComponentTypeInfo nodes, each carrying its template revision GUID from the component library
 * manager. The constructor binds one service client to the vault's URL and session, and every
 * later call reuses it. GetAllComponentTypesTree fetches all tags once, then
 * GenerateComponentTypesTree nests them by parent GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using ComponentLib;
using DXP;
using VaultExplorer.Common.Utils;

namespace VaultExplorer.Common.Data.AfsDataProvider
{
    public class AfsDataProvider
    {
        private readonly VaultClientSM vaultClient;

        public AfsDataProvider(IEDMS_Vault vault)
        {
            string serviceUrl = VaultServiceUrlHelper.GetVaultServiceUrl(vault);
            vaultClient = new VaultClientSM(serviceUrl);
            vaultClient.SessionID = vault.GetSessionHandle();
        }

        public ComponentTypeInfo[] GetAllComponentTypesTree()
        {
            // Sorting by HRID here sets the sibling order at every level of the tree, because the
            // recursive Where keeps this order.
            ALU_Tag[] tags = vaultClient.GetTags(string.Empty, null).OrderBy(c => c.HRID).ToArray();
            Dictionary<string, string> templateRevisionGuidsByTypeGuid = GetTemplateRevisionGuidsByTypeGuid();

            return GenerateComponentTypesTree(tags, string.Empty, string.Empty, templateRevisionGuidsByTypeGuid).ToArray();
        }

        private Dictionary<string, string> GetTemplateRevisionGuidsByTypeGuid()
        {
            var pairList = GlobalVars.CmplibManager.GetComponentTypeComponentTemplatePairList();
            var result = new Dictionary<string, string>();

            for (int i = 0; i < pairList.GetCount(); i++)
            {
                var pair = (IComponentTypeComponentTemplatePair)pairList.Get(i);
                // Add throws if two pairs share a type GUID.
                result.Add(pair.GetComponentTypeGUID(), pair.GetComponentTemplateRevisionGUID());
            }

            return result;
        }

        public List<IULB_ItemRevision> GetTemplatesRevisions()
        {
            var vault = Helpers.GetVault(vaultClient.Guid);
            var itemsResult = vault.SearchItems(string.Empty, string.Empty, "D26647D6-2546-4945-852E-CDE06B7E55AD", string.Empty,
                            string.Empty, string.Empty, string.Empty, 0,
                            new TEDMS_GetOptionSet { TEDMS_GetOption.eedmsGetOption_GetItems },
                            new TEDMS_VaultFlagSet { TEDMS_VaultFlag.edmsVltFlag_Find, TEDMS_VaultFlag.edmsVltFlag_User },
                            null, null);
            // On a failed search the method returns null, not an empty list, so callers must check
            // for it.
            if (itemsResult.GetResult().GetSuccess())
            {
                // Revisions still in the vault's initial state are left out.
                return itemsResult.GetItemRevisions()
                    .ConvertIInterfaceListToList<IULB_ItemRevision>(x => x.GetGUID())
                    .Where(r => !vault.IsInInitialState(r.Value))
                    .Select(x => x.Value)
                    .ToList();
            }

            return null;
        }

        /// <summary>
        /// Lazy and recursive: a node's children are built only when its SubValues is enumerated,
        /// and each enumeration rescans the whole tag array. Roots are tags whose parent GUID is
        /// null or empty.
        /// </summary>
        private IEnumerable<ComponentTypeInfo> GenerateComponentTypesTree(ALU_Tag[] collection, string path, string rootId, Dictionary<string, string> templateRevisionGuidByTypeGuid)
        {
            foreach (ALU_Tag element in collection.Where(c => (c.ParentTagGUID ?? string.Empty).Equals(rootId)))
            {
                // The id is the backslash-terminated HRID path, e.g. root "Res" then child "SMD"
                // gives "Res\SMD\".
                string curPath = path + element.HRID + "\\";
                // A type with no template pair gets a null template GUID.
                templateRevisionGuidByTypeGuid.TryGetValue(element.GUID, out string templateRevisionGuid);

                yield return new ComponentTypeInfo(
                    curPath,
                    element.GUID,
                    element.HRID,
                    element.ParentTagGUID,
                    templateRevisionGuid,
                    GenerateComponentTypesTree(collection, curPath, element.GUID, templateRevisionGuidByTypeGuid));
            }
        }
    }
}
