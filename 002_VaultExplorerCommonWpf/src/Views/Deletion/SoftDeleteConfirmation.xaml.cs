using Altium.Controls.Wpf;
using VaultExplorer.Common.Wpf.ViewModels.Deletion.Item;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VaultExplorer.Common.Wpf.Views.Deletion;

/// <summary>
/// Interaktionslogik für SoftDeleteConfirmation.xaml
/// </summary>
public partial class SoftDeleteConfirmation : Altium.Controls.Wpf.Window
{
    public SoftDeleteConfirmation()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Gets and sets if the confirmation is large or has more than 2 item groups
    /// </summary>
    public bool IsLargeWindow
    {
        get { return (bool)GetValue(IsLargeWindowProperty); }
        set { SetValue(IsLargeWindowProperty, value); }
    }

    /// <summary>
    /// Gets or sets the height of the item panel
    /// </summary>
    public double ItemsPanelHeight
    {
        get { return (double)GetValue(ItemsPanelHeightProperty); }
        set { SetValue(ItemsPanelHeightProperty, value); }
    }



    /// <summary>
    /// Handles the loaded event
    /// </summary>
    private void DialogContentPresenter_OnLoaded(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Handles the closed event
    /// </summary>
    private void DialogContentPresenter_OnClosed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Handles the is visible changed event
    /// </summary>
    private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The window grows or shrinks by a fixed 152 from its current ActualHeight, according to
        // the border's Visibility. Any resize the user made in between is kept and the 152 is
        // applied on top of it.
        if (RelatedItemsBorder.Visibility == Visibility.Visible)
        {
            Height = ActualHeight + 152;
        }
        else
        {
            Height = ActualHeight - 152;
        }
    }

    /// <summary>
    /// Handles the size changed event
    /// </summary>
    private void RelatedItemsBorder_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
    }

    /// <summary>
    /// Shows or hides the related items
    /// </summary>
    private void ShowRelatedItemsButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (DataContext is SoftDeleteConfirmationModel model)
        {
            model.IsShowRelatedItems = !model.IsShowRelatedItems;
        }
    }

    /// <summary>
    /// Handles the Ok button is clicked
    /// </summary>
    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        // This makes ShowDialog return true to the caller. Closing the window any other way makes
        // ShowDialog return false.
        DialogResult = true;
        Close();
    }

    /// <summary>
    /// Handles the data context changed event
    /// </summary>
    private void SoftDeleteConfirmation_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (DataContext is SoftDeleteConfirmationModel model)
        {
            const int defaultHeight = 262; //main content have fixed size width and height (change it with caution)
            const int defaultItemsPanelHeight = 52; // default

            // Up to two groups fit the default layout. Each further pair of groups adds one
            // 24-unit row to both the window and the items row.
            if (model.ItemGroups.Count > 2) //The extended window should show a max of two items per line
            {
                const int heightOffset = 24; //24
                // An odd count rounds up to a full row: 3 groups give ceil(1 / 2.0) * 24 = 24, and
                // 5 groups give ceil(3 / 2.0) * 24 = 48.
                double contentHeightOffset = Math.Ceiling((model.ItemGroups.Count - 2) / 2.0) * heightOffset;

                // With 5 groups the window becomes 262 + 48 = 310 high and the items row 52 + 48 =
                // 100 high.
                Height = defaultHeight + contentHeightOffset;

                double dialogContentHeight = defaultItemsPanelHeight + contentHeightOffset;
                ItemsRow.Height = new GridLength(dialogContentHeight);
                // With 3 groups the panel is 52 + 24 - 24 - 6 = 46, which is less than the default
                // 52.
                ItemsPanelHeight = dialogContentHeight - heightOffset - 6; //2 item tiles plus the scroll bar
                IsLargeWindow = true;
            }
            else
            {
                Height = defaultHeight;
                ItemsRow.Height = new GridLength(defaultItemsPanelHeight);
                ItemsPanelHeight = defaultItemsPanelHeight;
            }
        }
    }

    public static readonly DependencyProperty IsLargeWindowProperty =
        DependencyProperty.Register(nameof(IsLargeWindow), typeof(bool), typeof(SoftDeleteConfirmation));

    public static readonly DependencyProperty ItemsPanelHeightProperty =
        DependencyProperty.Register(nameof(ItemsPanelHeight), typeof(double), typeof(SoftDeleteConfirmation));
}
