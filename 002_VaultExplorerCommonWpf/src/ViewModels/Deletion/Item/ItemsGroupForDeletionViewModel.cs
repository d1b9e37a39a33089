/*
 * Immutable holder for a group's header, content-type GUID, component flag and optional tooltip.
 * Nothing here derives or checks them.
 */
namespace VaultExplorer.Common.Wpf.ViewModels.Deletion.Item
{
    public class ItemsGroupForDeletionViewModel
    {
        public ItemsGroupForDeletionViewModel(string header, string contentType, bool isComponent, string toolTip = null)
        {
            Header = header;
            // The contentType argument is stored as ContentTypeGuid.
            ContentTypeGuid = contentType;
            IsComponent = isComponent;
            ToolTip = toolTip;
        }

        public string Header { get; }
        public string ContentTypeGuid { get; }
        public bool IsComponent { get; }
        public string ToolTip { get; }
    }
}
