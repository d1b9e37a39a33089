/*
 * Carries a fixed set of folder GUIDs given at construction and copies them into a caller-supplied
 * string list when AddFoldersToList is called, reporting whether anything was added.
 */
using System.Runtime.InteropServices;
using DXP;



namespace VaultExplorer.Common.Entities.SDK.Notifications
{
	/// <summary>
	/// https://techdocs.altium.com/display/DXPAPI/AddFolderListToForceRefreshNotification
	/// IVEN_AddFolderListToForceRefresh
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public sealed class AddFolderListToForceRefreshNotification : AbstractVaultExplorerNotification,
		IVEN_AddFolderListToForceRefresh
	{

		/// <summary>
		/// Holds the array passed in; calling the constructor with no arguments yields an empty
		/// array, so AddFoldersToList then returns false.
		/// </summary>
		private readonly string[] folderGuidsToForceRefresh;
		public AddFolderListToForceRefreshNotification(params string[] folderGuids){
			this.folderGuidsToForceRefresh = folderGuids;
		}

		[DispId(3727)]
		public bool AddFoldersToList(object foldersList){
			var resultList = foldersList as IWideStrings;
			// Returns false and adds nothing when the target is not a string list or there are no
			// GUIDs.
			if (resultList == null || this.folderGuidsToForceRefresh == null || this.folderGuidsToForceRefresh.Length == 0)
				return false;
			// GUIDs are appended in constructor order, without checking for duplicates already in
			// the list.
			foreach (var folderGuid in this.folderGuidsToForceRefresh)
			{
				resultList.Add(folderGuid);
			}
			return true;
		}

		protected override bool SupportsServiceImpl(string argServiceName){
			return base.SupportsServiceImpl(argServiceName) || argServiceName == "VEN_AddFolderListToForceRefresh";
		}
	}
}
