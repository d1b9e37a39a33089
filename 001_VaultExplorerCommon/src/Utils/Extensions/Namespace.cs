// Classes/ItemWrapper.cs and ItemRevisionNode.cs import this namespace; nothing in it is used yet.
namespace VaultExplorer.Common.Utils.Extensions
{
}
