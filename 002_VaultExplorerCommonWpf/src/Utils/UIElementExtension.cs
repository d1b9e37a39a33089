using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VaultExplorer.Common.Wpf.Utils
{
    /// <summary>
    /// Detaches or focuses elements by walking the visual tree rather than the logical tree.
    /// </summary>
    public static class UIElementExtension
    {
        /// <summary>
        /// Make sure element has no parent container; i.e. is ready for inserting in a new container
        /// </summary>
        /// <param name="element">element to operate with</param>
        /// <returns></returns>
        public static UIElement EnsureNoParent(this UIElement element)
        {
            if (element != null)
            {
                // Only the visual parent is checked, so an element whose parent is purely logical
                // is returned unchanged.
                DependencyObject parent = VisualTreeHelper.GetParent(element);
                // A null parent means the element can already be inserted elsewhere.
                if (parent == null) // no parent or parent is not visual element
                    return element;

                // try known types of containers
                if (parent is ContentControl parentContentControl)
                    RemoveChild(parentContentControl);
                else if (parent is ContentPresenter parentContentPresenter)
                {
                    if (LogicalTreeHelper.GetParent(element) is ContentControl logicalContentControl)
                        RemoveChild(logicalContentControl);
                    RemoveChild(parentContentPresenter);
                }
                else if (parent is Decorator parentDecorator)
                    RemoveChild(parentDecorator);
                else if (parent is Panel parentPanel)
                    RemoveChild(parentPanel, element);
            }

            // Containers of other types keep the child, so the caller may still get an element
            // that has a parent.
            return element;
        }

        /// <summary>
        /// Check if an immediate (direct) child can receive the focus, and focus the element if true (1st occurrence only).
        /// </summary>
        /// <param name="element">element that is a container with children.</param>
        /// <returns>True if the element has been focused, false otherwise.</returns>
        public static bool TryFocusDirectChild(this UIElement element)
        {
            // Only direct visual children are checked, never deeper descendants.
            IList<DependencyObject> children = [.. Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(element)).Select(i => VisualTreeHelper.GetChild(element, i))];
            IEnumerable<IInputElement> focusCandidates = children.OfType<IInputElement>();
            // Focus stops at the first focusable child that accepts it; any later candidate is
            // never tried.
            IInputElement focusedElement = focusCandidates.FirstOrDefault(el => el.Focusable && el.Focus());
            return focusedElement != null;
        }

        private static void RemoveChild(ContentControl parent)
        {
            // Clearing Content also detaches any other content the control held, not just this
            // element.
            parent.Content = null;
        }

        private static void RemoveChild(ContentPresenter parent)
        {
            parent.Content = null;
        }

        private static void RemoveChild(Decorator parent)
        {
            parent.Child = null;
        }

        private static void RemoveChild(Panel parent, UIElement element)
        {
            parent.Children.Remove(element);
        }
    }
}
