/*
 * Adds Android behaviour to the GenEntry control on top of the stock entry handler: an all-caps
 * input filter driven by AutoCapitalize, a white underline tint, and focus-driven keyboard
 * handling. ConnectHandler records the application's current soft-input adjust mode and subscribes
 * to the entry's Completed, Focused and Unfocused events, and DisconnectHandler clears that record
 * and unsubscribes. On focus the window switches to Resize and on unfocus it goes back to the
 * recorded mode. The parent translation is updated on every focus change.
 */
using System;
using System.Linq;
using AndroidX.AppCompat.Widget;
using Android.Text;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Application = Microsoft.Maui.Controls.Application;

namespace Lantedor.Mobile.UI.Handlers;

public partial class GenEntryHandler : EntryHandler
{
    public GenEntryHandler() : this(null!) { }

    private IPlatformElementConfiguration<Microsoft.Maui.Controls.PlatformConfiguration.Android, Application>? PlatformApplication =>
        Application.Current?.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>();

    /// <summary>
    /// Builds on the base entry Mapper, so every stock entry property is still mapped, and adds
    /// only AutoCapitalize.
    /// </summary>
    public static readonly PropertyMapper<GenEntry, GenEntryHandler> GenEntryPropertyMapper =
        new(Mapper)
        {
            [nameof(GenEntry.AutoCapitalize)] = MapAutoCapitalize,
        };

    /// <summary>
    /// Null means no mode was captured, either because the handler is disconnected or because
    /// Application.Current was null at connect time, and OnFocusChanged then leaves the window mode
    /// alone.
    /// </summary>
    private WindowSoftInputModeAdjust? _adjustModeInUse;

    protected override void ConnectHandler(AppCompatEditText entry)
    {
        // Runs first so PlatformView exists before SetLineColor reads its background.
        base.ConnectHandler(entry);

        // Plain Entry views get no event wiring, no recorded mode and no line tint.
        if (VirtualView is not GenEntry genEntry) return;

        // Store original soft input mode state, so it can be restored when the entry loses focus.
        _adjustModeInUse = PlatformApplication?.GetWindowSoftInputModeAdjust();

        genEntry.Completed += OnCompleted;
        genEntry.Focused += OnFocus;
        genEntry.Unfocused += OnUnfocused;

        SetLineColor();
    }

    protected override void DisconnectHandler(AppCompatEditText platformView)
    {
        base.DisconnectHandler(platformView);

        // Mirrors ConnectHandler, so only GenEntry views have handlers to detach.
        if (VirtualView is not GenEntry genEntry) return;

        // Forget original soft input mode state.
        _adjustModeInUse = null;

        genEntry.Completed -= OnCompleted;
        genEntry.Focused -= OnFocus;
        genEntry.Unfocused -= OnUnfocused;
    }

    public static void MapAutoCapitalize(GenEntryHandler handler, GenEntry entry)
    {
        if (entry.AutoCapitalize)
        {
            // A null filter array is treated as empty. Each call with AutoCapitalize on appends
            // one more InputFilterAllCaps to the filters already set.
            handler.PlatformView.SetFilters(
                (handler.PlatformView.GetFilters() ?? Array.Empty<IInputFilter>())
                    .Append(new InputFilterAllCaps()).ToArray());
        }
        else
        {
            var filters = handler.PlatformView.GetFilters();
            if (filters == null) return;
            // Removes every InputFilterAllCaps and keeps all other filters in their order.
            handler.PlatformView
                .SetFilters(filters.Where(filter => filter is not InputFilterAllCaps).ToArray());
        }
    }

    private void SetLineColor()
    {
        var background = PlatformView.Background;
        if (background == null) return;

        var lineColor = Microsoft.Maui.Graphics.Colors.White.ToPlatform();
        // SrcAtop tints only the drawable's opaque pixels, so the underline turns white while
        // transparent areas stay clear.
        background.SetColorFilter(lineColor, FilterMode.SrcAtop);
    }

    private void OnCompleted(object? sender, EventArgs e)
    {
        // With ReturnType Next the entry keeps focus. Any other return type unfocuses it, which
        // raises Unfocused and restores the keyboard mode.
        if (VirtualView.ReturnType != Microsoft.Maui.ReturnType.Next)
        {
            VirtualView.Unfocus();
        }
    }

    private void OnFocus(object? sender, Microsoft.Maui.Controls.FocusEventArgs e)
    {
        OnFocusChanged(true);
    }

    private void OnUnfocused(object? sender, Microsoft.Maui.Controls.FocusEventArgs e)
    {
        OnFocusChanged(false);
    }

    private void OnFocusChanged(bool isFocused)
    {
        if (VirtualView is not GenEntry genEntry) return;

        // Both conditions must hold. If no original mode was recorded, switching to Resize is
        // skipped because there would be nothing to restore afterwards.
        if (genEntry.KeyboardAdjustResize && _adjustModeInUse != null)
        {
            // Toggle soft input mode to "Resize" when the entry is focused so the container view is resized avoiding the keyboard.
            // Restore original soft input mode when the entry loses focus.
            // Update touches: https://github.com/dotnet/maui/issues/4191#issuecomment-2037288145
            PlatformApplication?.UseWindowSoftInputModeAdjust(isFocused
                ? WindowSoftInputModeAdjust.Resize
                : _adjustModeInUse.Value);
        }

        // If parent translation is enabled, translate it when the keyboard is opened or closed.
        genEntry.UpdateParentTranslationY(isFocused);
    }
}
