/*
 * Holds the state and commands for a set of map controls (geolocation mode, map type, presets,
 * zoom, tracking) as bindable properties that a parent page can bind, and shows them through a
 * view chosen by platform when the control is built. Every flag property starts false and every
 * command and collection property starts null until a binding supplies it. The constructor makes
 * the chosen view the Content and points that view's binding context at this control, so its inner
 * bindings read these properties while this control's own context still comes from its parent. On
 * Android the child's drawer-height handler is also exposed as a delegate.
 */
using System.Collections;
using System.Windows.Input;

using CommunityToolkit.Diagnostics;

using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Mvvm;

using Microsoft.Maui.Devices;

namespace Lantedor.Mobile.Maps.Pages;

public partial class MapControlButtons : ContentView
{
    /// <summary>
    /// The property is registered with the nullable GeolocationMode as its type, matching the CLR
    /// accessor, which reads and writes a nullable value. Any value passed through SetValue must satisfy the registered type.
    /// </summary>
    public static readonly BindableProperty GeolocationModeProperty = BindableProperty.Create(
        nameof(GeolocationMode),
        typeof(GeolocationMode?),
        typeof(MapControlButtons));
    public GeolocationMode? GeolocationMode
    {
        // The cast back to the nullable type works because the stored value is either null, the
        // default here, or a boxed GeolocationMode.
        get => (GeolocationMode?)GetValue(GeolocationModeProperty);
        set => SetValue(GeolocationModeProperty, value);
    }

    /// <summary>
    /// A second nullable mode, stored apart from GeolocationMode and defaulting to null; setting
    /// one does not change the other.
    /// </summary>
    public static readonly BindableProperty GeolocationModeBeforeDisabledProperty = BindableProperty.Create(
        nameof(GeolocationModeBeforeDisabled),
        typeof(GeolocationMode?),
        typeof(MapControlButtons));
    public GeolocationMode? GeolocationModeBeforeDisabled
    {
        get => (GeolocationMode?)GetValue(GeolocationModeBeforeDisabledProperty);
        set => SetValue(GeolocationModeBeforeDisabledProperty, value);
    }

    public static readonly BindableProperty IsPreviewModeProperty = BindableProperty.Create(
        nameof(IsPreviewMode),
        typeof(bool), typeof(MapControlButtons), defaultValue: false);
    public bool IsPreviewMode
    {
        get => (bool)GetValue(IsPreviewModeProperty);
        set => SetValue(IsPreviewModeProperty, value);
    }

    /// <summary>
    /// Registered as plain IEnumerable, so any collection type can be bound; with no default given,
    /// the value is null until set.
    /// </summary>
    public static readonly BindableProperty ExternalActionsSourceProperty = BindableProperty.Create(
        propertyName: nameof(ExternalActionsSource),
        returnType: typeof(IEnumerable),
        declaringType: typeof(MapControlButtons));
    public IEnumerable? ExternalActionsSource
    {
        get => (IEnumerable?)GetValue(ExternalActionsSourceProperty);
        set => SetValue(ExternalActionsSourceProperty, value);
    }

