/*
 * Adds no service name of its own, so service checks are answered entirely by the InterfaceList
 * base.
 */
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    public class InterfaceListDxp : InterfaceList
    {
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return base.SupportsServiceImpl(argServiceName);
        }
    }
}
