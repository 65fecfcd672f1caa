/*
 * Builds the view shown when a list has no matching items: a transparent, centred
 * EmptyCollectionView. Its image and title come from resource bindings, and its subtitle is bound
 * to the search text through a converter.
 */
using Lantedor.Mobile.AccessControl.ViewModels.AccessControl;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public partial class AccessControlPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new view, so no instance is shared between uses.
        /// </summary>
        object LoadDataTemplate()
        {
            var emptyView = new EmptyCollectionView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Colors.Transparent,
            };

            // Casting the ResourceExtension to IMarkupExtension<BindingBase> and calling
            // ProvideValue with no service provider yields a binding rather than a fixed value.
            emptyView.SetBinding(
                EmptyCollectionView.ImageSourceProperty,
                ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "noMatch.png" }).ProvideValue(null));

            emptyView.SetBinding(
                EmptyCollectionView.TitleProperty,
                ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STE_LABEL_NO_MATCH_FOUND" }).ProvideValue(null));

            // The page's own converter wins over the application-wide one. If Application.Current
            // is null, the converter is null and the subtitle binding has no converter.
            var converter = Resources.TryGetValue("NoMatchStringFormatConverter", out object localConverter)
                ? localConverter
                : Application.Current?.Resources["NoMatchStringFormatConverter"];

            // The template's binding context is the empty view, so the search text is found by
            // walking up to the nearest ancestor whose binding context is
            // AccessControlViewModel.
            emptyView.SetBinding(
                EmptyCollectionView.SubTitleProperty,
                new Binding(
                    nameof(AccessControlPageViewModel.SearchText),
                    converter: (IValueConverter)converter,
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AccessControlViewModel))));

            return emptyView;
        }
    }
}
