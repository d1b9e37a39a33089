/*
 * Holds a header sub-view context and keeps a visibility flag in step with it: any change to
 * Context raises a notification, and the override then sets IsVisible to whether a context is
 * present.
 */
using VaultExplorer.Common.Interfaces;

namespace VaultExplorer.Common.Classes
{
	public sealed class MainHeaderSubViewModel : Altium.Controls.Wpf.NotifyPropertyChangedBase, IHeaderSubViewHost
	{
		private bool isVisible;

		private IView context;

		public IView Context
		{
			get
			{
				return context;
			}
			set
			{
				UnconditionalSet(ref context, value, "Context");
			}
		}

		public bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				Set(ref isVisible, value, "IsVisible");
			}
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == "Context")
			{
				IsVisible = context is not null;
			}
		}
	}
}
