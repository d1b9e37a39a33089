// Stand-in for the DevExpress MVVM behaviour base (namespace DevExpress.Mvvm.UI.Interactivity):
// an object that is attached to one element and told when it is attached and detached.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>The element the behaviour is attached to; null while detached.</summary>
        public T AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }
}
