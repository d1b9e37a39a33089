/*
 * Reports item soft deletion as either the deleted item identifiers or a cancellation.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Interfaces.Services
{
	public class SoftDeletionResult
	{
		public List<string> DeletedItemsGuids { get; private set; }
		public bool IsCanceled { get; private set; }

		private SoftDeletionResult()
		{
		}

		public static SoftDeletionResult CreateSuccess(List<string> deletedItemsGuids)
		{
			return new SoftDeletionResult()
			{
				DeletedItemsGuids = deletedItemsGuids,
				IsCanceled = false
			};
		}

		/// <summary>
		/// The identifier list stays null here, so IsCanceled must be tested first.
		/// </summary>
		public static SoftDeletionResult CreateCancelled()
		{
			return new SoftDeletionResult()
			{
				IsCanceled = true
			};
		}
	}
}
