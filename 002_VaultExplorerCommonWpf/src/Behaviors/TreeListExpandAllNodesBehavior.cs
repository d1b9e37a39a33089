/*
 * Keeps a TreeListView fully expanded. All nodes are expanded when the behavior attaches and
 * whenever a new items source is set. If the source raises collection changes, a Reset
 * notification expands everything again. The collection hook moves from the old source to the new
 * one on each source change and is removed on detach.
 */
using System.Collections.Specialized;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.UI.Interactivity;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// Behavior to expand all tree items if the items source is set or its collection is reset
/// </summary>
public class TreeListExpandAllNodesBehavior : Behavior<TreeListView>
{
    protected sealed override void OnAttached()
    {
        base.OnAttached();
        // Handles the source that is already set at attach time, which ItemsSourceChanged will not
        // report.
        AttachItemsCollectionChangedHandler(AssociatedObject.DataControl.ItemsSource);
        AssociatedObject.DataControl.ItemsSourceChanged += OnItemsSourceChanged;
    }

    protected sealed override void OnDetaching()
    {
        DetachItemsCollectionChangedHandler(AssociatedObject.DataControl.ItemsSource);
        AssociatedObject.DataControl.ItemsSourceChanged -= OnItemsSourceChanged;
        base.OnDetaching();
    }

    private void OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
    {
        // The old source is unhooked first, so one collection never holds two subscriptions from
        // this behavior.
        DetachItemsCollectionChangedHandler(e.OldItemsSource);
        AttachItemsCollectionChangedHandler(e.NewItemsSource);
    }

    private void AttachItemsCollectionChangedHandler(object itemsSource)
    {
        // Every source is expanded once; only sources that raise collection changes are hooked.
        if (itemsSource is INotifyCollectionChanged incc)
        {
            incc.CollectionChanged += OnItemsCollectionChanged;
        }

        AssociatedObject.ExpandAllNodes();
    }

    private void DetachItemsCollectionChangedHandler(object itemsSource)
    {
        if (itemsSource is INotifyCollectionChanged incc)
        {
            incc.CollectionChanged -= OnItemsCollectionChanged;
        }
    }

    private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Only Reset expands again; added, removed or moved items leave the expansion state as it
        // is.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            AssociatedObject.ExpandAllNodes();
        }
    }
}
