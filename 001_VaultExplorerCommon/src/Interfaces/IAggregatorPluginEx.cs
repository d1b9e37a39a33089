/*
 * Adds a lookup of an aggregated plugin by id. It also adds an Initialize overload that takes a
 * path navigator plus an optional modal flag and an optional content-type filter.
 */
using DXP;
using VaultExplorer.Common.Interfaces.UI;

namespace VaultExplorer.Common.Interfaces
{
    public interface IAggregatorPluginEx : IAggregatorPlugin
    {
        IAggregatedPlugin GetAggregatedPlugin(string id);

        void Initialize(IEDMS_Vault vault, IPathNavigator breadcrumbControl, object arg, string id, bool isModal = false, string contentTypeFilter = "");
    }
}
