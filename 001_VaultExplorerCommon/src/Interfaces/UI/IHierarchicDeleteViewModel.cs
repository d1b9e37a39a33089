using System;
using Altium.Sdk.DxpAppServer.VaultServiceProxy;

namespace VaultExplorer.Common.Interfaces.UI
{
    /// <summary>
    /// The progress dialog of a hierarchical delete: shows each status it is given and reports
    /// when the user cancels or closes it.
    /// </summary>
    public interface IHierarchicDeleteViewModel
    {
        event EventHandler OnCancel;

        event EventHandler OnClose;

        void Update(TStatusOfHierarchicalDelete status);
    }
}
