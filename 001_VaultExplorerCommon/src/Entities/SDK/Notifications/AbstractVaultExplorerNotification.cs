/*
 * Base for notifications that carry a sender, vault, parameter string and context as settable
 * properties. The automation getters return these unchanged, and each logs a debug line with the
 * concrete type name. No override of SupportsServiceImpl is made here, so subclasses add their own
 * service names.
 */
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.Notifications
{
    public abstract class AbstractVaultExplorerNotification : SupportService, IVaultExplorerNotification
    {
        #region "IVaultExplorerNotification"

        [DispId(3492)]
        public object Internal_GetSender()
        {
            // For object values only their presence is logged, while GetParameters logs the full
            // string.
            Logger.Debug("-- TT " + GetType().Name + " Sender: " + (Sender != null));
            return Sender;
        }

        [DispId(3493)]
        public object Internal_GetVault()
        {
            Logger.Debug("-- TT " + GetType().Name + " Vault: " + (Vault != null));
            return Vault;
        }


        [DispId(3494)]
        public string GetParameters()
        {
            Logger.Debug("-- TT " + GetType().Name + " Parameters: " + Parameters);
            return Parameters;
        }

        [DispId(3495)]
        public object Internal_GetContext()
        {
            Logger.Debug("-- TT " + GetType().Name + " Context: " + (Context != null));
            return Context;
        }

        
        public object Sender { get; set; }
        public object Vault { get; set; }
        public string Parameters { get; set; }
        public object Context { get; set; }

        #endregion

    }
}
