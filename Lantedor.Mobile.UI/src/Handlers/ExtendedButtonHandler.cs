/*
 * Adds a separate disabled text colour, a line limit and a way back to the default colour to the
 * Android Material button. ConnectHandler saves the platform's original text colours and applies
 * MaxLines once. After that, the mapper drives colour: TextColor changes apply only while the
 * button is enabled, IsEnabled changes reapply whichever colour fits, and DisabledTextColor
 * updates a private style that is shown only while disabled. Every path ends in UpdateTextColor.
 */
using Android.Content.Res;
using Android.Text;
using Android.Views;
using Google.Android.Material.Button;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Debug = System.Diagnostics.Debug;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedButtonHandler : ButtonHandler
{
    /// <summary>
    /// Holds the disabled colour as an ITextStyle so the platform UpdateTextColor extension can
    /// apply it; it stays black until DisabledTextColor is first mapped.
    /// </summary>
    private readonly ButtonStyle _disabledTextButtonStyle = new();
    private ColorStateList? _defaultTextColors;

    /// <summary>
    /// Built from the base Mapper, so every stock button mapping is kept and the custom property is
    /// added on top.
    /// </summary>
    private static readonly PropertyMapper<ExtendedButton, ExtendedButtonHandler> PropertyMapper = new(Mapper)
    {
        ["DisabledTextColor"] = MapDisabledTextColor
    };

    public ExtendedButtonHandler() : base(PropertyMapper)
    {
    }

    static ExtendedButtonHandler()
    {
        // This replaces the TextColor mapping rather than appending to it, so the stock colour
        // update no longer runs on its own; previousMethod is passed in but never called.
        PropertyMapper.ModifyMapping(nameof(ExtendedButton.TextColor), MapTextColor);
        PropertyMapper.AppendToMapping(
            nameof(ExtendedButton.Padding), MapPadding);
        PropertyMapper.AppendToMapping(
            nameof(ExtendedButton.Margin), MapMargin);
        PropertyMapper.AppendToMapping(
            nameof(ExtendedButton.IsEnabled), MapIsEnabled);
    }

    public static void MapDisabledTextColor(ExtendedButtonHandler handler, ExtendedButton view)
    {
        handler.SetDisabledColor(view);
        if (view.IsEnabled)
        {
            return;
        }

        UpdateTextColor(handler, view);
    }

    public static void MapIsEnabled(ExtendedButtonHandler handler, ExtendedButton view)
    {
        UpdateTextColor(handler, view);
    }

    public static void MapTextColor(ExtendedButtonHandler handler, ExtendedButton view,
        Action<IElementHandler, IElement>? previousMethod)
    {
        if (!view.IsEnabled)
        {
            return;
        }

        UpdateTextColor(handler, view);
    }

    private void SetDisabledColor(ExtendedButton view)
    {
        _disabledTextButtonStyle.TextColor = view.DisabledTextColor;
    }

    protected override void ConnectHandler(MaterialButton platformView)
    {
        base.ConnectHandler(platformView);
        // Captured after base setup so that UpdateTextColor can fall back to these colours
        // whenever TextColor is null.
        _defaultTextColors = platformView.TextColors;

        if (VirtualView is ExtendedButton button)
        {
            int buttonMaxLines = button.MaxLines;
            // A value of -1 leaves the platform line count alone. For example, MaxLines 1 sets one
            // line without an ellipsis, while MaxLines 3 sets three lines and truncates at the
            // end.
            if (buttonMaxLines != -1)
            {
                platformView.SetMaxLines(buttonMaxLines);
            }

            if (buttonMaxLines > 1)
            {
                platformView.Ellipsize = TextUtils.TruncateAt.End;
            }

            UpdateTextColor(button);
        }
    }

    public static void MapMargin(ExtendedButtonHandler handler, ExtendedButton view)
    {
    }

    #region Private Methods

    private void UpdateTextColor(ExtendedButton view) => UpdateTextColor(this, view);

    private static void UpdateTextColor(ExtendedButtonHandler handler, ExtendedButton view)
    {
        if (view.IsEnabled)
        {
            // A null TextColor restores the platform's default colour.
            if (view.TextColor is null)
            {
                if (handler._defaultTextColors is { } defaultColors)
                {
                    handler.PlatformView.SetTextColor(defaultColors);
                }

                return;
            }

            handler.PlatformView.UpdateTextColor(view);
        }
        else
        {
            // The disabled style takes priority, even when the view has its own TextColor set.
            handler.PlatformView.UpdateTextColor(handler._disabledTextButtonStyle);
        }
    }

    #endregion //Private Methods

    #region HelperClass

    private class ButtonStyle : ITextStyle
    {
        public Font Font { get; set; }
        public double CharacterSpacing { get; set; }
        public Color TextColor { get; set; } = Colors.Black;
    }

    #endregion //HelperClass
}
