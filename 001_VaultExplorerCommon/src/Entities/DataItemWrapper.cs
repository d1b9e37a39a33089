/*
 * Pairs one item revision with its owning item so both can travel together.
 */
using DXP;

namespace VaultExplorer.Common.Entities
{
	public class DataItemWrapper
	{
		public IULB_ItemRevision Revision { get; set; }

		public IULB_Item Item { get; set; }
	}
}
