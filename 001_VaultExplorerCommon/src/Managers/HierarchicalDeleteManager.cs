/*
 * Runs a server-side hierarchical delete and shows its progress in a modal dialog.
 * RemoveComponents starts the task and opens the dialog. While the dialog is open, a one-second
 * DispatcherTimer polls the task status and passes it to the view model until the task completes
 * or is canceled. The view model's cancel and close events are wired to the server cancel call and
 * to closing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Altium.Controls.Wpf;
using Altium.Sdk.DxpAppServer;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Utils;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Managers;

public class HierarchicalDeleteManager
{
    private readonly DXP.IEDMS_Vault vault;
    private readonly IHierarchicDeleteViewModel viewModel;
    private readonly Window dialog;
    private readonly DispatcherTimer timer;
    private readonly VaultHierarchicalDeleteManager hierarchicalDeleteManager;

    private string taskId = string.Empty;

    public HierarchicalDeleteManager(DXP.IEDMS_Vault vault, IHierarchicDeleteViewModel viewModel, Window dialog)
    {
        this.vault = vault;
        this.viewModel = viewModel;
        this.dialog = dialog;

        // Bound to the dispatcher of the constructing thread, so the manager must be created on
        // the thread that shows the dialog for ticks to run while ShowDialog blocks.
        timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
        timer.Interval = TimeSpan.FromSeconds(1);
        timer.Tick += Timer_Tick;

        var clientServer = new VaultClientSM(VaultServiceUrlHelper.GetVaultServiceUrl(vault));
        clientServer.SessionID = vault.GetSessionHandle();
        hierarchicalDeleteManager = new VaultHierarchicalDeleteManager(clientServer);
    }

    public void RemoveComponents(List<THierarchicalDeleteTarget> targets)
    {
        try
        {
            taskId = hierarchicalDeleteManager.StartHierarchicalDelete(targets);

            // Showing the first status before the dialog opens gives the view data before the
            // first one-second tick.
            var status = hierarchicalDeleteManager.StatusOfHierarchicalDelete(taskId);
            viewModel.OnCancel += (sender, args) => hierarchicalDeleteManager.CancelHierarchicalDelete(taskId);
            viewModel.OnClose += (sender, args) => dialog.Close();
            viewModel.Update(status);

            timer.Start();
            dialog.ShowDialog();
        }
        finally
        {
            // Stopping the timer in finally ends polling however the dialog closes or the start
            // call fails.
            timer.Stop();
        }
    }

    private void Timer_Tick(object? sender, EventArgs e)
    {
        var status = hierarchicalDeleteManager.StatusOfHierarchicalDelete(taskId);
        viewModel.Update(status);

        // Polling stops on a terminal status, but the dialog stays open until the view model
        // raises OnClose.
        if (status.Status == THierarchicalDeleteStatus.eHierarchicalDeleteCompleted ||
            status.Status == THierarchicalDeleteStatus.eHierarchicalDeleteCanceled)
        {
            timer.Stop();
        }
    }
}
