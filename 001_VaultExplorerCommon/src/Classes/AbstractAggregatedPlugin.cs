/*
 * Base for a plugin shown as a tab inside an aggregator. Priority, ID, tree node name and folder
 * image are read through to the aggregator on each access, while the tab name is copied once at
 * construction. Subclasses supply selection and state handling and report completion through
 * RaiseExecutionFinished, which fires OnFinishExecution; the remaining hooks are empty virtuals.
 */
using DXP;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using VaultExplorer.Common.Enums;
using VaultExplorer.Common.EventArguments;
using VaultExplorer.Common.Interfaces;
using VaultExplorer.Common.Interfaces.DynamicButtons;
using VaultExplorer.Common.Interfaces.UI;

namespace VaultExplorer.Common.Classes
{
    public abstract class AbstractAggregatedPlugin : AbstractMainTabModel, IAggregatedPlugin
    { 
        public AbstractAggregatedPlugin(IAggregatorPlugin aggregator)
        {
            // Both header sub-models come from initializers in AbstractMainTabModel, so they
            // already exist when this body runs.
            FolderDetailsHeader.IsVisible = true;
            PluginHeader.IsVisible = true;
            Aggregator = aggregator;
            // The name is copied only here, unlike the read-through properties below; the
            // aggregator must be non-null because it is read at this point.
            DisplayNameTab = Aggregator.DisplayNameTab;
        }

        public event EventHandler<ResultsEventArgs> OnFinishExecution;

        public IAggregatorPlugin Aggregator { get; }

        public abstract IInterfaceList GetSelectedItems();

        public abstract IInterfaceList GetSelectedRevisions();

        public abstract IULB_Item GetSelectedItem();

        public abstract IULB_ItemRevision GetSelectedRevision();

        public bool IsModal { get; protected set; } = default;

        public int Priority => Aggregator.Priority;

        public string AggregatorID => Aggregator.ID;

        public string DisplayNameTreeNode => Aggregator.DisplayNameTreeNode;

        public object ImageVirtualFolder => Aggregator.ImageVirtualFolder;

        public virtual void SetupButtons(ReadOnlyCollection<IButtonDescriptor> headerButtons)
        {
        } 
        
        public virtual void Deactivate(bool isDisabled) { }

        public virtual void Initialize(IEDMS_Vault vault, IPathNavigator breadcrumbControl, object arg, bool isModal)
        {
            // Overrides should call this base method so that IsModal keeps reflecting the caller's
            // choice.
            IsModal = isModal;
        }

        public virtual void ValidatePath(BreadcrumbValidationEventArgs e)
        {
        }

        public abstract void SetState(IEDMS_Vault vault, object arg);

        protected void RaiseExecutionFinished(ResultsEventArgs e)
        {
            // The null-conditional call makes raising the event with no subscribers a no-op.
            OnFinishExecution?.Invoke(this, e);
        }

        public virtual void LoadUserDefinedSettings(IEDM_AsyncContext context)
        { 
        }

        public virtual void SaveUserDefinedSettings(IEDM_AsyncContext context)
        {
        }
    }
} 
