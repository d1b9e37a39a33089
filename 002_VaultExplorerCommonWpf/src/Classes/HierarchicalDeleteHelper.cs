/*
 * Decides whether a hierarchical delete of components should be offered, and carries it out.
 * ShouldAddDeleteComponentsMenuItem gates the option on the vault, admin rights, server feature
 * support and the selection's content types. RemoveComponents turns the component items into
 * delete targets and, unless silent, asks for confirmation with a shortened list of their HRIDs.
 * It then hands the targets to a HierarchicalDeleteManager wired to a new dialog and view model.
 */
using Altium.Sdk.DxpAppServer.VaultServiceProxy;
using Altium.Controls.Wpf;
using DXP;
using System;
using System.Collections.Generic;
using System.Text;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using VaultExplorer.Common.Wpf.ViewModels;
using VaultExplorer.Common.Wpf.Views;
using static VaultExplorer.Common.Wpf.Properties.Resources;

namespace VaultExplorer.Common.Wpf.Classes
{
    public class HierarchicalDeleteHelper
    {
        /// <summary>
        /// Cap on the confirmation list: a 350-character list is cut to 300 characters and gets
        /// "...", giving 303.
        /// </summary>
        private const int MaxLength = 300;

        public HierarchicalDeleteHelper(IEDMS_Vault vault) => Vault = vault;

        private IEDMS_Vault Vault { get; }

        public bool ShouldAddDeleteComponentsMenuItem(IInterfaceList dxpItems)
        {
            if (Vault == null || !Vault.GetIsAdminUser() || !Vault.IsFeatureSupported("HierarchicalDeleteSupport"))
            {
                return false;
            }

            int itemCount = dxpItems.GetCount();
            if (itemCount == 0)
            {
                return false;
            }

            for (int i = 0; i < itemCount; i++)
            {
                // Entries that are not IULB_Item are skipped rather than rejecting the selection;
                // any IULB_Item of another content type disables the option.
                if (dxpItems.Get(i) is IULB_Item item && item.GetContentTypeGUID() != Constants.Constants.CContentTypeGUIDComponent)
                {
                    // Not just placements, don't enable hierarchical delete option
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when nothing was started (no vault, no components, or the user declined),
        /// and true once the manager has been called, without checking that call's outcome.
        /// </summary>
        public bool RemoveComponents(IInterfaceList dxpItems, bool silent = false)
        {
            if (Vault == null) { return false; }

            int itemCount = dxpItems.GetCount();
            if (itemCount == 0) { return false; }

            StringBuilder sb = new StringBuilder();
            List<THierarchicalDeleteTarget> componentItems = new List<THierarchicalDeleteTarget>();
            for (int i = 0; i < itemCount; i++)
            {
                // All of the items have already been checked so the items array is safe to cast to
                if (dxpItems.Get(i) is IULB_Item item && item.GetContentTypeGUID() == Constants.Constants.CContentTypeGUIDComponent)
                {
                    // The separator goes before every name but the first, giving "A, B, C".
                    if (sb.Length > 0) { sb.Append(", "); }
                    sb.Append(item.GetHRID());

                    THierarchicalDeleteTarget target = new THierarchicalDeleteTarget()
                    {
                        GUID = item.GetGUID(),
                        Type = THierarchicalDeleteTargetType.tHDTT_Component,
                    };
                    componentItems.Add(target);
                }
            }

            // With no component items there is nothing to remove, so false before any prompt.
            if (componentItems.Count == 0) { return false; }

            if (sb.Length > MaxLength)
            {
                sb.Length = MaxLength;
                sb.Append("...");
            }

            // When silent is true the prompt is skipped and removal starts at once.
            if (!silent && !EDMS.ShowConfirmYesNo(string.Format(Text_ConfirmRemoveComponents, sb), Title_ConfirmDelete))
            {
                return false;
            }

            HierarchicDeleteViewModel viewModel = new HierarchicDeleteViewModel();
            HierarchicDeleteDialog dlg = new HierarchicDeleteDialog(viewModel);
            HierarchicalDeleteManager manager = new HierarchicalDeleteManager(Vault, viewModel, dlg);
            manager.RemoveComponents(componentItems);

            return true;
        }
    }
}
