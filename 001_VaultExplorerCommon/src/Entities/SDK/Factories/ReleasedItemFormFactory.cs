/*
 * Hands out released-item forms built by a server module that is looked up on first use rather
 * than at construction. The dispatch entry logs and forwards to the virtual
 * CreateReleasedItemForm. That method casts the integer form type to the form-type enum and passes
 * the cached module and the vault to a helper. The service check adds "ReleasedItemFormFactory" to
 * the base answer and logs both the name asked for and the result.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Factories;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class ReleasedItemFormFactory : SupportService, IReleasedItemFormFactory
{
    private IEDesignDataInterface edata;

    private IEDesignDataInterface EDesignData
    {
        get
        {
            // Load the edata on demand rather than active it at construction
            if (this.edata == null)
            {
                // The lookup is repeated on each access while it still yields null, because only a
                // non-null result is kept in the field.
                this.edata = IClientHelper.GetServerModuleByName(GlobalVars.Client, "EDesignData") as IEDesignDataInterface;
            }

            return this.edata;
        }
    }


    [DispId(3783)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_CreateReleasedItemForm(int argFormType, object argVault)
    {
        Logger.Debug("FFF IReleasedItemFormFactory internal_CreateReleasedItemForm");
        return this.CreateReleasedItemForm(argFormType, argVault);
    }
    
    public virtual object CreateReleasedItemForm(int argFormType, object argVault)
    {
        return IEDesignDataInterfaceHelper.GetReleasedItemForm(this.EDesignData, (TReleasedItemFormType)argFormType, argVault as IEDMS_Vault);
    }

    protected override bool SupportsServiceImpl(string argServiceName)
    {
        var supported = base.SupportsServiceImpl(argServiceName) || argServiceName == "ReleasedItemFormFactory";
        Logger.Debug("Support service call ReleasedItemFormFactoryServiceName {0}. Result = {1}", argServiceName, supported);
        return supported;
    }
}
