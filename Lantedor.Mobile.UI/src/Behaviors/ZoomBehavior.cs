/*
 * Adds double-tap, pinch and pan zooming to the attached view by writing its Scale, TranslationX/Y
 * and AnchorX/Y directly, and copies the resulting zoom level into the bindable Scale property. On
 * attach it resolves a command builder and creates a debouncer, then registers gesture commands on
 * the multi-tap, pinch and pan effects; on detach it clears those commands and disposes both
 * helpers. A pinch moves the anchor to the pinch origin and lets the scale overshoot slightly past
 * MinZoom and MaxZoom, then snaps back to the limits when the gesture ends. After a pinch ends,
 * pan and pinch input is ignored until EnableGesture, the callback handed to the debouncer, runs.
 * When IsPanAndZoomEnabled is false, the pan command is attached only while Scale is above 1.
 */
using System;
using System.Runtime.CompilerServices;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI.Effects;
using Graphics = Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Behaviors;

public class ZoomBehavior : BehaviorBase<View>
{
    /// <summary>
    /// Target scale for a double-tap zoom-in; defaults to 2.
    /// </summary>
    public static readonly BindableProperty AutoZoomScaleProperty = BindableProperty.Create(
        "AutoZoomScale",
        typeof(double),
        typeof(ZoomBehavior),
        2d,
        BindingMode.TwoWay);

    /// <summary>
    /// Defaults to false, so ApplyEffects registers null commands until it is set;
    /// OnPropertyChanged reapplies the effects whenever it changes.
    /// </summary>
    public static readonly BindableProperty IsZoomableProperty = BindableProperty.Create(
        "IsZoomable",
        typeof(bool),
        typeof(ZoomBehavior),
        false,
        BindingMode.TwoWay);

    /// <summary>
    /// When true the pan command stays attached; when false ApplyPanOrZoomEffect adds or removes it
    /// according to Scale after each zoom ends.
    /// </summary>
    public static readonly BindableProperty IsPanAndZoomEnabledProperty = BindableProperty.Create(
        "IsPanAndZoomEnabled",
        typeof(bool),
        typeof(ZoomBehavior),
        true,
        BindingMode.TwoWay);

    /// <summary>
    /// Defaults to 25; a pinch may reach MaxZoom + 0.5 and EndPinch animates back down to MaxZoom.
    /// </summary>
    public static readonly BindableProperty MaxZoomProperty = BindableProperty.Create(
        "MaxZoom",
        typeof(double),
        typeof(ZoomBehavior),
        25d,
        BindingMode.TwoWay);

    /// <summary>
    /// Defaults to 1; a pinch may reach MinZoom - 0.2 and EndPinch animates back up to MinZoom.
    /// </summary>
    public static readonly BindableProperty MinZoomProperty = BindableProperty.Create(
        "MinZoom",
        typeof(double),
        typeof(ZoomBehavior),
        1d,
        BindingMode.TwoWay);

    /// <summary>
    /// Set at the end of each double-tap animation, on every pinch step and when a pinch snaps
    /// back; ApplyPanOrZoomEffect reads this rather than the view's own scale.
    /// </summary>
    public static readonly BindableProperty ScaleProperty = BindableProperty.Create(
        "Scale",
        typeof(double),
        typeof(ZoomBehavior),
        1d,
        BindingMode.TwoWay);

    /// <summary>
    /// Set to false when a pinch completes or is canceled; HandlePan and HandlePinch return early
    /// until EnableGesture sets it back.
    /// </summary>
    private bool _gestureEnabled = true;

    private ICommandBuilder? _commandBuilder;
    private Debouncer? _gestureDebouncer;

    /// <summary>
    /// Holds the scaled cumulative pan offset from the last Running update so Pan can turn the
    /// gesture's running total into a per-update increment; reset to 0 on Started.
    /// </summary>
    private double _previousTotalX;

    private double _previousTotalY;

    /// <summary>
    /// Records whether ApplyPanOrZoomEffect has attached the pan command, so repeated calls neither
    /// register it twice nor clear it twice; it starts false.
    /// </summary>
    private bool _hasPanEffect;

