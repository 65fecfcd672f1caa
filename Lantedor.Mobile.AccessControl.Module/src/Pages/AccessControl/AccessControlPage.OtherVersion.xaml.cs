/*
 * Builds the empty-state template for the cardholder search in code: a centered, transparent
 * EmptyCollectionView whose image, title and subtitle each get a binding produced by a resource
 * markup extension. Because that extension is invoked outside XAML parsing, a small nested service
 * provider hands it the target object and property through IProvideValueTarget.
 */
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.ViewModels.AccessControl;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation.Behaviors;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Resources;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

/// <Summary>
/// A view for Access Control.
/// </Summary>
[RegisterNavigation(Path = AccessControlRouteNames.AccessControl, Group = "Access Control")]
[Implicit, NavigationIcon(IconNames.AccessControl), NavigationLabel("STE_LABEL_DOORS", IsStringId = true)]
[ViewFor<AccessControlViewModel>]
public partial class AccessControlPage : ContentPage
{
    /// <summary>
    /// Template shown while the cardholder search has no results.
    /// </summary>
    private static DataTemplate CreateCardholderSearchEmptyTemplate()
    {
        // The factory lambda runs each time the template is instantiated, so every empty view gets
        // its own fresh set of bindings.
        return new DataTemplate(() =>
        {
            var emptyView = new EmptyCollectionView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Colors.Transparent,
            };

            // Each binding is created against the same view and property it is then set on, so the
            // extension sees the target it will actually serve.
            emptyView.SetBinding(EmptyCollectionView.ImageSourceProperty,
                CreateResourceBinding(emptyView, EmptyCollectionView.ImageSourceProperty, "emptyList.png"));
            emptyView.SetBinding(EmptyCollectionView.TitleProperty,
                CreateResourceBinding(emptyView, EmptyCollectionView.TitleProperty, "STE_LABEL_SEARCH_FOR_A_CARDHOLDER"));
            emptyView.SetBinding(EmptyCollectionView.SubTitleProperty,
                CreateResourceBinding(emptyView, EmptyCollectionView.SubTitleProperty, "STE_LABEL_START_TYPING"));

            return emptyView;
        });
    }

    private static BindingBase CreateResourceBinding(BindableObject target, BindableProperty property, string source)
    {
        var resource = new ResourceExtension { Source = source };
        // ProvideValue is called directly, so the provider below stands in for the service context
        // a XAML parser would normally supply.
        return ((IMarkupExtension<BindingBase>)resource).ProvideValue(new ValueTargetProvider(target, property));
    }

    private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
    {
        public ValueTargetProvider(object targetObject, object targetProperty)
        {
            TargetObject = targetObject;
            TargetProperty = targetProperty;
        }

        public object TargetObject { get; }

        public object TargetProperty { get; }

        public object GetService(Type serviceType)
        {
            // Only IProvideValueTarget is answered; any other service type requested yields null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
