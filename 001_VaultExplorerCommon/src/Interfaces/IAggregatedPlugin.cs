#region

using System;
using System.Collections.ObjectModel;
using DXP;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Interfaces.UI;

#endregion

namespace VaultExplorer.Common.Interfaces;

/// <summary>
///     Interface of a plug-in hosted by an aggregator.
/// </summary>
public interface IAggregatedPlugin
{
    #region Properties

    /// <summary>
    ///     ID of the aggregated plugin.
    /// </summary>
    public string ID { get; }

    /// <summary>
    ///     Reference to the aggregator that this is referring to.
    /// </summary>
    public IAggregatorPlugin? Aggregator { get; }

    /// <summary>
    ///     Image that is represented folder for this plug-in.
    /// </summary>
    public object? ImageVirtualFolder { get; }

    /// <summary>
    ///     Event that is signaled for finish execution.
    /// </summary>
    public event EventHandler<ResultsEventArgs> OnFinishExecution;

    /// <summary>
    /// View for the main header area; may be null.
    /// </summary>
    public IView? MainHeaderPluginView { get; }
    /// <summary>
    /// View for the main tab; may be null.
    /// </summary>
    public IView? MainTabView { get; }

    #endregion

    /// <summary>
    ///     Get all selected revision.
    /// </summary>
    public IInterfaceList? GetSelectedRevisions();

    /// <summary>
    ///     Get current selected revision.
    /// </summary>
    /// <returns>
    ///     Return a reference to Altium SDK interface object.
    /// </returns>
    public IULB_ItemRevision? GetSelectedRevision();

    /// <summary>
    ///     Get current selected item.
    /// </summary>
    /// <returns>
    ///     Return a reference to Altium SDK interface object.
    /// </returns>
    public IULB_Item? GetSelectedItem();

    /// <summary>
    ///     Get all current selected items.
    /// </summary>
    /// <returns>
    ///     Return a reference to Altium SDK interface object.
    /// </returns>
    public IInterfaceList? GetSelectedItems();

    /// <summary>
    /// Binds the plug-in to a vault and a breadcrumb navigator; arg is optional and may be null.
    /// </summary>
    public void Initialize(IEDMS_Vault vault, IPathNavigator breadcrumb, object? arg, bool isModal);

    public void Deactivate(bool isDisabled);

    /// <summary>
    /// Updates state for the given vault; arg may be null, as in Initialize.
    /// </summary>
    public void SetState(IEDMS_Vault vault, object? arg);

    /// <summary>
    /// Checks a breadcrumb path using the supplied validation event arguments.
    /// </summary>
    public void ValidatePath(BreadcrumbValidationEventArgs breadcrumbValidationEventArgs);

    /// <summary>
    /// Header buttons arrive read-only, so the plug-in cannot add or remove entries.
    /// </summary>
    public void SetupButtons(ReadOnlyCollection<IButtonDescriptor> headerButtons);

    public void LoadUserDefinedSettings(IEDM_AsyncContext context);

    public void SaveUserDefinedSettings(IEDM_AsyncContext context);
}
