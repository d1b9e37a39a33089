/*
 * Revision menu actions are numbered 1 to 9, so the default value 0 matches no action. The second
 * enum lists three context-menu kinds.
 */
namespace VaultExplorer.Common.Enums
{
    public enum CMenuRevisionActions
    {
        Place = 1,
        Edit = 2,
        AddToContentCart = 3,
        Operations = 4,
        CreateItem = 5,
        MoveItem = 6,
        DeleteItem = 7,
        FullItemHistory = 8,
        Properties = 9
    }

    public enum CMenuTypes
    {
        Folder,
        Revision,
        Lifecycle
    }
}
