/*
 * Android editor renderer that removes the native background and ties keyboard behaviour to focus.
 * When an ExtendedEditor is attached, completing input drops focus. Focus changes switch the
 * window's soft-input mode between resize and pan, but only if the editor sets
 * KeyboardAdjustResize. Handlers are removed from the previous element first, so a reused renderer
 * does not react to both elements.
 */
using Android.Views;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Renderers;

public sealed class ExtendedEditorRenderer : EditorRenderer
{
    #region Variables

    private IApplicationContextProvider _applicationContextProvider;

    #endregion

    #region Constructors

    public ExtendedEditorRenderer(Android.Content.Context context)
        : base(context)
    {
        // Resolved once per renderer. It is used only when focus changes, to reach the current
        // activity's window.
        _applicationContextProvider =
            InstanceResolver.Resolve<IApplicationContextProvider>()!;
    }

    #endregion

    #region Methods

    protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
    {
        base.OnElementChanged(e);
        var oldEntry = e.OldElement;

        if (oldEntry != null)
        {
            oldEntry.Completed -= OnCompleted;
            UnsubscribeFocusChange(oldEntry);
        }

        // Plain Editor elements get no handlers, because only ExtendedEditor carries the settings
        // those handlers read.
        if (Control == null || e.NewElement is not ExtendedEditor editor)
            return;

        editor.Completed += OnCompleted;
        Control.Background = null;

        SubscribeFocusChange(editor);
    }

    #region Private methods

    private void OnFocused(object sender, Microsoft.Maui.Controls.FocusEventArgs e)
    {
        OnFocusChanged(true);
    }

    private void OnUnfocused(object sender, Microsoft.Maui.Controls.FocusEventArgs e)
    {
        OnFocusChanged(false);
    }

    private void OnCompleted(object sender, EventArgs e)
    {
        Element?.Unfocus();
    }

    private void SubscribeFocusChange(Editor entry)
    {
        if (entry == null)
            return;

        entry.Focused += OnFocused;
        entry.Unfocused += OnUnfocused;
    }

    private void UnsubscribeFocusChange(Editor entry)
    {
        if (entry == null)
            return;

        entry.Focused -= OnFocused;
        entry.Unfocused -= OnUnfocused;
    }

    private void OnFocusChanged(bool isFocused)
    {
        if (Element is not ExtendedEditor editor)
            return;

        if (editor.KeyboardAdjustResize)
        {
            // A focused editor resizes the window around the keyboard. On blur the mode goes back
            // to pan.
            _applicationContextProvider.Activity.Window?.SetSoftInputMode(
                isFocused ? SoftInput.AdjustResize : SoftInput.AdjustPan
            );
        }
    }

    #endregion

    #endregion
}
