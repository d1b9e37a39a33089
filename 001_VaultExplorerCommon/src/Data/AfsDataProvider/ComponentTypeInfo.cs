/*
 * Holds one read-only node of the component type tree: identifiers, display text, template
 * revision GUID and child nodes.
 */
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Properties;

namespace VaultExplorer.Common.Data.AfsDataProvider
{
    public class ComponentTypeInfo
    {
        public object Id { get; }
        public string Value { get; }
        public string Guid { get; }
        public string ParentGuid { get; }
        public string TemplatesRevisionGuid { get; }
        /// <summary>
        /// Stored as given; when built by GenerateComponentTypesTree it is lazy and recomputed on
        /// each enumeration.
        /// </summary>
        public IEnumerable<ComponentTypeInfo> SubValues { get; }

        public ComponentTypeInfo(object id, string guid, string value, string parentGuid, string templatesRevisionGuid, IEnumerable<ComponentTypeInfo> subValues)
        {
            Id = id;
            Value = value;
            Guid = guid;
            ParentGuid = parentGuid;
            SubValues = subValues;
            TemplatesRevisionGuid = templatesRevisionGuid;
        }

        /// <summary>
        /// Shared placeholder with an empty id and GUID, localized display text and no children.
        /// </summary>
        public static ComponentTypeInfo NoneItem { get; } = new(string.Empty, string.Empty, Resources.NoneComponentItemData, null, null, Enumerable.Empty<ComponentTypeInfo>());
    }
}
