/*
 * Bindable task record with four string fields and member-wise copying in either direction, plus
 * helpers that turn a time string or an OLE Automation date into local time and give null when
 * conversion fails.
 */
using System;
using System.Globalization;

using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Classes
{
	public class TaskItem: Altium.Controls.Wpf.NotifyPropertyChangedBase
	{
		private string guid;
		private string createdAt;
		private string createdBy;
		private string description;

		public string Guid
		{
			get { return guid; }
			set { Set(ref guid, value, "Guid"); }
		}

		public string CreatedAt
		{
			get { return createdAt; }
			set { Set(ref createdAt, value, "CreatedAt"); }
		}

		public string CreatedBy
		{
			get { return createdBy; }
			set { Set(ref createdBy, value, "CreatedBy"); }
		}

		public string Description
		{
			get { return description; }
			set { Set(ref description, value, "Description"); }
		}

		public override string ToString()
		{
			return $"(GUID:{Guid}, Created At:{CreatedAt} By:{CreatedBy}, Descr:{Description})";
		}

		/// <summary>
		/// Each assignment goes through a property setter, so change notifications are raised on
		/// the receiving object; derived types may override to copy further fields.
		/// </summary>
		public virtual void CopyFrom(TaskItem source)
		{
			Guid = source.Guid;
			CreatedAt = source.CreatedAt;
			CreatedBy = source.CreatedBy;
			Description = source.Description;
		}

		public virtual void CopyTo(TaskItem target)
		{
			target.Guid = Guid;
			target.CreatedAt = CreatedAt;
			target.CreatedBy = CreatedBy;
			target.Description = Description;
		}

		public const string DefaultTimeFormat = "yyyy-MM-dd HH:mm";
		public const string DefaultDateFormat = "d";

		/// <summary>
		/// Parses with the invariant culture, and a null or unparsable string gives null; a string
		/// without a zone is read with Unspecified kind, which ToLocalTime converts as if it were
		/// UTC.
		/// </summary>
		protected static DateTime? ConvertToDateTime(string strTime)
		{
			if (!DateTime.TryParse(strTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t))
			{
				return null;
			}
			return t.ToLocalTime();
		}

		/// <summary>
		/// DateTime.FromOADate throws ArgumentException for values outside its supported range;
		/// that case is logged at debug level and yields null.
		/// </summary>
		protected static DateTime? ConvertToDateTime(double oleTime)
		{
			try
			{
				var t = DateTime.FromOADate(oleTime);
				return t.ToLocalTime();
			}
			catch (ArgumentException e)
			{
				Logger.Debug(e);
				return null;
			}
		}
	}
}
