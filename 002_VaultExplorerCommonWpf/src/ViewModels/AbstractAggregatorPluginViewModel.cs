using Altium.Controls.Wpf;
using DXP;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Interfaces.UI;
using VaultExplorer.Common.Managers;
using VaultExplorer.Common.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DM = DXP;

namespace VaultExplorer.Common.Wpf.ViewModels;

/// <summary>
/// Base class for aggregator plugins.
/// </summary>
public abstract class AbstractAggregatorPluginViewModel : NotifyPropertyChangedBase, IAggregatorPluginEx
{
    /// <summary>
    /// A const is inlined at compile time, so derived classes in other assemblies keep the old
    /// value until they are rebuilt.
    /// </summary>
    protected const bool DeepDiagnosticsOn = false;

    #region Private fields

    private string displayNameTab;
    private string displayNameTreeNode;
    private string aggregatorId;
    private System.Drawing.Bitmap imageVirtualFolder;
    private int priority;

    #endregion

    #region IAggregatorPlugin implementation

    /// <inheritdoc/>
    public string DisplayNameTab
    {
        get => displayNameTab;
        protected set => Set(ref displayNameTab, value);
    }

    /// <inheritdoc/>
    public string DisplayNameTreeNode
    {
        get => displayNameTreeNode;
        protected set => Set(ref displayNameTreeNode, value);
    }

    /// <inheritdoc/>
    public string ID
    {
        get => aggregatorId;
        protected set => Set(ref aggregatorId, value);
    }

    /// <inheritdoc/>
    public System.Drawing.Bitmap ImageVirtualFolder
    {
        get => imageVirtualFolder;
        protected set => Set(ref imageVirtualFolder, value);
    }

    /// <inheritdoc/>
    public int Priority
    {
        get => priority;
        protected set => Set(ref priority, value);
    }

    /// <inheritdoc/>
    public event EventHandler<ResultsEventArgs> OnFinishExecution;

    /// <inheritdoc/>
    public virtual void SetupButtons(string id, ReadOnlyCollection<IButtonDescriptor> headerButtons)
    {
        const bool deepDiagnostics = DeepDiagnosticsOn;
        Logger.DebugIf(deepDiagnostics, $"{GetType().Name}.SetupButtons({id}, #{headerButtons?.Count})");
        // An id with no matching child plugin is silently ignored. The same holds for every
        // routing method in this region.
        GetAggregatedPlugin(id)?.SetupButtons(headerButtons);
    }

    /// <inheritdoc/>
    public virtual void LoadUserDefinedSettings(string id, IEDM_AsyncContext context)
    {
        GetAggregatedPlugin(id)?.LoadUserDefinedSettings(context);
    }

    /// <inheritdoc/>
    public virtual void SaveUserDefinedSettings(string id, IEDM_AsyncContext context)
    {
        GetAggregatedPlugin(id)?.SaveUserDefinedSettings(context);
    }

    /// <inheritdoc/>
    public virtual void Deactivate(string id, bool isDisabled)
    {
        Logger.DebugIf(DeepDiagnosticsOn, $"{GetType().Name}.Deactivate({id}, {isDisabled})");
        GetAggregatedPlugin(id)?.Deactivate(isDisabled);
    }

    /// <summary>
    /// This is an explicit implementation, so it is reachable only through IAggregatorPlugin. The
    /// aggregator supplies no header or main control of its own and always returns null.
    /// </summary>
    UserControl IAggregatorPlugin.GetHeaderControl(string id)
    {
        return null;
    }

    UserControl IAggregatorPlugin.GetMainControl(string id)
    {
        return null;
    }

    /// <inheritdoc/>
    public IULB_Item GetSelectedItem(string id)
    {
        return GetAggregatedPlugin(id)?.GetSelectedItem();
    }

    /// <inheritdoc/>
    public IInterfaceList GetSelectedItems(string id)
    {
        return GetAggregatedPlugin(id)?.GetSelectedItems();
    }

    /// <inheritdoc/>
    public IULB_ItemRevision GetSelectedRevision(string id)
    {
        return GetAggregatedPlugin(id)?.GetSelectedRevision();
    }

    /// <inheritdoc/>
    public IInterfaceList GetSelectedRevisions(string id)
    {
        return GetAggregatedPlugin(id)?.GetSelectedRevisions();
    }

