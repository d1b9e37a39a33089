/*
 * Pairs a string ID with a string value for binding, with change notification on both and an
 * untyped Tag that does not notify; the constructors assign fields directly, so construction
 * raises no notifications.
 */
using System.Collections.Generic;

namespace VaultExplorer.Common.Classes
{
	public class StringItemWithID : Altium.Controls.Wpf.NotifyPropertyChangedBase
	{
		private string id;
		private string item;

		public StringItemWithID()
		{
		}

		public StringItemWithID(string id, string item)
		{
			this.id = id;
			this.item = item;
		}

		public StringItemWithID(KeyValuePair<string, string> kv)
		{
			id = kv.Key;
			item = kv.Value;
		}

		public string ID
		{
			get { return id; }
			set { Set(ref id, value, "ID"); }
		}

		public string Item
		{
			get { return item; }
			set { Set(ref item, value, "Item"); }
		}

		public object Tag { get; set; }

		public override string ToString()
		{
			return $"StringItem({ID}:{Item} /tag:{Tag})";
		}
	}
}
