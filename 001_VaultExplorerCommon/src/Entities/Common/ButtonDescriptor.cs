using Altium.Controls.Wpf;
using System;
using VaultExplorer.Common.Interfaces.DynamicButtons;

namespace VaultExplorer.Common.Entities.Common
{
    public class ButtonDescriptor : NotifyPropertyChangedBase, IButtonDescriptor
    {
        /// <summary>
        /// Gets or sets the unique button ID
        /// </summary>
        public string Id { get; set; }

        string caption;
        /// <summary>
        /// Gets or sets the button caption
        /// </summary>
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                // The name string must stay equal to the property name for bindings to refresh.
                Set<string>(ref caption, value, "Caption");

            }
        }


        /// <summary>
        /// Gets or sets the click handler
        /// </summary>
        public EventHandler ClickHandler { get; set; }

        /// <summary>
        /// Gets or sets the visibility handler
        /// </summary>
        public IsVisibleButtonHandler IsVisibleHandler { get; set; }
         
        /// <summary>
        /// Creates a clone of the current instance
        /// </summary>
        /// <returns>The cloned instance</returns>
        public IButtonDescriptor Clone()
        {
            // Shallow copy: the clone shares the click and visibility delegates and the current
            // OnCaptionChanged subscribers with this instance.
            return this.MemberwiseClone() as IButtonDescriptor;
        }

        public event EventHandler OnCaptionChanged;

        /// <summary>
        /// Caption's setter never raises OnCaptionChanged; it fires only here, with the caller's
        /// sender rather than this, and does nothing when there are no subscribers.
        /// </summary>
        public void TriggerEvent(object sender)
        {
            OnCaptionChanged?.Invoke(sender, EventArgs.Empty);
        }
    }
}