    /// <summary>
    /// The satellite-support flag and the current satellite flag are independent properties, so a
    /// binding can set IsSatelliteMap to true even while HasSupportForSatelliteMap is false.
    /// </summary>
    public static readonly BindableProperty HasSupportForSatelliteMapProperty = BindableProperty.Create(
        propertyName: nameof(HasSupportForSatelliteMap),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons), defaultValue: false);
    public bool HasSupportForSatelliteMap
    {
        get => (bool)GetValue(HasSupportForSatelliteMapProperty);
        set => SetValue(HasSupportForSatelliteMapProperty, value);
    }

    public static readonly BindableProperty IsSatelliteMapProperty = BindableProperty.Create(
        propertyName: nameof(IsSatelliteMap),
        defaultValue: false,
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons));
    public bool IsSatelliteMap
    {
        get => (bool)GetValue(IsSatelliteMapProperty);
        set => SetValue(IsSatelliteMapProperty, value);
    }

    /// <summary>
    /// Commands like this one are only held here for the child view's bindings; the null default
    /// means the bound button has no action until the parent supplies one.
    /// </summary>
    public static readonly BindableProperty ToggleMapTypeChangeCommandProperty = BindableProperty.Create(
        propertyName: nameof(ToggleMapTypeChangeCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(MapControlButtons));
    public ICommand? ToggleMapTypeChangeCommand
    {
        get => (ICommand?)GetValue(ToggleMapTypeChangeCommandProperty);
        set => SetValue(ToggleMapTypeChangeCommandProperty, value);
    }

    /// <summary>
    /// Presets availability and its command are separate properties, so a command can be bound
    /// while HasPresets is still false.
    /// </summary>
    public static readonly BindableProperty HasPresetsProperty = BindableProperty.Create(
        propertyName: nameof(HasPresets),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons),
        defaultValue: false);
    public bool HasPresets
    {
        get => (bool)GetValue(HasPresetsProperty);
        set => SetValue(HasPresetsProperty, value);
    }

    public static readonly BindableProperty ShowPresetsCommandProperty = BindableProperty.Create(
        propertyName: nameof(ShowPresetsCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(MapControlButtons));
    public ICommand? ShowPresetsCommand
    {
        get => (ICommand?)GetValue(ShowPresetsCommandProperty);
        set => SetValue(ShowPresetsCommandProperty, value);
    }

    public static readonly BindableProperty IsLeafletMapProperty = BindableProperty.Create(
        propertyName: nameof(IsLeafletMap),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons), defaultValue: false);
    public bool IsLeafletMap
    {
        get => (bool)GetValue(IsLeafletMapProperty);
        set => SetValue(IsLeafletMapProperty, value);
    }

    /// <summary>
    /// Each zoom direction has its own flag and command, so zoom in and zoom out can be enabled
    /// separately, for example CanZoomIn false with CanZoomOut true.
    /// </summary>
    public static readonly BindableProperty CanZoomInProperty = BindableProperty.Create(
        propertyName: nameof(CanZoomIn),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons),
        defaultValue: false);
    public bool CanZoomIn
    {
        get => (bool)GetValue(CanZoomInProperty);
        set => SetValue(CanZoomInProperty, value);
    }

    public static readonly BindableProperty ZoomInCommandProperty = BindableProperty.Create(
        propertyName: nameof(ZoomInCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(MapControlButtons));
    public ICommand? ZoomInCommand
    {
        get => (ICommand?)GetValue(ZoomInCommandProperty);
        set => SetValue(ZoomInCommandProperty, value);
    }

    public static readonly BindableProperty CanZoomOutProperty = BindableProperty.Create(
        propertyName: nameof(CanZoomOut),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons),
        defaultValue: false);
    public bool CanZoomOut
    {
        get => (bool)GetValue(CanZoomOutProperty);
        set => SetValue(CanZoomOutProperty, value);
    }

    public static readonly BindableProperty ZoomOutCommandProperty = BindableProperty.Create(
        propertyName: nameof(ZoomOutCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(MapControlButtons));
    public ICommand? ZoomOutCommand
    {
        get => (ICommand?)GetValue(ZoomOutCommandProperty);
        set => SetValue(ZoomOutCommandProperty, value);
    }

    public static readonly BindableProperty CanToggleTrackingProperty = BindableProperty.Create(
        propertyName: nameof(CanToggleTracking),
        returnType: typeof(bool),
        declaringType: typeof(MapControlButtons),
        defaultValue: false);
    public bool CanToggleTracking
    {
        get => (bool)GetValue(CanToggleTrackingProperty);
        set => SetValue(CanToggleTrackingProperty, value);
    }

    /// <summary>
    /// Being readonly, this delegate can only be assigned in the constructor, and only the Android
    /// branch assigns it; on other platforms it holds null, and invoking it there throws a
    /// NullReferenceException.
    /// </summary>
    public readonly Func<double, Task> DrawerHeightChangeAction;
    public static readonly BindableProperty ToggleTrackingCommandProperty = BindableProperty.Create(
        propertyName: nameof(ToggleTrackingCommand),
        returnType: typeof(ICommand),
        declaringType: typeof(MapControlButtons));
    public ICommand? ToggleTrackingCommand
    {
        get => (ICommand?)GetValue(ToggleTrackingCommandProperty);
        set => SetValue(ToggleTrackingCommandProperty, value);
    }

    public MapControlButtons()
    {
        // Content is assigned after this call, so the platform view set below is what the control
        // ends up showing.
        InitializeComponent();
        View designSpecificContent;
        // The platform is checked once at construction; the chosen view stays for the control's
        // lifetime.
        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
        {
            MapControlButtonsAndroid control = new MapControlButtonsAndroid();
            designSpecificContent = control;
            // The method group binds to this exact instance, so height changes reach the same view
            // that becomes Content below.
            DrawerHeightChangeAction = control.OnDrawerHeightChanged;
        }
        else
        {
            designSpecificContent = new MapControlButtonsIOS();
        }
        Content = designSpecificContent;

        // The binding context is set on the child, not on this control, so the child's bindings
        // resolve against these bindable properties, while this control keeps inheriting its
        // context from the page and can still be bound to a view model.
        Content.BindingContext = this;
    }
}
