/*
 * A user control whose tab contents are chosen by a nested template selector that looks templates
 * up in the control's own Resources. After loading, it runs LoadedCommand when its data context is
 * a RevisionAllDetailsViewModel and does nothing for any other or null context.
 */
namespace VaultExplorer.Common.Wpf.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;

    /// <summary>
    /// Support class for the <see cref="RevisionAllDetailsView" /> view which
    /// should display details about a particular <see cref="Revision" /> item.
    /// </summary>
    public partial class RevisionAllDetailsView : UserControl
    {
        public RevisionAllDetailsView()
        {
            this.InitializeComponent();
            // Created after InitializeComponent so the Resources dictionary it keeps already holds
            // the templates declared in the XAML.
            this.TabContentTemplateSelector = new AspectItemTemplateSelector(this);
        }

        public DataTemplateSelector TabContentTemplateSelector { get; }

        private void OnLoaded(object sender, RoutedEventArgs e) =>
            (this.DataContext as ViewModels.RevisionAllDetailsViewModel)?.LoadedCommand.Execute(null);

        private class AspectItemTemplateSelector : DataTemplateSelector
        {
            private readonly ResourceDictionary resources;

            internal AspectItemTemplateSelector(UserControl control)
            {
                this.resources = control.Resources;
            }

            /// <summary>
            /// Tries a resource keyed by the item's short type name first, without namespace, then
            /// an implicit DataTemplateKey for that exact type; base types are not searched, and a
            /// null item or a miss yields null.
            /// </summary>
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                var typeName = item?.GetType().Name;
                var template = typeName != null && this.resources.Contains(typeName) ? (DataTemplate)this.resources[typeName] : null;

                if (template == null && item != null)
                {
                    var dataTemplateKey = new DataTemplateKey(item.GetType());
                    template = this.resources.Contains(dataTemplateKey) ? (DataTemplate)this.resources[dataTemplateKey] : null;
                }

                return template;
            }
        }
    }
}
