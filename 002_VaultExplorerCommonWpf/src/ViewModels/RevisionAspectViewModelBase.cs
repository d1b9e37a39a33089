/*
 * Base for view models that show one aspect of a vault item revision. SetState stores the vault,
 * item and revision with their GUIDs for subclasses to use. Setting ParentWindow resolves the
 * RevisionDetailsFrame, which then serves as the notification transmitter and receives summary
 * refreshes from UpdateFrameSummary. ComputeSummaryString turns a set of items into a
 * count-per-content-type sentence, with TryGetContentType and ConvertContentTypeGUIDToFriendlyName
 * as override points. GetItemsFolder looks up the vault folder of the selected revision's item,
 * returning null on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DXP;
using VaultExplorer.Common.Entities.SDK;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Wpf.ViewModels;

public abstract class RevisionAspectViewModelBase : AspectViewModelBase
{
    /// <summary>
    /// Assigned only through TrySetRevisionDetailsFrame; null until a parent window yields a frame
    /// of this type.
    /// </summary>
    private IRevisionDetailsFrame revisionDetailsFrame;
    private IExternalRevisionDetailsFrame parentWindow;

    public virtual string GetSummaryString()
    {
        return string.Empty;
    }

    public virtual string GetRetrievingSummaryString()
    {
        return string.Empty;
    }

    /// <summary>
    ///     Gets the summary string to show when the aspect has nothing to show.
    /// </summary>
    /// <returns>
    ///     A non-null string, possibly an empty string. Returning a null value could crash the calling methods in the SDK, since
    ///     the callers don't expect a null value.
    /// </returns>
    public virtual string GetNoSummaryString()
    {
        return string.Empty;
    }

    public virtual void SetAspectName(string argAspectName)
    {
        AspectName = argAspectName;
    }

    public virtual void ReceiveNotification(object argNotification)
    {
        Logger.Debug("-- Aspect {0} - ReceiveNotification: {1}", AspectName, argNotification);
    }

    /// <summary>
    /// A null argument leaves its matching ID null, since each GUID is read with a null-conditional
    /// call.
    /// </summary>
    public virtual void SetState(IEDMS_Vault vault, IULB_Item item, IULB_ItemRevision revision)
    {
        Vault = vault;
        Item = item;
        Revision = revision;

        VaultID = vault?.GetVaultGUID();
        ItemID = item?.GetGUID();
        RevisionID = revision?.GetGUID();
    }

    /// <summary>
    ///     SetStateParameters is the second stage of the SetState process, which is called after the SetState function has been
    ///     called.
    /// </summary>
    /// <param name="value"></param>
    public virtual void SetStateParameters(string value)
    {
    }
    
    public IExternalRevisionDetailsFrame ParentWindow
    {
        get => parentWindow;
        // Passes TrySetRevisionDetailsFrame with the new window as the follow-up action, so the
        // frame is resolved from the window rather than set directly.
        set => SetAndRun(ref parentWindow, value, () => TrySetRevisionDetailsFrame(value));
    }

    protected IULB_Item Item { get; set; }

    protected IULB_ItemRevision Revision { get; set; }

    protected string ItemID { get; set; }

    protected string RevisionID { get; set; }

    protected IRevisionDetailsFrame RevisionDetailsFrame => revisionDetailsFrame;

    /// <summary>
    /// Null while no frame has been resolved, because it returns the same field.
    /// </summary>
    protected sealed override INotificationTransmiter NotificationTransmiter => RevisionDetailsFrame;

    protected void UpdateFrameSummary()
    {
        // this can happen for asynchronously determined summary
        if (RevisionDetailsFrame == null)
        {
            return;
        }
        // The frame is told a summary is being retrieved before it is asked to update it.
        revisionDetailsFrame.SetOnSummaryFrame_RetrievingAspectSummary(AspectName);
        revisionDetailsFrame.SetOnSummaryFrame_UpdateAspectSummary(AspectName);
    }

    protected string ComputeSummaryString(IEnumerable<IContentTypeGUIDProvider> items, string defaultSummary = null)
    {
        // Keys are content-type GUID strings, so the summary lists groups in GUID order, not
        // friendly-name order.
        var dictionary = new SortedDictionary<string, int>();
        foreach (var node in items)
        {
            // Items for which an override returns false are left out of the counts.
            if (!TryGetContentType(node, out var contentType))
            {
                continue;
            }
            var num = 0;
            // A GUID not seen yet leaves num at 0, so its first item stores 1.
            dictionary.TryGetValue(contentType, out num);
            dictionary[contentType] = num + 1;
        }

        var stringBuilder = new StringBuilder();
        for (var i = 0; i < dictionary.Count; i++)
        {
            var keyValuePair = dictionary.ElementAt(i);
            if (stringBuilder.Length != 0)
            {
                // The last entry is joined with " and ", others with ", "; e.g. counts 2, 1, 3
                // give "2 A, 1 B and 3 C".
                stringBuilder.Append(i == dictionary.Count - 1 ? " and " : ", ");
            }
            _ = stringBuilder.AppendFormat("{0} {1}", keyValuePair.Value, ConvertContentTypeGUIDToFriendlyName(keyValuePair.Key));
        }

        // For empty input this returns defaultSummary, or an empty string when there is none.
        return stringBuilder.Length == 0 ? defaultSummary ?? string.Empty : stringBuilder.ToString();
    }

    protected virtual bool TryGetContentType<TItem>(TItem node, out string contentType)
        where TItem : class, IContentTypeGUIDProvider
    {
        // The base version never rejects an item; a null node or a null GUID is counted under an
        // empty-string key.
        contentType = node?.ContentTypeGUID ?? string.Empty;
        return true;
    }

    protected virtual string ConvertContentTypeGUIDToFriendlyName(string contentTypeGUID)
    {
        return Constants.Constants.GetFriendlyNameFromContentTypeGUID(contentTypeGUID);
    }

    protected IULB_Folder GetItemsFolder(InterfaceListDxp selectedItems, IULB_ItemRevision selectedItemRevision, IEDMS_Vault selectedItemVault, bool recursiveSearch = false)
    {
        IULB_Folder iulb_Folder = null;
        try
        {
            // Without a revision or a vault there is nothing to look up.
            if (selectedItemRevision == null || selectedItemVault == null)
            {
                return null;
            }

            var itemGUID = selectedItemRevision.GetItemGUID();
            var itemByGUID = IEDMS_VaultHelper.ItemByGUID(selectedItemVault, itemGUID);
            var folderGUID = itemByGUID.GetFolderGUID();
            // When the first selected item is not a component, every selected item must be in the
            // same folder as the revision's item, or null is returned.
            if (!string.Equals(((IULB_Item)selectedItems.Get(0)).GetContentTypeGUID(), Constants.Constants.CContentTypeGUIDComponent, StringComparison.InvariantCultureIgnoreCase))
            {
                for (var i = 0; i < selectedItems.GetCount(); i++)
                {
                    var folderGUID2 = (selectedItems.Get(i) as IULB_Item).GetFolderGUID();
                    if (!string.Equals(folderGUID2, folderGUID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return null;
                    }
                }
            }

            var vaultFlagSet = new TEDMS_VaultFlagSet(new[] { default(TEDMS_VaultFlag) });
            var foldersByGUID = IEDMS_VaultHelper.GetFoldersByGUID(selectedItemVault, folderGUID, recursiveSearch, vaultFlagSet, null, null);
            // The first folder is taken only when the async result is present and reports success.
            if (foldersByGUID != null && IEDM_AsyncBasicResultHelper.GetResult(foldersByGUID).GetSuccess())
            {
                iulb_Folder = foldersByGUID.GetFirstFolder();
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and the method returns null.
            Logger.Debug(ex);
        }

        return iulb_Folder;
    }

    protected virtual string AspectSummaryName => string.Empty;

    private void TrySetRevisionDetailsFrame(IExternalRevisionDetailsFrame value)
    {
        try
        {
            // A window whose frame is not an IRevisionDetailsFrame yields null; if the call
            // throws, the earlier frame stays in place.
            revisionDetailsFrame = value?.Internal_GetRevisionDetailsFrame() as IRevisionDetailsFrame;
        }
        catch (Exception e)
        {
            Logger.Debug(e);
        }
    }

    public virtual void NotifyItemsDeleted(List<string> itemGuids)
    {
    }
}
