/*
 * Lets a bound ICustomSortHandler decide the order of TreeListView rows per column. For each
 * comparison the handler gets both nodes' contents, the column's field name and an ascending flag.
 * Its result is used only when it reports the pair as handled; otherwise the view's own sorting
 * applies.
 */
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using VaultExplorer.Common.Wpf.Interfaces;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid.TreeList;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// Behavior for TreeListView that implements custom sorting by ICompareValues interface.
/// </summary>
public class TreeListCustomSortBehavior : Behavior<TreeListView>
{
    /// <summary>
    /// Bound from outside; its change callback refreshes the grid's data.
    /// </summary>
    public static readonly DependencyProperty CustomSortHandlerProperty = 
        DependencyProperty.Register(
            nameof(CustomSortHandler), 
            typeof(ICustomSortHandler),
            typeof(TreeListCustomSortBehavior),
            new FrameworkPropertyMetadata(CustomSortHandlerChanged));

    public ICustomSortHandler CustomSortHandler
    {
        get => (ICustomSortHandler)GetValue(CustomSortHandlerProperty);
        set => SetValue(CustomSortHandlerProperty, value);
    }

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.CustomColumnSort += OnCustomColumnSort;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
        base.OnDetaching();
    }

    private void OnCustomColumnSort(object sender, TreeListCustomColumnSortEventArgs e)
    {
        var customHandler = CustomSortHandler;
        // With no handler set, every comparison is left to the default sort.
        if (customHandler is not null)
        {
            var value1 = e.Node1.Content;
            var value2 = e.Node2.Content;
            // Any order other than Descending, including none, is passed as ascending.
            var asc = e.SortOrder != ColumnSortOrder.Descending;
            // The out result is applied only when Handled returns true.
            if (customHandler.Handled(value1, value2, e.Column.FieldName, asc, out var res))
            {
                e.Result = res;
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Re-sorting is forced whenever the handler changes, cleared included, so existing rows follow
    /// it.
    /// </summary>
    private static void CustomSortHandlerChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
        // The callback is static, so the view is found through the behavior; before attach there
        // is no view and nothing is refreshed.
        var view = (o as TreeListCustomSortBehavior)?.AssociatedObject;
        if (view != null)
        {
            view.DataControl.RefreshData();
        }
    }
}
