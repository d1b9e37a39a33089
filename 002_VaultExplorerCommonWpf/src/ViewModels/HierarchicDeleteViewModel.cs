/*
 * Turns a sequence of hierarchical-delete status reports into a message log and a single button.
 * Update filters the reports, appends one text per new status and recomputes IsFinished. The
 * button's label and its click action both follow IsFinished. The view reads Messages, ButtonText
 * and ButtonCommand, and the owner listens to OnCancel and OnClose.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Altium.Controls.Wpf;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Wpf.Properties;

namespace VaultExplorer.Common.Wpf.ViewModels
{
    /// <summary>
    /// Progress of a hierarchical delete: each new status is added to Messages. The one button
    /// cancels while the delete runs and closes the dialog once it is completed or canceled.
    /// </summary>
    public class HierarchicDeleteViewModel : NotifyPropertyChangedBase, IHierarchicDeleteViewModel
    {
        /// <summary>
        /// Nullable, so the first report is always logged whatever its status; after that it holds
        /// the last logged status so that repeats can be dropped.
        /// </summary>
        private THierarchicalDeleteStatus? lastStatus;
        private bool isFinished;

        public HierarchicDeleteViewModel()
        {
            // The event is picked at click time, so this one command cancels until IsFinished
            // turns true and closes after that; with no subscriber a click does nothing.
            ButtonCommand = new SimpleCommand(() => (IsFinished ? OnClose : OnCancel)?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler OnCancel;

        public event EventHandler OnClose;

        public object ViewContent { get; set; }

        public string Title => Resources.Title_HierarchicalDelete;

        public ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();

        public ICommand ButtonCommand { get; }

        public string ButtonText => IsFinished ? Resources.Button_Ok : Resources.Button_Cancel;

        public bool IsFinished
        {
            get => isFinished;
            // ButtonText is computed from IsFinished and has no setter, so its change has to be
            // announced here or the label would keep its old text.
            private set => SetAndRun(ref isFinished, value, () => RaisePropertyChanged(nameof(ButtonText)));
        }

        public void Update(TStatusOfHierarchicalDelete status)
        {
            // Only consecutive repeats are skipped: Finding, Finding, Deleting gives two messages,
            // but Finding, Deleting, Finding gives three.
            if (status == null || status.Status == lastStatus)
            {
                return;
            }

            lastStatus = status.Status;
            Messages.Add(GetStatusText(status.Status));
            // Recomputed on every new status, so a different status arriving after Completed would
            // set it back to false.
            IsFinished = status.Status is THierarchicalDeleteStatus.eHierarchicalDeleteCompleted or THierarchicalDeleteStatus.eHierarchicalDeleteCanceled;
        }

        /// <summary>
        /// A status without a resource text falls back to its enum name, or to its number if the
        /// value is undefined.
        /// </summary>
        private static string GetStatusText(THierarchicalDeleteStatus status) => status switch
        {
            THierarchicalDeleteStatus.eHierarchicalDeleteFindingAffectedObjects => Resources.Text_THierarchicalDeleteStatus_FindingAffectedObjects,
            THierarchicalDeleteStatus.eHierarchicalDeleteDeletingItems => Resources.Text_THierarchicalDeleteStatus_DeletingItems,
            THierarchicalDeleteStatus.eHierarchicalDeleteDeletingUnusedChildren => Resources.Text_THierarchicalDeleteStatus_DeletingUnusedChildren,
            THierarchicalDeleteStatus.eHierarchicalDeleteCompleted => Resources.Text_THierarchicalDeleteStatus_Completed,
            THierarchicalDeleteStatus.eHierarchicalDeleteCanceled => Resources.Text_THierarchicalDeleteStatus_Canceled,
            _ => status.ToString(),
        };
    }
}
