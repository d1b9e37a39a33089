// Stand-in for Blend's System.Windows.Interactivity: a behaviour is attached to an element when it
// is added to the element's collection from Interaction.GetBehaviors.
using System.Collections.Generic;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        private readonly Type associatedType;

        protected Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to an element.");
            if (!associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"The behavior needs a {associatedType.Name}, not a {dependencyObject.GetType().Name}.");
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public sealed class BehaviorCollection
    {
        private readonly DependencyObject owner;
        private readonly List<Behavior> behaviors = new List<Behavior>();

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        public void Add(Behavior behavior)
        {
            behavior.Attach(owner);
            behaviors.Add(behavior);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        /// <summary>The element's behaviours, created on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
