// Classes/BaseItemWrapper.cs imports this namespace; nothing in it is used yet.
namespace VaultExplorer.Common.Entities.SDK.Proxy
{
}
