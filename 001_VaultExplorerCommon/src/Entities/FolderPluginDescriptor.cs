/*
 * Describes a folder plugin from fixed values given to its constructor, exposing them through the
 * shared plugin descriptor contract.
 */
using System.Collections.Generic;
using System.Linq;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Entities
{
    public class FolderPluginDescriptor : IPluginDescriptor
    {
        /// <summary>
        /// The trailing folder type arguments are copied into a new list, so a caller's array
        /// changed later does not affect FolderTypes.
        /// </summary>
        public FolderPluginDescriptor(string guid, string displayName, string description, params string[] folderTypes)
        {
            DisplayName = displayName;
            GUID = guid;
            Description = description;
            FolderTypes = folderTypes.ToList();
        }

        public string GUID { get; }

        public string DisplayName { get; set; }

        public string Description { get; }
        /// <summary>
        /// IsPreview, the image and path values and ContentTypes have no setter or initializer, so
        /// they stay false or null.
        /// </summary>
        public bool IsPreview { get; }
        public string ImageFileName { get; }
        public string ImageFullPath { get; }
        public List<string> ContentTypes { get; }
        public List<string> FolderTypes { get; }
        public string LocationFolder { get; }
        public string DllPath { get; }
        public bool IsRefreshNeeded { get; set; }
    }
}
