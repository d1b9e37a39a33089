/*
 * Acts as the frame that external callers query for the current vault, folder, browse options and
 * selection, while holding no selection logic of its own. Each selection getter first raises a
 * matching event so a subscriber can fill the Selected* property, then returns whatever that
 * property holds. A handler therefore has to assign the property before it returns. Notifications
 * passed in are re-raised as OnTransmitToManager or OnTransmitToSubscribers events, and the two
 * factories built in the constructor are reached either directly or through forwarding create
 * methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Managers;

namespace VaultExplorer.Common.Entities.SDK.FolderEntities;

[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class FolderDetailsFrame : SupportService, IFolderDetailsFrame, INotificationTransmiter, IReleasedItemForm_ModalAction_FactoriesAccessible
{
    /// <summary>
    /// Raised by TransmitToSubscribers with the received notification wrapped in the event
    /// argument.
    /// </summary>
    public event EventHandler<TransmitToSubscribersEventArg> OnTransmitToSubscribers;

    /// <summary>
    /// Raised by TransmitToManager with the same argument shape as OnTransmitToSubscribers.
    /// </summary>
    public event EventHandler<TransmitToSubscribersEventArg> OnTransmitToManager;

    /// <summary>
    /// Raised before the transport set is returned, so a handler can update BrowseItemsOptionSet
    /// first.
    /// </summary>
    public event EventHandler OnGetBrowseData;

    public event EventHandler OnGetSelectedItem;

    public event EventHandler OnGetSelectedRevision;

    public event EventHandler OnGetSelectedItems;

    public event EventHandler OnGetSelectedItemRevisions;

    /// <summary>
    /// Stays null until an OnGetSelectedItem handler sets it, and keeps its last value between
    /// calls because nothing resets it.
    /// </summary>
    public object SelectedItem { get; set; } = default;

    public object SelectedRevision { get; set; } = default;

    public object SelectedItems { get; set; } = default;

    public object SelectedItemRevisions { get; set; } = default;
    
    /// <summary>
    /// Created once per frame; the same instances are returned by the factory getters and used by
    /// the forwarding create methods.
    /// </summary>
    private readonly Factories.ModalActionFactory modalActionFactory;

    private readonly Factories.ReleasedItemFormFactory releasedItemFormFactory;

    public FolderDetailsFrame()
    {
        // Constructing the released-item factory does not load its server module; that happens on
        // the first form request.
        this.modalActionFactory = new Factories.ModalActionFactory();
        this.releasedItemFormFactory = new Factories.ReleasedItemFormFactory();
    }

    [DispId(3489)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void TransmitToManager(
        object argNotification)
    {
        // With no subscriber, the null-conditional invoke drops the notification silently.
        OnTransmitToManager?.Invoke(
            this, new TransmitToSubscribersEventArg
            {
                Notification = argNotification
            });
    }

    [DispId(3490)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void TransmitToSubscribers(
        object argNotification)
    {
        Logger.Debug("FolderDetailsFrame:  TransmitToSubscribers");
        OnTransmitToSubscribers?.Invoke(
            this, new TransmitToSubscribersEventArg
            {
                Notification = argNotification
            });
    }

    [DispId(3491)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetNotificationManager(
        object argNotificationManager)
    {
        Logger.Debug("FolderDetailsFrame:  SetNotificationManager");
    }

    #region ---  IFolderDetailsFrame  ---

    /// <summary>
    /// The vault and folder are stored as untyped objects exactly as the setters receive them, and
    /// the getters return those same references.
    /// </summary>
    private object vault;

    private object folder;

    /// <summary>
    /// Stays null until BrowseItemsOptionSet is first assigned, and is rebuilt only when that set
    /// changes.
    /// </summary>
    private DXP.TransportSet transportSet;

    private DXP.TBrowseItemsOptionSet browseItemsOptionSet;
    
    [DispId(3607)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetCurrentVault(object argValue) => this.vault = argValue;

    [DispId(3608)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentVault() => this.vault;
    
    public TBrowseItemsOptionSet BrowseItemsOptionSet
    {
        get => this.browseItemsOptionSet;
        set
        {
            // An equal set skips the rebuild; the first assignment always rebuilds because the
            // field starts null.
            if (this.browseItemsOptionSet == null || !this.browseItemsOptionSet.SetEquals(value))
            {
                this.browseItemsOptionSet = value;
                // Packs the option set into a bit mask sized to the enum's value count, and that mask
                // is what the transport set carries.
                var simpleSet = SetHelper<TBrowseItemsOption>.GetSetMask(this.browseItemsOptionSet, Enum.GetValues(typeof(TBrowseItemsOption)).Length);
                this.transportSet = new TransportSet(simpleSet);
            }
        }
    }

    [DispId(3609)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetCurrentFolder(object argValue) => this.folder = argValue;

    [DispId(3610)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentFolder() => this.folder;

    /// <summary>
    /// Stored and returned as given, including null; it starts null until SetContentTypeFilter is
    /// called.
    /// </summary>
    private string contentType;

    [DispId(3611)]
    public void SetContentTypeFilter(string argValue)
    {
        this.contentType = argValue;
        Logger.Debug("FolderDetailsFrame:  SetContentTypeFilter: " + argValue);
    }

    [DispId(3612)]
    public string GetContentTypeFilter()
    {
        Logger.Debug("FolderDetailsFrame:  GetContentTypeFilter: " + this.contentType);
        return this.contentType;
    }

    /// <summary>
    /// Placing is allowed from construction until SetAllowPlace(false) is called.
    /// </summary>
    private bool allowPlace = true;

    [DispId(3613)]
    public void SetAllowPlace(bool argValue)
    {
        Logger.Debug("FolderDetailsFrame:  SetAllowPlace " + this.allowPlace);
        this.allowPlace = argValue;
    }

    [DispId(3614)]
    public virtual bool GetAllowPlace()
    {
        Logger.Trace("FolderDetailsFrame:  GetAllowPlace " + this.allowPlace);
        return this.allowPlace;
    }

    [DispId(3615)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ITransportSet Internal_GetBrowseItemsOption()
    {
        // A handler may assign BrowseItemsOptionSet here, which rebuilds transportSet before it is
        // returned below.
        OnGetBrowseData?.Invoke(this, EventArgs.Empty);
        return this.transportSet;
    }

    [DispId(3616)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentItem()
    {
        Logger.Debug("FolderDetailsFrame:  Internal_GetCurrentItem");
        OnGetSelectedItem?.Invoke(this, EventArgs.Empty);
        return this.SelectedItem;
    }

    [DispId(3617)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentRevision()
    {
        Logger.Debug("FolderDetailsFrame:  Internal_GetCurrentRevision");
        OnGetSelectedRevision?.Invoke(this, EventArgs.Empty);
        return this.SelectedRevision;
    }

    [DispId(3618)]
    public void ShowFolderAspect(string argAspectName)
    {
        Logger.Debug("FolderDetailsFrame:  ShowFolderAspect");
    }
    
    /// <summary>
    /// Forwards to the released-item factory.
    /// </summary>
    [DispId(3619)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_CreateReleasedItemForm(int argFormType, object argVault)
        => this.releasedItemFormFactory.CreateReleasedItemForm(argFormType, argVault);

    /// <summary>
    /// Calls the factory's public virtual method directly, bypassing the factory's logging dispatch
    /// entry.
    /// </summary>
    [DispId(3620)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_CreateFolderModalAction(int argActionType, object argVault, string argOriginalFolderGUID, object argList)
        => this.modalActionFactory.CreateFolderModalAction(argActionType, argVault, argOriginalFolderGUID, argList);

    #endregion

    #region ---  IVaultExplorerFrame  ---

    [DispId(3638)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentItems()
    {
        Logger.Debug("FolderDetailsFrame:  Internal_GetCurrentItems");
        // This is the same raise-then-read pattern as the single-item getters, applied to the
        // multi-selection.
        OnGetSelectedItems?.Invoke(this, EventArgs.Empty);
        return this.SelectedItems;
    }

    [DispId(3639)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetCurrentItemRevisions()
    {
        Logger.Debug("FolderDetailsFrame:  Internal_GetCurrentItemRevisions");
        OnGetSelectedItemRevisions?.Invoke(this, EventArgs.Empty);
        return this.SelectedItemRevisions;
    }

    #endregion

    #region --- IReleasedItemForm_ModalAction_FactoriesAccessible ---

    /// <inheritdoc cref="IReleasedItemForm_ModalAction_FactoriesAccessible.Internal_GetReleasedItemFormFactory"/>
    [DispId(3499)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetReleasedItemFormFactory() => this.releasedItemFormFactory;

    /// <inheritdoc cref="IReleasedItemForm_ModalAction_FactoriesAccessible.Internal_GetModalActionFactory"/>
    [DispId(3500)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Internal_GetModalActionFactory() => this.modalActionFactory;

    #endregion

    /// <summary>
    /// Answers true for either name added here, as well as for any name the base supports.
    /// </summary>
    protected override bool SupportsServiceImpl(string argServiceName) =>
        base.SupportsServiceImpl(argServiceName)
        || argServiceName == "FolderDetailsFrame"
        || argServiceName == "ReleasedItemForm_ModalAction_FactoriesAccessible";
}
