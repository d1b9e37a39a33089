/*
 * Turns a TextBox into a shortcut recorder. Every key press is swallowed, and the box text is
 * replaced with the held modifiers and the key, formatted by WPF's invariant key converters as,
 * for example, "Ctrl+Shift+A". Delete and Backspace clear the text. The AcceptKeys flags choose
 * which key kinds are written, and CanAcceptModifierOnlyKeys controls whether a key pressed with
 * no modifier is ignored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;
using VaultExplorer.Common.Wpf.Properties;
using Key = System.Windows.Input.Key;
using Keyboard = System.Windows.Input.Keyboard;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace VaultExplorer.Common.Wpf.Behaviors;

/// <summary>
/// Behavior for build shortcut keys for ShortCutKeys source property of KeyMap class in AltiumSDK
/// </summary>
public class ShortCutKeyBehavior : Behavior<TextBox>
{
    /// <summary>
    /// Modifier keys pressed on their own produce no text.
    /// </summary>
    private readonly Key[] ignoringKeys;
    private readonly ModifierKeysConverter modifiersConverter;
    private readonly KeyConverter keysConverter;

    public ShortCutKeyBehavior()
    {
        // A modifier pressed alone is not a shortcut yet.
        ignoringKeys = [Key.LeftCtrl, Key.RightCtrl, Key.LeftShift, Key.RightShift, Key.LeftAlt, Key.RightAlt, Key.LWin, Key.RWin];
        modifiersConverter = new ModifierKeysConverter();
        keysConverter = new KeyConverter();
    }

    /// <summary>
    /// Defaults to true, under which a key without any held modifier is ignored.
    /// </summary>
    public static readonly DependencyProperty CanAcceptModifierOnlyKeysProperty =
        DependencyProperty.Register(
            nameof(CanAcceptModifierOnlyKeys),
            typeof(bool),
            typeof(ShortCutKeyBehavior),
            new PropertyMetadata(true));

    /// <summary>
    /// Defaults to accepting letters, digits and keys with longer names.
    /// </summary>
    public static readonly DependencyProperty AcceptKeysProperty =
        DependencyProperty.Register(
            nameof(AcceptKeys),
            typeof(AcceptShortCutKeys),
            typeof(ShortCutKeyBehavior),
            new PropertyMetadata(AcceptShortCutKeys.CharacterKeys | AcceptShortCutKeys.NumericKeys | AcceptShortCutKeys.ExternalKey));

    public bool CanAcceptModifierOnlyKeys
    {
        get => (bool)GetValue(CanAcceptModifierOnlyKeysProperty);
        set => SetValue(CanAcceptModifierOnlyKeysProperty, value);
    }

    public AcceptShortCutKeys AcceptKeys
    {
        get => (AcceptShortCutKeys)GetValue(AcceptKeysProperty);
        set => SetValue(AcceptKeysProperty, value);
    }

    protected sealed override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
    }

    protected sealed override void OnDetaching()
    {
        AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        base.OnDetaching();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Marked handled before any check, so no key press, even a rejected one, reaches the
        // TextBox as typed input.
        e.Handled = true;

        // These two keys clear the box, so they can never be recorded as shortcuts themselves.
        if (e.Key == Key.Delete || e.Key == Key.Back) 
        {
            AssociatedObject.Text = string.Empty;
            return;
        }

        // With Alt held, WPF reports Key.System and puts the real key in SystemKey; Alt+F gives
        // System here and F in SystemKey.
        var currentKey = e.Key == Key.System ? e.SystemKey : e.Key;
        if (ignoringKeys.Contains(currentKey))
        {
            return;
        }

        // When the property is true, a bare key is skipped; when it is false, bare keys fall
        // through and can be recorded without modifiers.
        if (CanAcceptModifierOnlyKeys && Keyboard.Modifiers == ModifierKeys.None)
        {
           return;
        }

        // With no modifiers held, the modifier text is empty and only the key name is written.
        var modifierKeysText = modifiersConverter.ConvertToInvariantString(Keyboard.Modifiers);
        var keyText = keysConverter.ConvertToInvariantString(currentKey);

        // The three checks exclude each other: a one-character digit, a one-character letter, or a
        // longer name such as F5. A key that fits no enabled kind leaves the text unchanged.
        if (AcceptKeys.HasFlag(AcceptShortCutKeys.NumericKeys)
            && keyText.Length == 1 && char.IsDigit(keyText[0]))
        {
            AssociatedObject.Text = CreateString(modifierKeysText, keyText);
        }

        if (AcceptKeys.HasFlag(AcceptShortCutKeys.CharacterKeys) 
            && keyText.Length == 1 && char.IsLetter(keyText[0]))
        {
            AssociatedObject.Text = CreateString(modifierKeysText, keyText);
        }

        if (AcceptKeys.HasFlag(AcceptShortCutKeys.ExternalKey) && 
            keyText.Length > 1)
        {
            AssociatedObject.Text = CreateString(modifierKeysText, keyText);
        }
    }

    /// <summary>
    /// Joins with "+", and omits the prefix when the modifier text is null or empty.
    /// </summary>
    private string CreateString(string modifiersKeysText, string keyText)
    {
        return !string.IsNullOrEmpty(modifiersKeysText) ?
            modifiersKeysText + "+" + keyText :
            keyText;
    }
}