    public double AutoZoomScale
    {
        get => (double)GetValue(AutoZoomScaleProperty);
        set => SetValue(AutoZoomScaleProperty, value);
    }

    public bool IsZoomable
    {
        get => (bool)GetValue(IsZoomableProperty);
        set => SetValue(IsZoomableProperty, value);
    }

    public bool IsPanAndZoomEnabled
    {
        get => (bool)GetValue(IsPanAndZoomEnabledProperty);
        set => SetValue(IsPanAndZoomEnabledProperty, value);
    }

    public double MaxZoom
    {
        get => (double)GetValue(MaxZoomProperty);
        set => SetValue(MaxZoomProperty, value);
    }

    public double MinZoom
    {
        get => (double)GetValue(MinZoomProperty);
        set => SetValue(MinZoomProperty, value);
    }

    public double Scale
    {
        get => (double)GetValue(ScaleProperty);
        set => SetValue(ScaleProperty, value);
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);

        // Resolved before ApplyEffects because every gesture command is built through it; if it
        // resolves to null, the null-conditional calls register null commands.
        _commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();
        _gestureDebouncer = new Debouncer(true, EnableGesture, 250, 500);

        // AssociatedObject is already set by the base call, so the commands can be attached here.
        ApplyEffects();

        IDeviceDisplayInfoService? displayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
        if (displayInfoService != null)
        {
            displayInfoService.DisplayInfoChanged += OnDisplayInfoChanged;
        }
    }

    protected override void OnDetachingFrom(View bindable)
    {
        base.OnDetachingFrom(bindable);

        // Clears every gesture command before the builder that created them is disposed.
        MultiTapEffect.SetDoubleTapCommand(bindable, null);
        PanEffect.SetPanUpdatedCommand(bindable, null);
        PinchEffect.SetPinchUpdatedCommand(bindable, null);

        _commandBuilder?.Dispose();
        _commandBuilder = null;

        _gestureDebouncer?.Cancel();
        _gestureDebouncer?.Dispose();
        _gestureDebouncer = null;

        // Resolved again so the same handler can be removed from the service it was added to.
        IDeviceDisplayInfoService? displayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
        if (displayInfoService != null)
        {
            displayInfoService.DisplayInfoChanged -= OnDisplayInfoChanged;
        }
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == IsZoomableProperty.PropertyName)
        {
            ApplyEffects();
        }
    }

    private void OnHandleDoubleTap(TouchArgs args)
    {
        if (!IsZoomable)
        {
            return;
        }

        // Works as a toggle: any scale above MinZoom animates back out, otherwise the view zooms
        // in around the tapped point.
        if (AssociatedObject.Scale > MinZoom)
        {
            AutoZoomOut();
        }
        else
        {
            AutoZoomInOn(args.Position);
        }
    }

    private void AutoZoomOut()
    {
        var animation = new Animation();

        var scaleAnimation = new Animation(
            scale =>
            {
                AssociatedObject.Scale = scale;
            },
            AssociatedObject.Scale,
            MinZoom,
            Easing.CubicInOut);

        var translateXAnimation = new Animation(
            translateX =>
            {
                AssociatedObject.TranslationX = translateX;
            },
            AssociatedObject.TranslationX,
            0,
            Easing.CubicInOut);

        var translateYAnimation = new Animation(
            translateY =>
            {
                AssociatedObject.TranslationY = translateY;
            },
            AssociatedObject.TranslationY,
            0,
            Easing.CubicInOut);

        // All three tracks span the full 0 to 1 range, so scale and both translations animate
        // together.
        animation.Add(0, 1, scaleAnimation);
        animation.Add(0, 1, translateXAnimation);
        animation.Add(0, 1, translateYAnimation);
        // Runs under the name "ZoomOut" at 16 ms per frame for 250 ms; the finished callback runs
        // after the tracks end.
        animation.Commit(
            AssociatedObject,
            "ZoomOut",
            16,
            250,
            finished: (value, canceled) =>
            {
                // Recenters the anchor so the next zoom or pinch starts from the middle of the
                // view.
                AssociatedObject.AnchorX = AssociatedObject.AnchorY = 0.5;
                Scale = MinZoom;
                if (!IsPanAndZoomEnabled)
                    ApplyPanOrZoomEffect();
            });
    }

    private void AutoZoomInOn(Graphics.Point center)
    {
        // Offset of the tap from the view's center; for example, a width of 400 and a tap at X =
        // 300 give deltaX = 100, so TranslationX animates to -100.
        var deltaX = center.X - AssociatedObject.Width / 2;
        var deltaY = center.Y - AssociatedObject.Height / 2;

        var animation = new Animation();

        var scaleAnimation = new Animation(
            scale =>
            {
                AssociatedObject.Scale = scale;
            },
            AssociatedObject.Scale,
            AutoZoomScale,
            Easing.CubicInOut);

        var translateXAnimation = new Animation(
            translateX =>
            {
                AssociatedObject.TranslationX = translateX;
            },
            AssociatedObject.TranslationX,
            -deltaX,
            Easing.CubicInOut);

        var translateYAnimation = new Animation(
            translateY =>
            {
                AssociatedObject.TranslationY = translateY;
            },
            AssociatedObject.TranslationY,
            -deltaY,
            Easing.CubicInOut);

        animation.Add(0, 1, scaleAnimation);
        animation.Add(0, 1, translateXAnimation);
        animation.Add(0, 1, translateYAnimation);
        animation.Commit(
            AssociatedObject,
            "ZoomIn",
            16,
            250,
            finished: (value, canceled) =>
            {
                Scale = AutoZoomScale;
                if (!IsPanAndZoomEnabled)
                    ApplyPanOrZoomEffect();
            });
    }

    private void HandlePan(PanUpdatedEventArgs e)
    {
        if (!IsZoomable || !_gestureEnabled)
        {
            return;
        }

        // TotalX and TotalY restart from zero for each gesture, so the stored totals are cleared
        // on Started to keep the first increment correct.
        switch (e.StatusType)
        {
            case Microsoft.Maui.GestureStatus.Started:
                _previousTotalX = 0;
                _previousTotalY = 0;
                break;
            case Microsoft.Maui.GestureStatus.Running:
                Pan(e.TotalX, e.TotalY);
                break;
            case Microsoft.Maui.GestureStatus.Completed:
                break;
            case Microsoft.Maui.GestureStatus.Canceled:
                break;
        }
    }

    private void Pan(double deltaX, double deltaY)
    {
        // The offset is multiplied by the current scale; at scale 2, TotalX moving from 10 to 15
        // gives totals 20 and 30, so 10 is added to TranslationX.
        var totalX = AssociatedObject.Scale * deltaX;
        var totalY = AssociatedObject.Scale * deltaY;

        var x = totalX - _previousTotalX;
        var y = totalY - _previousTotalY;

        _previousTotalX = totalX;
        _previousTotalY = totalY;

        // The allowed range is half the extra width on each side, shifted by the anchor; at scale
        // 2, width 400 and anchor 0.5 it is -200 to 200, and with anchor 0.25 the offset of -100
        // makes it -300 to 100.
        var boundX = (AssociatedObject.Scale - 1) / 2;
        var translateX = Clamp(AssociatedObject.TranslationX + x, -boundX * AssociatedObject.Width + ((AssociatedObject.AnchorX - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Width), (boundX * AssociatedObject.Width) + ((AssociatedObject.AnchorX - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Width));

        var boundY = (AssociatedObject.Scale - 1) / 2;
        var translateY = Clamp(AssociatedObject.TranslationY + y, -boundY * AssociatedObject.Height + ((AssociatedObject.AnchorY - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Height), (boundY * AssociatedObject.Height) + ((AssociatedObject.AnchorY - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Height));

        AssociatedObject.TranslationX = translateX;
        AssociatedObject.TranslationY = translateY;
    }

    private void HandlePinch(PinchGestureUpdatedEventArgs e)
    {
        if (!IsZoomable || !_gestureEnabled)
        {
            return;
        }

        switch (e.Status)
        {
            case Microsoft.Maui.GestureStatus.Started:
                ConvertAnchorPoint(e.ScaleOrigin);
                break;
            case Microsoft.Maui.GestureStatus.Running:
                Pinch(e.Scale, e.ScaleOrigin);
                break;
            case Microsoft.Maui.GestureStatus.Completed:
            case Microsoft.Maui.GestureStatus.Canceled:
                // Blocks further pan and pinch handling until the debouncer re-enables it, so
                // updates that arrive right after the pinch ends are dropped while EndPinch snaps
                // the scale.
                TemporarilyDisableGestures();
                EndPinch();
                break;
        }
    }

    /// <summary>
    /// Treats the pinch origin as a relative point, in the same space as AnchorX/Y, and moves the
    /// anchor there, adjusting the translation by the anchor shift times the extra scale; at anchor
    /// 0.5, origin 0.75, scale 2 and width 400 it adds 100 to TranslationX, and at scale 1 only the
    /// anchor moves.
    /// </summary>
    private void ConvertAnchorPoint(Graphics.Point pinchOrigin)
    {
        var relativeOriginX = pinchOrigin.X - AssociatedObject.AnchorX;
        var relativeOriginY = pinchOrigin.Y - AssociatedObject.AnchorY;

        var deltaX = relativeOriginX * (AssociatedObject.Scale - 1) * AssociatedObject.Width;
        var deltaY = relativeOriginY * (AssociatedObject.Scale - 1) * AssociatedObject.Height;

        AssociatedObject.AnchorX = pinchOrigin.X;
        AssociatedObject.TranslationX += deltaX;

        AssociatedObject.AnchorY = pinchOrigin.Y;
        AssociatedObject.TranslationY += deltaY;
    }

    private void Pinch(double deltaScale, Graphics.Point pinchOrigin)
    {
        // Drops scale factors below 0 or above MaxZoom + 1, which is 26 with the defaults.
        if (deltaScale < 0 || deltaScale > (MaxZoom + 1))
        {
            return;
        }

        // Multiplies the per-update factor into the current scale; for example 1.1 times 2 gives
        // 2.2, clamped to 0.8 to 25.5 with the defaults.
        var cumulativeScale = Clamp((deltaScale * AssociatedObject.Scale), (MinZoom - 0.2), (MaxZoom + 0.5));

        var boundX = (cumulativeScale - 1) / 2;
        // Below scale 1 the translations are set to 0 and the anchor is recentered instead of
        // clamped.
        var isReverting = cumulativeScale < 1;

        // The half-width uses the new scale, while the anchor offset term still uses the view's
        // scale from before this step.
        var translateX = isReverting ? 0 : Clamp(AssociatedObject.TranslationX, -boundX * AssociatedObject.Width + ((AssociatedObject.AnchorX - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Width), (boundX * AssociatedObject.Width) + ((AssociatedObject.AnchorX - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Width));

        var boundY = (cumulativeScale - 1) / 2;
        var translateY = isReverting ? 0 : Clamp(AssociatedObject.TranslationY, -boundY * AssociatedObject.Height + ((AssociatedObject.AnchorY - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Height), (boundY * AssociatedObject.Height) + ((AssociatedObject.AnchorY - 0.5) * (AssociatedObject.Scale - 1) * AssociatedObject.Height));

        AssociatedObject.Scale = cumulativeScale;
        Scale = cumulativeScale;
        AssociatedObject.TranslationX = translateX;
        AssociatedObject.TranslationY = translateY;

        if (isReverting)
        {
            AssociatedObject.AnchorX = AssociatedObject.AnchorY = 0.5;
        }
        else if (AssociatedObject.AnchorX == 0.5 && AssociatedObject.AnchorY == 0.5)
        {
            ConvertAnchorPoint(pinchOrigin);
        }
    }

    private void EndPinch()
    {
        // Snaps an overshoot back: ending at 0.85 animates the view to MinZoom and to zero
        // translation, and ending at 25.3 animates it to MaxZoom while keeping the translation;
        // Scale is set at once while the animations run.
        if (AssociatedObject.Scale < MinZoom)
        {
            AssociatedObject.AnchorX = AssociatedObject.AnchorY = 0.5;
            AssociatedObject.TranslateTo(0, 0, 250, Easing.CubicInOut);
            AssociatedObject.ScaleTo(MinZoom, 250, Easing.CubicInOut);
            Scale = MinZoom;
        }
        else if (AssociatedObject.Scale > MaxZoom)
        {
            AssociatedObject.ScaleTo(MaxZoom, 250, Easing.CubicInOut);
            Scale = MaxZoom;
        }

        if (!IsPanAndZoomEnabled)
            ApplyPanOrZoomEffect();
    }

    private void ApplyEffects()
    {
        if (AssociatedObject != null)
        {
            // Commands are built only while IsZoomable is true; otherwise null is set, which
            // detaches the handlers.
            MultiTapEffect.SetDoubleTapCommand(AssociatedObject, IsZoomable ? _commandBuilder?.Build<TouchArgs>(OnHandleDoubleTap) : null);
            PinchEffect.SetPinchUpdatedCommand(AssociatedObject, IsZoomable ? _commandBuilder?.ThatOmitsEventTracking().Build<PinchGestureUpdatedEventArgs>(HandlePinch) : null);

            ApplyPanEffect();
        }
    }

    private void ApplyPanEffect()
    {
        // Chooses between a pan command that is always attached and one that depends on the
        // current Scale.
        if (IsPanAndZoomEnabled)
            ApplyPanEffect_Default();
        else
            ApplyPanOrZoomEffect();
    }

    // Pan effect if Zoom > 1 and remove if Zoom <= 1
    private void ApplyPanOrZoomEffect()
    {
        if (AssociatedObject is not View view)
            return;

        // Switches on the bindable Scale rather than on the view's own scale, so it reflects the
        // zoom level recorded at the end of each gesture or animation.
        switch (Scale)
        {
            case <= 1:
                {
                    // If pan effect has already been removed then skip
                    if (!_hasPanEffect)
                        return;

                    PanEffect.SetPanUpdatedCommand(AssociatedObject, null);
                    _hasPanEffect = false;
                    break;
                }

            case > 1:
                {
                    // Add effect only if does not exist
                    if (_hasPanEffect)
                        return;

                    ApplyPanEffect_Default();
                    _hasPanEffect = true;
                    break;
                }
        }
    }

    private void ApplyPanEffect_Default()
    {
        if (AssociatedObject is not View view)
            return;

        // IsZoomable is checked again here, so a non-zoomable behavior still registers a null pan
        // command.
        PanEffect.SetPanUpdatedCommand(AssociatedObject, IsZoomable ? _commandBuilder?.ThatOmitsEventTracking().Build<PanUpdatedEventArgs>(HandlePan) : null);
    }

    private void EnableGesture()
    {
        _gestureEnabled = true;
    }

    private void TemporarilyDisableGestures()
    {
        _gestureEnabled = false;
        // Restarts the debounce for every pinch end, so EnableGesture runs only once the pinch
        // endings stop.
        _gestureDebouncer?.Trigger();
    }

    private void OnDisplayInfoChanged(object? sender, Microsoft.Maui.Devices.DisplayInfo e)
    {
        // Resets the view to MinZoom with zero translation and no animation when it is zoomed in
        // and the display info changes.
        if (IsZoomable && AssociatedObject?.Scale > MinZoom)
        {
            AssociatedObject.TranslationX = AssociatedObject.TranslationY = 0;
            AssociatedObject.Scale = MinZoom;
        }
    }

    /// <summary>
    /// Returns minimum when the value is below it, maximum when it is above it, and otherwise the
    /// value itself; for example Clamp(30, 0.8, 25.5) returns 25.5.
    /// </summary>
    private T Clamp<T>(T value, T minimum, T maximum)
        where T : IComparable
    {
        if (value.CompareTo(minimum) < 0)
        {
            return minimum;
        }
        else if (value.CompareTo(maximum) > 0)
        {
            return maximum;
        }
        else
        {
            return value;
        }
    }
}
