using System;

namespace VaultExplorer.Common.Interfaces.DynamicButtons
{
    /// <summary>
    /// A header button that a plug-in adds: id, caption, click and visibility handlers.
    /// </summary>
    public interface IButtonDescriptor
    {
        string Id { get; set; }

        string Caption { get; set; }

        EventHandler ClickHandler { get; set; }

        IsVisibleButtonHandler IsVisibleHandler { get; set; }

        IButtonDescriptor Clone();

        event EventHandler OnCaptionChanged;

        void TriggerEvent(object sender);
    }
}
