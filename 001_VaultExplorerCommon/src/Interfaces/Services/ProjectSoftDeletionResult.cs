/*
 * Reports project soft deletion as either a cancellation or the deleted project identifiers plus
 * errors keyed by project identifier.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Interfaces.Services
{
	public class ProjectSoftDeletionResult
	{
		public List<string> DeletedProjectsGuids { get; private set; }
		public IDictionary<string, string> DeletionErrorsByProjectGuid { get; set; }
		public bool IsCanceled { get; private set; }

		private ProjectSoftDeletionResult()
		{
		}

		public static ProjectSoftDeletionResult Create(List<string> deletedProjectsGuids, IDictionary<string, string> deletionErrorsByProjectGuid)
		{
			return new ProjectSoftDeletionResult()
			{
				DeletedProjectsGuids = deletedProjectsGuids,
				IsCanceled = false,
				DeletionErrorsByProjectGuid = deletionErrorsByProjectGuid,
			};
		}

		/// <summary>
		/// A cancelled result leaves both collections null, so callers check IsCanceled before
		/// reading them.
		/// </summary>
		public static ProjectSoftDeletionResult CreateCancelled()
		{
			return new ProjectSoftDeletionResult()
			{
				IsCanceled = true
			};
		}
	}
}
