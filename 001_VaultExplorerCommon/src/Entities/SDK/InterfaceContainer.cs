/*
 * Gives an empty DXP container whose only behaviour is to answer the "EDMS_InterfaceContainer"
 * service name in addition to those of its base class.
 */
using System.Runtime.InteropServices;
using DXP;

namespace VaultExplorer.Common.Entities.SDK
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class InterfaceContainer : SupportService, IEDMS_InterfaceContainer
    {
        protected override bool SupportsServiceImpl(string argServiceName)
        {
            return
                base.SupportsServiceImpl(argServiceName)
                || argServiceName == "EDMS_InterfaceContainer";
        }
    }

}
