/*
 * Code-behind for a window defined wholly in markup.
 */
using Altium.Controls.Wpf;

namespace VaultExplorer.Common.Wpf.Views.Deletion;

public partial class SummaryDeletionResultWindow : Window  
{
    public SummaryDeletionResultWindow()
    {
        // Builds the window's markup-defined content.
        InitializeComponent();
    }

    }
