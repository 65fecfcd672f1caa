/*
 * Builds, in code, the visual tile for one external module action in the flyout footer, with its
 * bindings and styling. The footer's private LoadDataTemplate creates the nested template builder,
 * passing the footer as the only element whose resources are searched. LoadDataTemplate then
 * assembles a grid holding a separator, an icon and a caption. It looks up every style and
 * converter by key through FindResource, which tries those elements first and then the
 * application.
 */
namespace Lantedor.Mobile.Application.Pages.Flyout.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Application.Pages.Flyout.ViewModels;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.ExternalModuleActions;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Application.Converters;

public sealed partial class FlyoutFooter : ContentView
{
    /// <summary>
    /// The footer itself, as named in its view tree.
    /// </summary>
    private FlyoutFooter ctl;

    public FlyoutFooter()
    {
        // Builds the view tree in code; the view model comes from AutowireViewModel set there.
        InitializeComponent();
    }

    /// <summary>
    /// Builds one external module action tile; the footer is the first place its resources are
    /// looked up.
    /// </summary>
    private object LoadDataTemplate() => new ExternalModuleActionTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

    private sealed partial class ExternalModuleActionTemplate
    {
        /// <summary>
        /// Elements whose resources are searched, in order, before the application's.
        /// </summary>
        internal object[] parentValues;

        /// <summary>
        /// Every binding path here is relative to the grid's binding context, which its children
        /// inherit, so each tile reflects the action item it is bound to.
        /// </summary>
        internal object LoadDataTemplate()
        {
            ExtendedGrid extendedGrid = new ExtendedGrid();
            // A relative basis of 0.25 makes each tile start from a quarter of the flex
            // container's main size.
            extendedGrid.SetValue(FlexLayout.BasisProperty, new FlexBasis(0.25f, true));
            extendedGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(IExternalModuleActionItem.BackgroundColor)));
            extendedGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(IExternalModuleActionItem.IsVisible)));
            // Row 0 sizes to the icon, which stays in the default row, and row 1 takes the
            // remaining height for the caption.
            extendedGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)));
            // The tap animation and the command both come from the item, with the animation
            // switched by IsEnable.
            extendedGrid.SetBinding(TapGesture.AnimatedProperty, new Binding(nameof(IExternalModuleActionItem.IsEnable)));
            extendedGrid.SetBinding(TapGesture.CommandProperty, new Binding(nameof(IExternalModuleActionItem.Command)));
            // The path "." hands the whole item to the converter, which computes the tile's
            // position in the flex order.
            extendedGrid.SetBinding(FlexLayout.OrderProperty, new Binding(".", converter: (IValueConverter)FindResource("SideMenuExternalModuleActionOrderConverter")));

            BoxView verticalSeparator = new BoxView();
            // Spanning both rows with End alignment draws the separator down the tile's right
            // edge.
            verticalSeparator.SetValue(Grid.RowSpanProperty, 2);
            verticalSeparator.Style = (Style)FindResource("VerticalSeparatorStyle");
            verticalSeparator.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            extendedGrid.Children.Add(verticalSeparator);

            Image extendedImage = new Image();
            extendedImage.Style = (Style)FindResource("ExternalModuleActionImageStyle");
            extendedImage.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(IExternalModuleActionItem.IsEnable)));
            FontImageSource fontImageSource = new FontImageSource();
            fontImageSource.SetValue(FontImageSource.FontFamilyProperty, "GenFont");
            // The item's Icon value goes through the converter to become the glyph drawn in the
            // GenFont family.
            fontImageSource.SetBinding(FontImageSource.GlyphProperty, new Binding(nameof(IExternalModuleActionItem.Icon), converter: (IValueConverter)FindResource("IconConverter")));
            fontImageSource.SetBinding(FontImageSource.ColorProperty, new Binding(nameof(IExternalModuleActionItem.IconColor)));
            extendedImage.SetValue(Image.SourceProperty, fontImageSource);
            extendedGrid.Children.Add(extendedImage);

            ExtendedLabel extendedLabel = new ExtendedLabel();
            extendedLabel.SetValue(Grid.RowProperty, 1);
            extendedLabel.Style = (Style)FindResource("ExternalModuleActionLabelStyle");
            extendedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            extendedLabel.SetBinding(Label.TextProperty, new Binding(nameof(IExternalModuleActionItem.DisplayText)));
            extendedLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(IExternalModuleActionItem.IsEnable)));
            extendedGrid.Children.Add(extendedLabel);

            return extendedGrid;
        }

        /// <summary>
        /// A missing key yields null, so the caller's cast leaves that style or converter unset
        /// instead of throwing.
        /// </summary>
        private object FindResource(string key)
        {
            foreach (object parent in parentValues)
            {
                // Only the element's own dictionary is checked here, not its ancestors'; the first
                // parent holding the key wins.
                if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
            }

            // Application.Current can be null, for example when no application exists yet, so it
            // is checked before its resources are read.
            Microsoft.Maui.Controls.Application application = Microsoft.Maui.Controls.Application.Current;
            if (application != null && application.Resources.TryGetValue(key, out object applicationValue))
            {
                return applicationValue;
            }

            return null;
        }
    }
}
