/*
 * Contract for an item record that exposes item identity, release, type, naming, state and folder
 * fields as read-write properties, plus access to the underlying vault item and revision;
 * ImagePath is the only member declared nullable.
 */
using System;

using DXP;

namespace VaultExplorer.Common.Interfaces
{
	public interface IItemBase
	{
		string ItemGUID { get; set; }
		string ItemHRID { get; set; }
		string LifeCycleStateDefinitionGUID { get; set; }
		string FolderGUID { get; set; }

		string Description { get; set; }
		string ReleaseNotes { get; set; }
		DateTime? ReleaseDate { get; set; }
		string ReleaseDateText { get; set; }

		string ComponentType { get; set; }
		string ContentType { get; set; }

		string Comment { get; set; }
		string ItemName { get; set; }

		int StateIndex { get; set; }
		string StateHtmlColor { get; set; }
		string State { get; set; }

		string Folder { get; set; }

		string ContentTypeGUID { get; set; }

		string? ImagePath { get; set; }

		IULB_Item GetItem();
		IULB_ItemRevision GetRevision();
	}
}
