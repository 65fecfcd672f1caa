/*
 * Shows the map control that matches the bound map engine implementation and exposes that
 * control's view model as MapEngine. Setting MapEngineImplementation fires the static change
 * callback, which forwards to the instance. The instance swaps Content and then hands the replaced
 * view to the cleanup service resolved in the constructor.
 */
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Maps.Controls;
using Lantedor.Mobile.Windows.Controls.Extended;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Maps.Controls
{
    public class MapEngineTemplateSelectorView : ContentView
    {
        private IElementCleanupService _elementCleanupService;
        /// <summary>
        /// <see cref="IMapEngineImplementation" /> dependency property.
        /// </summary>
        public static readonly BindableProperty MapEngineImplementationProperty = BindableProperty.Create(
            nameof(MapEngineImplementation),
            typeof(IMapEngineImplementation),
            typeof(MapEngineTemplateSelectorView),
            default(IMapEngineImplementation),
            BindingMode.OneWay,
            propertyChanged: OnPropertyMapEngineImplementationChanged);

        /// <summary>
        /// Gets or sets <see cref="IMapEngineImplementation" />.
        /// </summary>
        public IMapEngineImplementation MapEngineImplementation
        {
            get => (IMapEngineImplementation)GetValue(MapEngineImplementationProperty);
            set => SetValue(MapEngineImplementationProperty, value);
        }

        /// <summary>
        /// <see cref="IMapEngineViewModel" /> dependency property.
        /// </summary>
        public static readonly BindableProperty MapEngineProperty = BindableProperty.Create(
            nameof(MapEngine),
            typeof(IMapEngineViewModel),
            typeof(MapEngineTemplateSelectorView),
            default(IMapEngineViewModel),
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets <see cref="IMapEngineViewModel" />.
        /// </summary>
        public IMapEngineViewModel MapEngine
        {
            get => (IMapEngineViewModel)GetValue(MapEngineProperty);
            set => SetValue(MapEngineProperty, value);
        }

    
        public MapEngineTemplateSelectorView()
        {
            // The cleanup service is resolved once per view and reused on every engine change.
            _elementCleanupService = InstanceResolver.Resolve<IElementCleanupService>();
        }
        private static void OnPropertyMapEngineImplementationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as MapEngineTemplateSelectorView)?.OnMapEngineImplementationChanged();
        }

        /// <summary>
        /// The map engine implementation changed.
        /// </summary>
        private void OnMapEngineImplementationChanged()
        {
            // The outgoing view is captured before Content is replaced, so it can still be
            // destroyed after the new control is in place.
            View oldView = Content;

            // The cases are type patterns on the implementation object. A null value, or any other
            // engine type, clears Content.
            switch (MapEngineImplementation)
            {
                case NativeMapEngine:
                    Content = new ExtendedMapControl();
                    break;
                case LeafletMapEngine:
                    Content = new LeafletMapControl();
                    break;
                default:
                    Content = null;
                    break;
            }

            // MapEngine becomes null when there is no content or the content's BindingContext is
            // not an IMapEngineViewModel.
            MapEngine = Content?.BindingContext as IMapEngineViewModel;
            // The old view is destroyed only after the new content and MapEngine have been set.
            _elementCleanupService.Destroy(oldView);
        }
    }
}
