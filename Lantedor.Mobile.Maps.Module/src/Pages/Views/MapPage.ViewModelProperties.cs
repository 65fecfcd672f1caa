/*
 * Declares the page's bindable properties and connects each one to a path on the binding context,
 * which is expected to expose the MapPageViewModel members named here. Each static
 * BindableProperty has a typed instance property that reads and writes through GetValue and
 * SetValue, so bindings, styles and code all see the same stored value. The first time the binding
 * context changes, OnBindingContextChanged calls ApplyViewModelBindings once. The bindings have no
 * explicit Source, so they resolve against whatever BindingContext the page holds, and later
 * context changes re-point them. Several properties use nested paths under MapEngine, so they
 * follow whichever engine view model is current.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.UI.ExternalModuleActions;
using Lantedor.Mobile.Maps.Pages.ViewModels;
using Lantedor.Mobile.Windows.Controls.Maps;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Commands;

using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Pages.Views
{
    public partial class MapPage : ContentPage
    {
        /// <summary>
        /// Set on the first binding context change and never cleared, so SetBinding runs only once
        /// per page instance, including when the context is later replaced or set to null.
        /// </summary>
        private bool _viewModelBindingsApplied;

        #region Bindable Properties

        /// <summary>
        /// None of these Create calls passes a binding mode, so each property's default mode is
        /// OneWay. A Binding built without a mode therefore flows only from the view model to the
        /// page.
        /// </summary>
        public static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create(
            nameof(GoBackCommand),
            typeof(IAsyncCommand),
            typeof(MapPage));
        
        /// <summary>
        /// Fed one-way from the view model's PreviewMode. DisableMapsPreviewMode binds the same
        /// source two-way.
        /// </summary>
        public static readonly BindableProperty PreviewModeProperty = BindableProperty.Create(
            nameof(PreviewMode),
            typeof(bool),
            typeof(MapPage));
        
        public static readonly BindableProperty SelectMapCommandProperty = BindableProperty.Create(
            nameof(SelectMapCommand),
            typeof(IAsyncCommand),
            typeof(MapPage));
        
        /// <summary>
        /// Receives the same view-model Title that drives the page's own TitleProperty, but only in
        /// one direction.
        /// </summary>
        public static readonly BindableProperty MapPageTitleProperty = BindableProperty.Create(
            nameof(MapPageTitle),
            typeof(string),
            typeof(MapPage));
        
        public static readonly BindableProperty AllowChangingMapsProperty = BindableProperty.Create(
            nameof(AllowChangingMaps),
            typeof(bool),
            typeof(MapPage));
        
        public static readonly BindableProperty ChooseCoordinateCommandProperty = BindableProperty.Create(
            nameof(ChooseCoordinateCommand),
            typeof(IAsyncCommand),
            typeof(MapPage));
        
        
        public static readonly BindableProperty LocationPickerModeProperty = BindableProperty.Create(
            nameof(LocationPickerMode),
            typeof(bool),
            typeof(MapPage));
        
        public static readonly BindableProperty MapOptionCommandProperty = BindableProperty.Create(
            nameof(MapOptionCommand),
            typeof(IAsyncCommand),
            typeof(MapPage));
        
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
            nameof(SearchCommand),
            typeof(IAsyncCommand),
            typeof(MapPage));
        
        /// <summary>
        /// Bound one-way. MapEngine below is bound two-way and also serves as the root of the
        /// nested engine paths.
        /// </summary>
        public static readonly BindableProperty MapEngineImplementationProperty = BindableProperty.Create(
            nameof(MapEngineImplementation),
            typeof(IMapEngineImplementation),
            typeof(MapPage));
        
        public static readonly BindableProperty MapEngineProperty = BindableProperty.Create(
            nameof(MapEngine),
            typeof(IMapEngineViewModel),
            typeof(MapPage));

        /// <summary>
        /// Without a default, reference-typed properties like this one stay null until the binding
        /// supplies a value.
        /// </summary>
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(
            nameof(ErrorMessage),
            typeof(string),
            typeof(MapPage));

        /// <summary>
        /// Until the nested binding resolves, this holds the enum's default value, as does
        /// GeolocationModeBeforeDisabled.
        /// </summary>
        public static readonly BindableProperty GeolocationModeProperty = BindableProperty.Create(
            nameof(GeolocationMode),
            typeof(GeolocationMode),
            typeof(MapPage));
        
        public static readonly BindableProperty GeolocationModeBeforeDisabledProperty = BindableProperty.Create(
            nameof(GeolocationModeBeforeDisabled),
            typeof(GeolocationMode),
            typeof(MapPage));
        
        public static readonly BindableProperty DisableMapsPreviewModeProperty = BindableProperty.Create(
            nameof(DisableMapsPreviewMode),
            typeof(bool),
            typeof(MapPage));
        
        public static readonly BindableProperty HasSupportForSatelliteMapProperty = BindableProperty.Create(
            nameof(HasSupportForSatelliteMap),
            typeof(bool),
            typeof(MapPage));
        
        public static readonly BindableProperty IsSatelliteMapProperty = BindableProperty.Create(
            nameof(IsSatelliteMap),
            typeof(bool),
            typeof(MapPage));

        public static readonly BindableProperty HasPresetsProperty = BindableProperty.Create(
            nameof(HasPresets),
            typeof(bool),
            typeof(MapPage));

        public static readonly BindableProperty IsLeafletMapProperty = BindableProperty.Create(
            nameof(IsLeafletMap),
            typeof(bool),
            typeof(MapPage));

        /// <summary>
        /// Defaults to true, so CanZoomIn reads true until the nested MapEngine binding sets
        /// another value. CanZoomOut works the same way.
        /// </summary>
        public static readonly BindableProperty CanZoomInProperty = BindableProperty.Create(
            nameof(CanZoomIn),
            typeof(bool),
            typeof(MapPage),
            defaultValue: true);
        
        public static readonly BindableProperty CanZoomOutProperty = BindableProperty.Create(
            nameof(CanZoomOut),
            typeof(bool),
            typeof(MapPage),
            defaultValue: true);

        /// <summary>
        /// The view-model path is bound two-way, so a set assigned on the page is written back to
        /// the view model.
        /// </summary>
        public static readonly BindableProperty ExternalModuleActionsProperty = BindableProperty.Create(
            nameof(ExternalModuleActions),
            typeof(ISet<IExternalModuleActionItem>),
            typeof(MapPage));

        /// <summary>Command for showing the map presets menu</summary>
        public static readonly BindableProperty ShowPresetsCommandProperty = BindableProperty.Create(
            nameof(ShowPresetsCommand),
            typeof(IActionCommand),
            typeof(MapPage));

        /// <summary>
        /// The zoom commands are IActionCommand rather than IAsyncCommand and come from the engine
        /// view model, not from the page view model.
        /// </summary>
        public static readonly BindableProperty ZoomInCommandProperty = BindableProperty.Create(
            nameof(ZoomInCommand),
            typeof(IActionCommand),
            typeof(MapPage));
        
        public static readonly BindableProperty ZoomOutCommandProperty = BindableProperty.Create(
            nameof(ZoomOutCommand),
            typeof(IActionCommand),
            typeof(MapPage));
        
        public static readonly BindableProperty ToggleTrackingCommandProperty = BindableProperty.Create(
            nameof(ToggleTrackingCommand),
            typeof(IActionCommand),
            typeof(MapPage));

        /// <summary>
        /// The view-model member bound to this property is named ToggleMapTypeChangeCommand, not
        /// ToggleMapTypeCommand.
        /// </summary>
        public static readonly BindableProperty ToggleMapTypeCommandProperty = BindableProperty.Create(
            nameof(ToggleMapTypeCommand),
            typeof(IActionCommand),
            typeof(MapPage));

        #endregion

        #region Properties

        /// <summary>
        /// Each accessor casts the stored object to the property's type. Command, string and set
        /// properties are nullable because they have no default value.
        /// </summary>
        public IAsyncCommand? GoBackCommand
        {
            get => (IAsyncCommand?)GetValue(GoBackCommandProperty);
            set => SetValue(GoBackCommandProperty, value);
        }

        /// <summary>
        /// Value-typed properties cast without a null check. This holds because the
        /// BindableProperty supplies a non-null default for value types, such as false for bool.
        /// </summary>
        public bool PreviewMode
        {
            get => (bool)GetValue(PreviewModeProperty);
            set => SetValue(PreviewModeProperty, value);
        }

        public IAsyncCommand? SelectMapCommand
        {
            get => (IAsyncCommand?)GetValue(SelectMapCommandProperty);
            set => SetValue(SelectMapCommandProperty, value);
        }

        public string? MapPageTitle
        {
            get => (string?)GetValue(MapPageTitleProperty);
            set => SetValue(MapPageTitleProperty, value);
        }

        public bool AllowChangingMaps
        {
            get => (bool)GetValue(AllowChangingMapsProperty);
            set => SetValue(AllowChangingMapsProperty, value);
        }

        public IAsyncCommand? ChooseCoordinateCommand
        {
            get => (IAsyncCommand?)GetValue(ChooseCoordinateCommandProperty);
            set => SetValue(ChooseCoordinateCommandProperty, value);
        }

        public bool LocationPickerMode
        {
            get => (bool)GetValue(LocationPickerModeProperty);
            set => SetValue(LocationPickerModeProperty, value);
        }

        public IAsyncCommand? MapOptionCommand
        {
            get => (IAsyncCommand?)GetValue(MapOptionCommandProperty);
            set => SetValue(MapOptionCommandProperty, value);
        }

        public IAsyncCommand? SearchCommand
        {
            get => (IAsyncCommand?)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public IMapEngineImplementation? MapEngineImplementation
        {
            get => (IMapEngineImplementation?)GetValue(MapEngineImplementationProperty);
            set => SetValue(MapEngineImplementationProperty, value);
        }

        public IMapEngineViewModel? MapEngine
        {
            get => (IMapEngineViewModel?)GetValue(MapEngineProperty);
            set => SetValue(MapEngineProperty, value);
        }

        public string? ErrorMessage
        {
            get => (string?)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        /// <summary>
        /// Setting this from the page is pushed back to MapEngine.GeolocationMode through the
        /// two-way nested binding.
        /// </summary>
        public GeolocationMode GeolocationMode
        {
            get => (GeolocationMode)GetValue(GeolocationModeProperty);
            set => SetValue(GeolocationModeProperty, value);
        }

        public GeolocationMode GeolocationModeBeforeDisabled
        {
            get => (GeolocationMode)GetValue(GeolocationModeBeforeDisabledProperty);
            set => SetValue(GeolocationModeBeforeDisabledProperty, value);
        }

        public bool DisableMapsPreviewMode
        {
            get => (bool)GetValue(DisableMapsPreviewModeProperty);
            set => SetValue(DisableMapsPreviewModeProperty, value);
        }

        public bool HasSupportForSatelliteMap
        {
            get => (bool)GetValue(HasSupportForSatelliteMapProperty);
            set => SetValue(HasSupportForSatelliteMapProperty, value);
        }

        public bool IsSatelliteMap
        {
            get => (bool)GetValue(IsSatelliteMapProperty);
            set => SetValue(IsSatelliteMapProperty, value);
        }

        public bool HasPresets
        {
            get => (bool)GetValue(HasPresetsProperty);
            set => SetValue(HasPresetsProperty, value);
        }

        public bool IsLeafletMap
        {
            get => (bool)GetValue(IsLeafletMapProperty);
            set => SetValue(IsLeafletMapProperty, value);
        }

        /// <summary>
        /// Follows MapEngine.CanZoomIn one-way. Assigning it from code only lasts until the source
        /// raises a change.
        /// </summary>
        public bool CanZoomIn
        {
            get => (bool)GetValue(CanZoomInProperty);
            set => SetValue(CanZoomInProperty, value);
        }

        public bool CanZoomOut
        {
            get => (bool)GetValue(CanZoomOutProperty);
            set => SetValue(CanZoomOutProperty, value);
        }

        /// <summary>
        /// The set instance itself is passed through. Any change made to its contents is visible to
        /// whoever else holds that set.
        /// </summary>
        public ISet<IExternalModuleActionItem>? ExternalModuleActions
        {
            get => (ISet<IExternalModuleActionItem>?)GetValue(ExternalModuleActionsProperty);
            set => SetValue(ExternalModuleActionsProperty, value);
        }

        public IActionCommand? ShowPresetsCommand
        {
            get => (IActionCommand?)GetValue(ShowPresetsCommandProperty);
            set => SetValue(ShowPresetsCommandProperty, value);
        }

        public IActionCommand? ZoomInCommand
        {
            get => (IActionCommand?)GetValue(ZoomInCommandProperty);
            set => SetValue(ZoomInCommandProperty, value);
        }

        public IActionCommand? ZoomOutCommand
        {
            get => (IActionCommand?)GetValue(ZoomOutCommandProperty);
            set => SetValue(ZoomOutCommandProperty, value);
        }

        public IActionCommand? ToggleTrackingCommand
        {
            get => (IActionCommand?)GetValue(ToggleTrackingCommandProperty);
            set => SetValue(ToggleTrackingCommandProperty, value);
        }

        public IActionCommand? ToggleMapTypeCommand
        {
            get => (IActionCommand?)GetValue(ToggleMapTypeCommandProperty);
            set => SetValue(ToggleMapTypeCommandProperty, value);
        }

        #endregion

        #region View Model Bindings

        /// <summary>
        /// The base call runs first so the framework's own context handling is complete before any
        /// bindings are attached.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Bindings created earlier re-evaluate against the new context automatically, so
            // repeating SetBinding is unnecessary.
            if (_viewModelBindingsApplied)
                return;

            _viewModelBindingsApplied = true;
            ApplyViewModelBindings();
        }

        /// <summary>
        /// Every binding here uses the inherited BindingContext as its source, so this must run
        /// only after that context is expected to be a MapPageViewModel or a compatible object.
        /// </summary>
        private void ApplyViewModelBindings()
        {
            // Serves as the prefix for nested paths. For example, CanZoomIn becomes
            // "MapEngine.CanZoomIn", which resolves through the current engine object.
            const string mapEnginePath = nameof(MapPageViewModel.MapEngine);

            // Two-way, so a title set on the page is written back to the view model. MapPageTitle
            // gets the same value one-way on the next line but three.
            SetBinding(TitleProperty, new Binding(nameof(MapPageViewModel.Title), BindingMode.TwoWay));
            SetBinding(GoBackCommandProperty, new Binding(nameof(MapPageViewModel.GoBackCommand)));
            SetBinding(PreviewModeProperty, new Binding(nameof(MapPageViewModel.PreviewMode)));
            SetBinding(SelectMapCommandProperty, new Binding(nameof(MapPageViewModel.SelectMapCommand)));
            SetBinding(MapPageTitleProperty, new Binding(nameof(MapPageViewModel.Title)));
            SetBinding(AllowChangingMapsProperty, new Binding(nameof(MapPageViewModel.AllowChangingMaps)));
            SetBinding(ChooseCoordinateCommandProperty, new Binding(nameof(MapPageViewModel.ChooseCoordinateCommand)));
            SetBinding(LocationPickerModeProperty, new Binding(nameof(MapPageViewModel.LocationPickerMode)));
            SetBinding(MapOptionCommandProperty, new Binding(nameof(MapPageViewModel.MapOptionCommand)));
            SetBinding(SearchCommandProperty, new Binding(nameof(MapPageViewModel.SearchCommand)));
            SetBinding(MapEngineImplementationProperty, new Binding(nameof(MapPageViewModel.MapEngineImplementation)));
            // Two-way, so an engine assigned on the page replaces the view model's MapEngine.
            // Nested bindings then re-resolve against the new engine; if it is null, those paths
            // do not resolve.
            SetBinding(MapEngineProperty, new Binding(mapEnginePath, BindingMode.TwoWay));
            SetBinding(ErrorMessageProperty, new Binding(nameof(MapPageViewModel.ErrorMessage)));
            // Two-way through the nested path "MapEngine.GeolocationMode", so the page and the
            // current engine view model share one value. The next line binds
            // "MapEngine.GeolocationModeBeforeDisabled" in the same way.
            SetBinding(GeolocationModeProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.GeolocationMode)}", BindingMode.TwoWay));
            SetBinding(GeolocationModeBeforeDisabledProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.GeolocationModeBeforeDisabled)}", BindingMode.TwoWay));
            // Same source as PreviewModeProperty but two-way. A value written here reaches the
            // view model's PreviewMode and then returns to PreviewMode through its one-way
            // binding.
            SetBinding(DisableMapsPreviewModeProperty, new Binding(nameof(MapPageViewModel.PreviewMode), BindingMode.TwoWay));
            // These flags are two-way, so page-side assignments update the view model.
            // IsSatelliteMap, bound on the next line, is one-way only.
            SetBinding(HasSupportForSatelliteMapProperty, new Binding(nameof(MapPageViewModel.HasSupportForSatelliteMap), BindingMode.TwoWay));
            SetBinding(IsSatelliteMapProperty, new Binding(nameof(MapPageViewModel.IsSatelliteMap)));
            SetBinding(HasPresetsProperty, new Binding(nameof(MapPageViewModel.HasPresets), BindingMode.TwoWay));
            SetBinding(IsLeafletMapProperty, new Binding(nameof(MapPageViewModel.IsLeafletMap), BindingMode.TwoWay));
            // The zoom availability flags come from the engine, not the page view model, and they
            // replace the true defaults once MapEngine resolves.
            SetBinding(CanZoomInProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.CanZoomIn)}"));
            SetBinding(CanZoomOutProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.CanZoomOut)}"));
            SetBinding(ExternalModuleActionsProperty, new Binding(nameof(MapPageViewModel.ExternalModuleActions), BindingMode.TwoWay));
            // The presets command is bound one-way, like every command binding here, so the page
            // never writes commands back to the view model.
            SetBinding(ShowPresetsCommandProperty, new Binding(nameof(MapPageViewModel.ShowPresetsCommand)));
            // The zoom commands are read from the current engine. Replacing MapEngine swaps these
            // commands without rebinding.
            SetBinding(ZoomInCommandProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.ZoomInCommand)}"));
            SetBinding(ZoomOutCommandProperty, new Binding($"{mapEnginePath}.{nameof(IMapEngineViewModel.ZoomOutCommand)}"));
            // The tracking and map-type commands come from the page view model, unlike the
            // engine-scoped zoom commands above.
            SetBinding(ToggleTrackingCommandProperty, new Binding(nameof(MapPageViewModel.ToggleTrackingCommand)));
            // The source member name differs from the page property name. Renaming either side
            // needs this path updated, since a path that no longer matches does not resolve.
            SetBinding(ToggleMapTypeCommandProperty, new Binding(nameof(MapPageViewModel.ToggleMapTypeChangeCommand)));
        }

        #endregion
    }
}
