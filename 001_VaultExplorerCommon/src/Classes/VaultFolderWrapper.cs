/*
 * Wraps a vault folder as a bindable tree node. The constructor and Update copy identity, type,
 * virtual-folder ordering and weight from the folder, while Location is kept as a path built from
 * HRIDs. When an existing folder's HRID changes, UpdateLocation rewrites its own Location and
 * every descendant's from its parent's, which relies on each child's ParentNode being a
 * VaultFolderWrapper. GetValue gives ITreeNode callers name-based access to a fixed set of
 * properties.
 */
using System.Collections.Generic;
using System.IO;

using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Utils;

using DXP;

namespace VaultExplorer.Common.Classes
{
	public class VaultFolderWrapper : Altium.Controls.Wpf.NotifyPropertyChangedBase, IContentTypeGUIDProvider, ITreeNode
	{
		private bool expanded;

		private bool isLoading;

		private string hrid;

		private string contentTypeGUID;

		private ITreeNode parentNode;

		public IULB_Folder Folder
		{
			get;
		}

		public string Guid
		{
			get; protected set;
		}

		public string Location
		{
			get; set;
		}

		public bool IsVirtual
		{
			get; protected set;
		}

		public int VirtualOrder
		{
			get; protected set;
		}

		public int Weight
		{
			get; protected set;
		}

		public bool Expanded
		{
			get { return expanded; }
			set { Set(ref expanded, value, "Expanded"); }
		}

		public bool IsLoading
		{
			get { return isLoading; }
			set { Set(ref isLoading, value, "IsLoading"); }
		}

		public string Hrid
		{
			get { return hrid; }
			set { Set(ref hrid, value, "Hrid"); }
		}

		public string ContentTypeGUID
		{
			get { return contentTypeGUID; }
			set { Set(ref contentTypeGUID, value, "ContentTypeGUID"); }
		}

		public ITreeNode ParentNode
		{
			get { return parentNode; }
			set
			{
				parentNode = value;
				// ParentGuid becomes an empty string when there is no parent or the parent's
				// "Guid" value is not a string.
				ParentGuid = parentNode?.GetValue("Guid") as string ?? string.Empty;
				OnPropertyChanged("ParentGuid");
			}
		}

		public string ParentGuid
		{
			get; protected set;
		} = string.Empty;

		public IList<VaultFolderWrapper> Children { get; } = new List<VaultFolderWrapper>(0);
		public object Tag { get; set; }

		System.Collections.Generic.IEnumerable<ITreeNode> VaultExplorer.Common.Interfaces.UI.ITreeNode.Nodes
		{
			get { return Children; }
		}

		public VaultFolderWrapper(IULB_Folder folder)
		{
			Folder = folder;
			// Update runs while Hrid is still null, so UpdateLocation leaves Location unset and a
			// caller must assign it.
			Update(folder);
		}

		public void Update(IULB_Folder folder)
		{
			UpdateLocation(folder);

			Hrid = folder.GetHRID();
			Guid = folder.GetGUID();
			ContentTypeGUID = folder.GetFolderTypeGUID();
			IsVirtual = EDMS.IsVirtualFolder(folder);
			VirtualOrder = EDMS.GetVirtualFolderOrder(folder);
			Weight = folder.GetWeight();
			Tag = folder;
			IsLoading = false;
		}

		private void UpdateLocation(IULB_Folder folder)
		{
			var newHrid = folder.GetHRID();
			// Location is rewritten only when a previous HRID exists and differs; for example,
			// Location "A\B" with the HRID changing from "B" to "C" becomes "A\C".
			if (!(string.IsNullOrEmpty(Hrid) || (newHrid == Hrid)))
			{
				var path = Path.GetDirectoryName(Location);
				Location = Path.Combine(path, newHrid);
				// Each descendant's Location is rebuilt from its parent's, so the result holds
				// only if a parent is visited before its children.
				foreach (var ch in HierarchicalDataHelper.EnumerateTree(Children, x => x.Children))
				{
					var parent = (VaultFolderWrapper)ch.ParentNode;
					ch.Location = Path.Combine(parent.Location, ch.Hrid);
				}
			}
		}

		public object GetValue(string name)
		{
			switch(name)
			{
				case "Hrid": return Hrid;
				case "Guid": return Guid;
				case "ContentTypeGUID": return ContentTypeGUID;
				case "Weight": return Weight;
				case "Tag": return Tag;
				case "IsVirtual": return IsVirtual;
				case "VirtualOrder": return VirtualOrder;
				default:
					// Unknown names yield a message string rather than null, so a caller that
					// casts with "as string" receives that text.
					return $"Unknown property: {name}";
			}
		}

		public override string ToString()
		{
			return $"Folder([{Weight,-2}] {Location} [{Guid}], Ch#:{Children.Count.ToString()})";
		}
	}
}
