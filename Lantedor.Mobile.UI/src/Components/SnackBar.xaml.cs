/*
 * Bindable snack bar view that slides in and out by translating itself vertically, driven by its
 * two-way IsOpen property. Setting IsOpen calls Open or Close through IsOpenChanged. Close waits
 * for the slide-out to finish before it hides the view and clears IsOpen. An open counter shared
 * by Open and Close lets an Open that starts during that animation cancel the pending hide.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using System;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Components;
public partial class SnackBar : ContentView
{
    #region declarations
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SnackBar));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SnackBar));
    public static readonly BindableProperty CommandTextColorProperty = BindableProperty.Create(nameof(CommandTextColor), typeof(Color), typeof(SnackBar));
    /// <summary>
    /// The default label is read from the resource lookup once, when the static fields initialize.
    /// </summary>
    public static readonly BindableProperty CommandTextProperty = BindableProperty.Create(nameof(CommandText), typeof(string), typeof(SnackBar), ResourcesProvider.GetString("STE_LABEL_DISMISS", false));
    public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(SnackBar));
    /// <summary>
    /// Read from Application.Current when the type is first used, so the application resources must
    /// already hold ForegroundColor at that point.
    /// </summary>
    public static readonly BindableProperty MessageTextColorProperty = BindableProperty.Create(nameof(MessageTextColor), typeof(Color), typeof(SnackBar), (Color)Microsoft.Maui.Controls.Application.Current.Resources["ForegroundColor"]);
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(float), typeof(SnackBar), 0.0f);
    public static readonly BindableProperty CommandBackGroundColorProperty = BindableProperty.Create(nameof(CommandBackGroundColor), typeof(Color), typeof(SnackBar), Colors.Transparent);
    /// <summary>
    /// TwoWay, so a close from inside the view (the button, or the end of Close) pushes false back
    /// to a bound source.
    /// </summary>
    public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SnackBar), false, BindingMode.TwoWay, propertyChanged: IsOpenChanged);
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SnackBar));
    /// <summary>
    /// Static and reassigned by each constructor, so every instance and the static callback log
    /// through the most recently resolved logger.
    /// </summary>
    private static ILogger _logger;
    /// <summary>
    /// Bumped by every Open and compared by Close before and after its animation. Example: Close
    /// captures 3, Open runs mid-slide and makes it 4, so Close returns and the bar stays visible.
    /// </summary>
    private int _openCount;

    private static void IsOpenChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            if (bindable != null && newValue != null)
            {
                var snackBar = (SnackBar)bindable;

                // Reads the property rather than newValue; both hold the new state at this point.
                if (snackBar.IsOpen)
                {
                    snackBar.Open(snackBar.Message);
                }
                else
                {
                    snackBar.Close();
                }
            }
        }
        catch (Exception ex)
        {
            // Since Open and Close are async void, only exceptions thrown before their first await
            // reach this handler.
            _logger.LogError(ex, $"An error has occurred setting snackBar state from {oldValue} to {newValue}");
        }
    }

    #endregion

    #region properties, methods

    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }

    public object CommandParameter
    {
        get { return GetValue(CommandParameterProperty); }
        set { SetValue(CommandParameterProperty, value); }
    }

    public Color CommandTextColor
    {
        get { return (Color)GetValue(CommandTextColorProperty); }
        set { SetValue(CommandTextColorProperty, value); }
    }

    public string Message
    {
        get { return (string)GetValue(MessageProperty); }
        set { SetValue(MessageProperty, value); }
    }

    public string CommandText
    {
        get { return (string)GetValue(CommandTextProperty); }
        set { SetValue(CommandTextProperty, value); }
    }

    public float FontSize
    {
        get { return (float)GetValue(FontSizeProperty); }
        set { SetValue(FontSizeProperty, value); }
    }

    public Color MessageTextColor
    {
        get { return (Color)GetValue(MessageTextColorProperty); }
        set { SetValue(MessageTextColorProperty, value); }
    }

    public Color CommandBackGroundColor
    {
        get { return (Color)GetValue(CommandBackGroundColorProperty); }
        set { SetValue(CommandBackGroundColorProperty, value); }
    }

    public bool IsOpen
    {
        get { return (bool)GetValue(IsOpenProperty); }
        set { SetValue(IsOpenProperty, value); }
    }

    /// <summary>
    /// Duration of both the slide-in and the slide-out animations.
    /// </summary>
    public uint AnimationDurationInMS { get; set; } = 250;

    public SnackBar()
    {
        // Starts hidden; only Open makes it visible.
        IsVisible = false;
        InitializeComponent();
        _logger = InstanceResolver.Resolve<ILogger>();
    }

    public string FontFamily
    {
        get { return (string)GetValue(FontFamilyProperty); }
        set { SetValue(FontFamilyProperty, value); }
    }


    public async void Close()
    {
        var openCount = _openCount;
        // Slides the view 50 units down from its layout position before hiding it.
        await this.TranslateTo(0, 50, AnimationDurationInMS);
        // An Open() that started while the bar was sliding out takes precedence.
        if (openCount != _openCount)
        {
            return;
        }
        IsVisible = false;
        // Reached through IsOpen turning false, this changes nothing; when Close is called
        // directly while IsOpen is true, it raises IsOpenChanged and runs Close once more.
        IsOpen = false;
    }

    public async void Open(string message)
    {
        // Invalidates any Close that is still animating.
        _openCount++;
        IsVisible = true;
        // Moves the view back to its layout position.
        await this.TranslateTo(0, 0, AnimationDurationInMS);
    }

    private void OnButtonClicked(object sender, EventArgs e)
    {
        // Clearing IsOpen raises IsOpenChanged, which runs Close and its animation on the main
        // thread.
        Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
        {
            IsOpen = false;
        });
    }
    #endregion
}
