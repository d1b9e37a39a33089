using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace VaultExplorer.Common.Wpf.Classes
{
    public partial class GridViewCommandParameter<TView>
    {
        /// <summary>
        /// Finds the view the event came from (the element itself, its grid's view or an ancestor)
        /// and takes the pointer position relative to it. Without a view both positions stay null.
        /// </summary>
        protected GridViewCommandParameter(RoutedEventArgs args) : base(args)
        {
            Source = FindView(args.Source) ?? FindView(args.OriginalSource);
            if (Source == null)
            {
                return;
            }

            ClientPosition = args switch
            {
                MouseEventArgs mouse => mouse.GetPosition(Source),
                DragEventArgs drag => drag.GetPosition(Source),
                _ => Mouse.GetPosition(Source),
            };
            ScreenPosition = PresentationSource.FromVisual(Source) != null ? Source.PointToScreen(ClientPosition.Value) : null;
        }

        private static TView FindView(object source)
        {
            for (var element = source as DependencyObject; element != null;
                 element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element))
            {
                if (element is TView view)
                {
                    return view;
                }
                if (element is GridControl grid && grid.View is TView gridView)
                {
                    return gridView;
                }
            }
            return null;
        }
    }
}
