/*
 * Builds a plugin descriptor by querying a live revision aspect plugin or folder aspect plugin
 * once at construction. Each constructor fills only the properties its plugin kind offers; the
 * rest stay null, and a null plugin leaves every property unset.
 */
using System.Collections.Generic;
using DXP;
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Entities
{
	public class PluginDescriptorDelphi : IPluginDescriptor
	{
		/// <summary>
		/// Only one of these two references is set, matching the constructor that was used; neither
		/// is read afterwards.
		/// </summary>
		private IAspectPlugin revisionAspectRevisionPlugin;
		private IFolderAspectPlugin folderPlugin;

        public bool IsRefreshNeeded { get; set; } = false;

        public string GUID { get; private set; }

		public string DisplayName { get; private set; }

		public string Description { get; private set; }

		public bool IsPreview { get; private set; }

		public string ImageFileName { get; private set; }

		public string ImageFullPath { get; private set; }

		public List<string> ContentTypes { get; private set; }

		public List<string> FolderTypes { get; private set; }

		public string DllPath { get; private set; }

		public string LocationFolder
		{
			get { return locationFolder; }
		}
		/// <summary>
		/// Nothing assigns this after initialization, so LocationFolder is always the empty string.
		/// </summary>
		private readonly string locationFolder = string.Empty;

		public PluginDescriptorDelphi()
		{
		}

		/// <summary>
		/// Revision plugins supply image, preview, DLL path and content types; FolderTypes is
		/// created but left empty.
		/// </summary>
		public PluginDescriptorDelphi(IAspectPlugin revisionPlugin) : this()
		{
			if (revisionPlugin == null)
				return;

			this.revisionAspectRevisionPlugin = revisionPlugin;

			GUID = revisionPlugin.Name();
			DisplayName = revisionPlugin.DisplayName();
			Description = revisionPlugin.Description();
			ImageFileName = revisionPlugin.ImgSrc();
			// The full path is taken straight from the same ImgSrc value as the file name, with no
			// folder combined.
			ImageFullPath = revisionPlugin.ImgSrc();
			IsPreview = revisionPlugin.Preview();
			DllPath = revisionPlugin.DllPath();

			ContentTypes = new List<string>();
			FolderTypes = new List<string>();

			// Entries that are null, empty or whitespace are skipped, so ContentTypes may hold
			// fewer entries than the plugin reports.
			for (int i = 0; i < revisionPlugin.ContentTypes().GetCount(); i++)
			{
				string contentType = revisionPlugin.ContentTypes().GetItem(i);
				if (!string.IsNullOrWhiteSpace(contentType))
				{
					ContentTypes.Add(contentType);
				}
			}
		}

		/// <summary>
		/// Folder plugins supply only name, display name, description and folder types;
		/// ContentTypes, image values and DllPath remain null.
		/// </summary>
		public PluginDescriptorDelphi(IFolderAspectPlugin folderPlugin) : this()
		{
			if (folderPlugin == null)
				return;

			this.folderPlugin = folderPlugin;

			DisplayName = folderPlugin.DisplayName();
			GUID = folderPlugin.Name();
			Description = folderPlugin.Description();

			FolderTypes = new List<string>();

			// Blank folder type entries are skipped in the same way as content types in the other
			// constructor.
			for (int i = 0; i < folderPlugin.FolderTypes().GetCount(); i++)
			{
				string folderType = folderPlugin.FolderTypes().GetItem(i);
				if (!string.IsNullOrWhiteSpace(folderType))
				{
					FolderTypes.Add(folderType);
				}
			}
		}

	}
}
