/*
 * Keeps an observable list of task stream items for the current task GUID. Setting TaskGuid
 * reloads the list from the provider given at construction.
 */
using Altium.Controls.Wpf;
using System.Collections.Generic;

using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Classes;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    public class TaskStreamsViewModel : NotifyPropertyChangedBase
    {
        private readonly ITaskStreamListProvider itemsProvider;
        private string taskGuid;

        public ObservableCollectionEx<TaskStreamItem> Items { get; } = new ObservableCollectionEx<TaskStreamItem>();

        public TaskStreamsViewModel(ITaskStreamListProvider provider)
        {
            // The provider is checked for null here, before it is stored for later reloads.
            ContractsHelper.RequiresNotNullArgument(provider, nameof(provider));

            itemsProvider = provider;
        }

        public string TaskGuid
        {
            get { return taskGuid; }
            set
            {
                // The assignment goes through SetAndRun with InvalidateItems as the action that
                // reloads the list.
                SetAndRun(ref taskGuid, value, InvalidateItems);
            }
        }

        private void InvalidateItems()
        {
            // The list is cleared first, so a null or empty GUID, or a provider that returns null,
            // leaves it empty. Change events are suppressed while the list is refilled.
            using (Items.DeclareSuppressChangeEventsBlock())
            {
                Items.Clear();

                IEnumerable<TaskStreamItem> enumerable = null;
                // The GUID is read once into a local, so the check and the provider call use the
                // same value.
                var localTaskGuid = TaskGuid;
                if (string.IsNullOrEmpty(localTaskGuid) ||
                    (enumerable = itemsProvider.GetItems(localTaskGuid)) == null) return;

                foreach (var item in enumerable)
                {
                    Items.Add(item);
                }
            }
        }
    }
}
