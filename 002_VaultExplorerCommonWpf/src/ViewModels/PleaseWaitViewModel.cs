using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Altium.Controls.Wpf;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Wpf.Properties;

namespace VaultExplorer.Common.Wpf.ViewModels;

/// <summary>
/// Progress dialog view model: LoadedCommand runs OnStart once the window loads and sets
/// ReadyToClose when it finishes; CancelCommand cancels the shared token and flags the dialog.
/// </summary>
public class PleaseWaitViewModel : NotifyPropertyChangedBase
{
    private readonly CancellationTokenSource cts = new();
    private int progressMaxValue = 100;
    private int progressMinValue;
    private string progressMessage = Resources.Text_PleaseWait;
    private int progressValue;
    private bool readyToClose;
    private bool isCancelled;
    private string title = Resources.Text_PleaseWait;
    private Dispatcher uiDispatcher;

    /// <summary>
    ///     Constructs an instance of the PleaseWaitViewModel.
    /// </summary>
    public PleaseWaitViewModel()
    {
        CancelCommand = new RelayCommand<object>(DoCancel);
        LoadedCommand = new RelayCommand<object>(DoStart);
    }

    /// <summary>
    ///     Command invoked when 'Cancel' is clicked in the progress view.
    /// </summary>
    public ICommand CancelCommand { get; }

    /// <summary>
    ///     Command invoked when the busy indicator window is loaded.
    /// </summary>
    public ICommand LoadedCommand { get; }

    /// <summary>
    ///     Title of the progress dialog window.
    /// </summary>
    public string Title
    {
        get => title;
        protected set => Set(ref title, value);
    }

    /// <summary>
    ///     Value of the indicator within the progress area.
    /// </summary>
    public int ProgressValue
    {
        get => progressValue;
        protected set => Set(ref progressValue, value);
    }

    /// <summary>
    ///     Minimum value of the indicator (for progress ring).
    /// </summary>
    public int ProgressMinValue
    {
        get => progressMinValue;
        protected set => Set(ref progressMinValue, value);
    }

    /// <summary>
    ///     Maximum value of the indicator (for progress ring).
    /// </summary>
    public int ProgressMaxValue
    {
        get => progressMaxValue;
        protected set => Set(ref progressMaxValue, value);
    }

    /// <summary>
    ///     Progress string to show the current operation, generally may be error or success with the operation.
    /// </summary>
    public string ProgressMessage
    {
        get => progressMessage;
        protected set => Set(ref progressMessage, value);
    }

    /// <summary>
    ///     The flag is set once user clicks the 'Cancel' in the progress view.
    /// </summary>
    public bool IsCancelled
    {
        get => isCancelled;
        protected set => Set(ref isCancelled, value);
    }

    /// <summary>
    ///     Operation is completed and window is ready to close.
    /// </summary>
    public bool ReadyToClose
    {
        get => readyToClose;
        protected set => Set(ref readyToClose, value);
    }

    /// <summary>
    ///     Token that is cancelled once the user cancels the operation.
    /// </summary>
    protected CancellationToken CancellationToken => cts.Token;

    protected Dispatcher UiDispatcher
    {
        // Falls back to the dispatcher of whichever thread first reads this, so the first read
        // must happen on the UI thread.
        get => uiDispatcher ??= Dispatcher.FromThread(Thread.CurrentThread);
        set => uiDispatcher = value;
    }

    /// <summary>
    ///     (Protected virtual) Method invoked when the dialog is cancelled.
    /// </summary>
    protected virtual void OnCancelled()
    {
        Logger.Debug("Please Wait: cancelled....");
    }

    protected virtual Task OnStart()
    {
        // Derived dialogs are expected to override this; the base completes at once, so the dialog
        // closes right after loading.
        Logger.Debug("!! Suspicious call to PleaseWaitViewModel.OnStart() !!");
        return Task.FromResult<object>(null);
    }

    /// <summary>
    ///     Called when a notifiable property changes.
    /// </summary>
    /// <param name="propertyName">Name of the property that was changed.</param>
    protected override void OnPropertyChanged(string propertyName)
    {
        if (UiDispatcher.CheckAccess())
        {
            base.OnPropertyChanged(propertyName);
        }
        else
        {
            // Invoke blocks the worker thread until the UI thread has raised the event, so
            // bindings see each value in order.
            UiDispatcher.Invoke(DispatcherPriority.Normal, () => base.OnPropertyChanged(propertyName));
        }
    }

    /// <summary>
    ///     Command to cancel the ongoing procedure.
    /// </summary>
    private void DoCancel(object obj)
    {
        // Repeated clicks, or a cancel after the work has finished, do nothing, so OnCancelled
        // runs at most once.
        if (IsCancelled || ReadyToClose)
        {
            return;
        }

        ProgressMessage = Resources.Text_CancelPending;
        IsCancelled = true;
        // Guards against a second Cancel call on the token source; the token is shared with the
        // running work through CancellationToken.
        if (!cts.IsCancellationRequested)
        {
            cts.Cancel();
        }

        OnCancelled();

        // When the window itself is closing, ReadyToClose is left unset because the window is
        // already going away.
        if (obj as string == "Closing")
        {
            return;
        }

        ReadyToClose = true;
    }

    /// <summary>
    ///     Command to invoke from the LoadedCommand.
    /// </summary>
    private async void DoStart(object obj)
    {
        // anticipating the Dispatcher to be applicable in this way on the basis of
        // other code that uses the 'new Window().Dispatcher` on UI thread
        // to run the command handler of the window
        uiDispatcher ??= Dispatcher.FromThread(Thread.CurrentThread);
        await OnStart();
        // Also set after a cancelled run, once OnStart returns; DoCancel sets it earlier unless it
        // was invoked with "Closing".
        ReadyToClose = true;
    }
}
