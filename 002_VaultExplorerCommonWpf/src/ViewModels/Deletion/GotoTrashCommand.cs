/*
 * Builds the vault's Trash page address from its service URL and wraps opening that address in a
 * command. The command hands the address to the operating system, which opens it with its default
 * handler.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using Altium.Controls.Wpf;
using DXP;

namespace VaultExplorer.Common.Wpf.ViewModels.Deletion
{
    public static class GotoTrashCommand
    {
        public static ICommand Create(IEDMS_Vault vault)
        {
            return new SimpleCommand(() =>
            {
                string url = GetTrashUrl(vault).AbsoluteUri;
                // UseShellExecute lets the operating system open the URL with its default handler
                // instead of treating it as an executable.
                var process = new Process {StartInfo = new ProcessStartInfo(url) {UseShellExecute = true}};
                process.Start();
            });
        }

        public static Uri GetTrashUrl(IEDMS_Vault vault)
        {
            var vaultUri = new Uri(vault.GetServiceURL());
            // Only the scheme, host and port are kept, so any path in the service URL is dropped
            // and "Trash" becomes the whole path.
            var vaultUriBuilder = new UriBuilder(vaultUri.Scheme, vaultUri.Host, vaultUri.Port);
            return new Uri(vaultUriBuilder.Uri, "Trash");
        }
    }
}
