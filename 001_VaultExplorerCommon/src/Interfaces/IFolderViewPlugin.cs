/*
 * A disposable plugin that returns a folder view for each string id.
 */
using System;

namespace VaultExplorer.Common.Interfaces
{
    public interface IFolderViewPlugin:IDisposable
    {
        IFolderViewMain GetView(string id);
    }
}
