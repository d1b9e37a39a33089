// Stand-in for Blend's System.Windows.Interactivity: each element's behaviours, from
// Interaction.GetBehaviors. The one behaviour the project adds does nothing when attached, so the
// stand-in only keeps the list.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
    }

    public sealed class BehaviorCollection : Collection<Behavior>
    {
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("Behaviors", typeof(BehaviorCollection), typeof(Interaction));

        /// <summary>The element's behaviours, created on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