    /// <inheritdoc/>
    public virtual void Initialize(DM.IEDMS_Vault vault, UserControl breadcrumbControl, object arg, string id)
    {
        const bool deepDiagnostics = DeepDiagnosticsOn;
        Logger.DebugIf(deepDiagnostics, $"{GetType().Name}.Initialize(vlt:{vault?.GetHRID()}, {arg}, {id})");

        // The last argument is true only for the raw id "GridView", compared before any composite
        // conversion. A breadcrumb control that is not an IPathNavigator is passed on as null.
        GetAggregatedPlugin(id)?.Initialize(vault, breadcrumbControl as IPathNavigator, arg, id == nameof(PresentersNames.GridView));
    }

    /// <inheritdoc/>
    public virtual void Initialize(DM.IEDMS_Vault vault, IPathNavigator breadcrumbControl, object arg,
        string id, bool isModal, string contentTypeFilter)
    {
        GetAggregatedPlugin(id)?.Initialize(vault, breadcrumbControl, arg, isModal);
    }

    /// <inheritdoc/>
    public virtual bool SetState(DM.IEDMS_Vault vault, object arg, string id)
    {
        const bool deepDiagnostics = DeepDiagnosticsOn; //set it false in release!
        Logger.DebugIf(deepDiagnostics, $"{GetType().Name}.SetState(vlt:{vault?.GetHRID()}, {arg}, {id})");
        var plugin = GetAggregatedPlugin(id);
        plugin?.SetState(vault, arg);
        // The return value reports whether a child plugin was found, not whether its SetState
        // changed anything.
        return plugin != null;
    }

    /// <inheritdoc/>
    public virtual void ValidatePath(BreadcrumbValidationEventArgs validationArgs, string id)
    {
        Logger.DebugIf(DeepDiagnosticsOn, $"{GetType().Name}.ValidatePath({validationArgs}, {id})");
        GetAggregatedPlugin(id)?.ValidatePath(validationArgs);
    }

    /// <summary>
    /// Raises <see cref="OnFinishExecution"/> event.
    /// </summary>
    /// <param name="args">Not null event arguments to pass to <see cref="OnFinishExecution"/> event</param>
    public void RaiseExecutionFinished(ResultsEventArgs args)
    {
        // When there are no subscribers, nothing is raised.
        OnFinishExecution?.Invoke(this, args);
    }

    #endregion

    /// <summary>
    /// Gets a plugin by its composite identifier.
    /// </summary>
    /// <param name="id">Composite identifier from <see cref="ConvertToAggregatedPluginId"/>.</param>
    /// <returns><c>null</c>, if there is no aggregated child plugin with specified <paramref name="id"/>.</returns>
    public IAggregatedPlugin GetAggregatedPlugin(string id)
    {
        id = ConvertToAggregatedPluginId(id);

        // Stored plugin IDs are compared with the composite form, so a child plugin is found only
        // if its own ID equals that form.
        return models.FirstOrDefault(i => i.ID == id);
    }

    /// <summary>
    /// Gets an assert monitor.
    /// </summary>
    protected BusyMonitor AssertMonitor { get; } = new();

    /// <summary>
    /// a list of child plugins to aggregate.
    /// </summary>
    private readonly List<IAggregatedPlugin> models = new();

    /// <summary>
    /// Adds a plugin, if it is missing in <see cref="models"/>.
    /// </summary>
    /// <param name="plugin">The plugin to add. The plugin should have a unique identifier.</param>
    protected void AddPlugin(IAggregatedPlugin plugin)
    {
        using (AssertMonitor.DeclareBusyBlock())
        {
            // The duplicate check converts plugin.ID the same way a lookup does. A plugin whose ID
            // matches one already present is dropped, so the first one added wins.
            if (GetAggregatedPlugin(plugin.ID) == null)
            {
                models.Add(plugin);
            }
        }
    }

    /// <summary>
    /// Gets composite identifier for aggregated plugin.
    /// </summary>
    protected string ConvertToAggregatedPluginId(string id)
    {
        // Ids that already start with the aggregator's ID and "_" are left as they are, so
        // converting twice gives the same result. With ID "Agg", "GridView" becomes
        // "Agg_GridView", and "Agg_GridView" stays unchanged. A null id passes through.
        if (id != null && !id.StartsWith(aggregatorId + "_", StringComparison.Ordinal))
        {
            id = aggregatorId + "_" + id;
        }

        return id;
    }
}
