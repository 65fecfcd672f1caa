/*
 * Builds the startup page in code: a web view for choosing an organization, and a status grid with
 * logo, loading row, texts, buttons and endpoint list, each shown or hidden by view-model
 * bindings.
 */
using Lantedor.Mobile.Application.Pages.Startup.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Horizon;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using DynamicResource = Microsoft.Maui.Controls.Internals.DynamicResource;

namespace Lantedor.Mobile.Application.Pages.Startup.Views
{
    [XamlFilePath("Pages/Startup/HorizonStartupPage.xaml")]
    public partial class HorizonStartupPage : ContentPage
    {
        /// <summary>
        /// The status grid binds IsSelectingOrganization through NotConverter, so only one of the
        /// two grids sharing the root cell is visible at a time. The error style inherits the
        /// button style and only overrides its background and text colors.
        /// </summary>
        private void InitializeComponent()
        {
            var countToBoolean = new CountToBooleanConverter();
            var isStringNotEmptyToBoolean = new IsStringNotEmptyToBooleanConverter();
            var notConverter = new NotConverter();
            var pageMargins = new Thickness(32d);
            var middleComponentsMargins = new Thickness(0d, 16d);
            double titleTextFontSize = 32d;
            double secondaryTextFontSize = 18d;
            double spinnerSize = 32d;
            var endpointLabelPadding = new Thickness(20d, 0d, 0d, 0d);
            double endpointSelectionHeight = 432d;
            double endpointCellHeight = 100d;
            var endpointCellBackgroundMargins = new Thickness(0d, 8d);
            var endpointCellBackgroundCornerRadius = new CornerRadius(16d);

            var horizonButtonStyle = new Style(typeof(Button));
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = secondaryTextFontSize });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.TextTransformProperty, Value = TextTransform.None });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(8d, 0d) });
            horizonButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
            horizonButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("Accent") });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = new DynamicResource("HorizonSignInBackground") });
            horizonButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = new DynamicResource("Accent") });

            var errorButtonStyle = new Style(typeof(Button)) { BasedOn = horizonButtonStyle };
            errorButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("HorizonSignInBackground") });
            errorButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = new DynamicResource("ForegroundColor") });

            Resources = new ResourceDictionary
            {
                { "CountToBoolean", countToBoolean },
                { "IsStringNotEmptyToBooleanConverter", isStringNotEmptyToBoolean },
                { "NotConverter", notConverter },
                { "PageMargins", pageMargins },
                { "MiddleComponentsMargins", middleComponentsMargins },
                { "TitleTextFontSize", titleTextFontSize },
                { "SecondaryTextFontSize", secondaryTextFontSize },
                { "SpinnerSize", spinnerSize },
                { "EndpointLabelPadding", endpointLabelPadding },
                { "EndpointSelectionHeight", endpointSelectionHeight },
                { "EndpointCellHeight", endpointCellHeight },
                { "EndpointCellBackgroundMargins", endpointCellBackgroundMargins },
                { "EndpointCellBackgroundCornerRadius", endpointCellBackgroundCornerRadius },
                { "HorizonButtonStyle", horizonButtonStyle },
                { "ErrorButtonStyle", errorButtonStyle },
            };

            SetValue(ViewModelHelper.AutowireViewModelProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "HorizonSignInBackground");

            var rootGrid = new Grid();

            // Organization selection
            var organizationGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)),
            };
            organizationGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSelectingOrganization");

            var changeEndpointButton = new IconLabelButton();
            Grid.SetRow(changeEndpointButton, 0);
            changeEndpointButton.Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.ArrowBack }).ProvideValue(null);
            changeEndpointButton.SetBinding(IconLabelButton.TextProperty,
                ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STR_ACTION_CHANGE_ENDPOINT" }).ProvideValue(null));
            changeEndpointButton.HeightRequest = 48d;
            changeEndpointButton.SetBinding(IconLabelButton.CommandProperty, "ChangeEndpointCommand");
            changeEndpointButton.SetBinding(VisualElement.IsVisibleProperty, "IsHorizonTest");
            changeEndpointButton.HorizontalOptions = LayoutOptions.Start;
            organizationGrid.Children.Add(changeEndpointButton);

            var refreshView = new RefreshView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsWebRefreshing");
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshWebViewCommand");
            refreshView.SetDynamicResource(RefreshView.RefreshColorProperty, "Accent");

            var webView = new WebView();
            webView.SetBinding(WebView.SourceProperty, "WebpageUrl", BindingMode.OneWay);
            refreshView.Content = webView;
            organizationGrid.Children.Add(refreshView);
            rootGrid.Children.Add(organizationGrid);

            // Sign-in status
            var statusGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Auto)),
                Margin = pageMargins,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
            };
            statusGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSelectingOrganization", converter: notConverter);

            var startupLogo = new HorizonLogo
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            Grid.SetRowSpan(startupLogo, 4);
            startupLogo.SetBinding(VisualElement.IsVisibleProperty, "IsStartingUp");
            startupLogo.LogoSize = 148;
            startupLogo.IsOperationVisible = false;
            statusGrid.Children.Add(startupLogo);

            var loadingLayout = new FlexLayout
            {
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.Center,
                HeightRequest = 40d,
            };
            Grid.SetRow(loadingLayout, 1);
            loadingLayout.SetBinding(VisualElement.IsVisibleProperty, "IsAttemptingToSignIn");

            var spinner = new ActivityIndicator
            {
                HeightRequest = spinnerSize,
                IsRunning = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = spinnerSize,
            };
            spinner.SetDynamicResource(ActivityIndicator.ColorProperty, "ForegroundColor");
            loadingLayout.Children.Add(spinner);

            var loadingLabel = new Label { HeightRequest = spinnerSize };
            loadingLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = "STE_LABEL_LOADING" }).ProvideValue(null));
            loadingLabel.FontSize = secondaryTextFontSize;
            loadingLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            loadingLabel.VerticalTextAlignment = TextAlignment.Center;
            loadingLayout.Children.Add(loadingLabel);
            statusGrid.Children.Add(loadingLayout);

            var middleLayout = new VerticalStackLayout();
            Grid.SetRow(middleLayout, 1);

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, "TitleText");
            titleLabel.FontSize = titleTextFontSize;
            titleLabel.FontAttributes = FontAttributes.Bold;
            titleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.VerticalOptions = LayoutOptions.Fill;
            titleLabel.Margin = middleComponentsMargins;
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, "TitleText", converter: isStringNotEmptyToBoolean);
            middleLayout.Children.Add(titleLabel);

            var descriptionLabel = new Label();
            descriptionLabel.SetBinding(Label.TextProperty, "DescriptionText");
            descriptionLabel.FontSize = secondaryTextFontSize;
            descriptionLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
            descriptionLabel.HorizontalTextAlignment = TextAlignment.Center;
            descriptionLabel.VerticalTextAlignment = TextAlignment.Center;
            descriptionLabel.VerticalOptions = LayoutOptions.Fill;
            descriptionLabel.Margin = middleComponentsMargins;
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, "DescriptionText", converter: isStringNotEmptyToBoolean);
            middleLayout.Children.Add(descriptionLabel);

            var buttonsGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)),
                Margin = middleComponentsMargins,
            };

            var optionButton = new ExtendedButton();
            Grid.SetRow(optionButton, 0);
            optionButton.SetBinding(Button.TextProperty, "OptionButtonText");
            optionButton.SetBinding(Button.CommandProperty, "ShowDiagnosticsCommand");
            optionButton.SetBinding(VisualElement.IsVisibleProperty, "OptionButtonText", converter: isStringNotEmptyToBoolean);
            optionButton.Style = errorButtonStyle;
            buttonsGrid.Children.Add(optionButton);

            var signInButton = new ExtendedButton();
            Grid.SetRow(signInButton, 1);
            signInButton.SetBinding(Button.TextProperty, "ButtonText");
            signInButton.SetBinding(Button.CommandProperty, "SignInCommand");
            signInButton.SetBinding(VisualElement.IsVisibleProperty, "ButtonText", converter: isStringNotEmptyToBoolean);
            signInButton.Style = horizonButtonStyle;

            var errorTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsInErrorState"),
                Value = "True",
            };
            errorTrigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = errorButtonStyle });
            signInButton.Triggers.Add(errorTrigger);
            buttonsGrid.Children.Add(signInButton);
            middleLayout.Children.Add(buttonsGrid);

            var endpointsView = new CollectionView
            {
                HeightRequest = endpointSelectionHeight,
                SelectionMode = SelectionMode.None,
                Margin = middleComponentsMargins,
            };
            endpointsView.SetBinding(ItemsView.ItemsSourceProperty, "HorizonPortalEndpoints");
            endpointsView.SetBinding(VisualElement.IsVisibleProperty, "HorizonPortalEndpoints.Count", converter: countToBoolean);
            endpointsView.ItemTemplate = new DataTemplate(LoadEndpointTemplate);
            middleLayout.Children.Add(endpointsView);
            statusGrid.Children.Add(middleLayout);

            var footerLogo = new HorizonLogo();
            Grid.SetRow(footerLogo, 3);
            footerLogo.SetBinding(VisualElement.IsVisibleProperty, "TitleText", converter: isStringNotEmptyToBoolean);
            statusGrid.Children.Add(footerLogo);
            rootGrid.Children.Add(statusGrid);

            Content = rootGrid;
        }
    }
}
