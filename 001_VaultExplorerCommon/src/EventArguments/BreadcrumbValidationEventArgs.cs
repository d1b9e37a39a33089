using System;

namespace VaultExplorer.Common.EventArguments
{
    /// <summary>
    /// Lets a handler veto a breadcrumb navigation to Path.
    /// </summary>
    public class BreadcrumbValidationEventArgs : EventArgs
    {
        public string Path { get; set; }
        public bool ValidationCanceled { get; set; } // set to true to cancel the user's selection and stay on this folder
    }
}
