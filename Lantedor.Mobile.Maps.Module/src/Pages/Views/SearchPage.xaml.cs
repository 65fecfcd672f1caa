/*
 * Builds the map search page entirely in code. The constructor runs InitializeComponent, which
 * registers converters and the entity and location row templates in the page's resources. It then
 * lays out a header, the search box with its entity/location choice, and one shared row where
 * errors, results, a no-results label and a spinner overlap, with their visibility bound to the
 * view model's counts and IsRefreshing. Result rows come from the selector, which picks a template
 * per item, and each template's loader builds a new row on every call.
 */
#nullable disable
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Maps.Pages.Views
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Builds the whole page in code: a header, then a search box with an entity/location
        /// choice, then errors, results, a no-results message and a spinner stacked in one row.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(SearchPageCtl))]
        private void InitializeComponent()
        {
            BindingBase Localized(string key) =>
                ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = key }).ProvideValue(null);

            var iconConverter = new global::Lantedor.Mobile.Windows.Controls.Converters.EnumToIconConverter();
            var distanceConverter = new global::Lantedor.Mobile.Maps.Converters.DistanceConverter();
            var isNotNullConverter = new global::Lantedor.Mobile.UI.Converters.IsNullToBooleanConverter();
            var isStringNotEmptyConverter = new global::Lantedor.Mobile.UI.Converters.IsStringNotEmptyToBooleanConverter();
            var stringLengthGreaterThanConverter = new global::Lantedor.Mobile.UI.Converters.StringLengthGreaterThanConverter();
            var invertedCountConverter = new global::Lantedor.Mobile.UI.Converters.CountToBooleanConverter();
            var notConverter = new global::Lantedor.Mobile.UI.Converters.NotConverter();
            var multiBooleanAndConverter = new global::Lantedor.Mobile.UI.Converters.MultiBooleanAndConverter();
            var resources = new ResourceDictionary();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("SearchPageCtl", this);
            if (StyleId == null) StyleId = "SearchPageCtl";
            SearchPageCtl = this;

            Resources = resources;
            resources.Add("IconConverter", iconConverter);
            resources.Add("DistanceConverter", distanceConverter);
            isNotNullConverter.IsInverted = true;
            resources.Add("IsNotNullToBooleanConverter", isNotNullConverter);
            resources.Add("IsStringNotEmptyToBooleanConverter", isStringNotEmptyConverter);
            resources.Add("StringLengthGreaterThanConverter", stringLengthGreaterThanConverter);
            invertedCountConverter.HigherThan = 0;
            invertedCountConverter.IsInverted = true;
            resources.Add("InvertedCountToVisibleConverter", invertedCountConverter);
            resources.Add("NotConverter", notConverter);
            resources.Add("MultiBooleanAndConverter", multiBooleanAndConverter);

            var locationTemplate = new DataTemplate();
            var locationTemplateLoader = new LocationTemplateLoader
            {
                parentValues = new object[] { locationTemplate, resources, this },
                root = this
            };
            locationTemplate.LoadTemplate = locationTemplateLoader.LoadDataTemplate;
            resources.Add("LocationTemplate", locationTemplate);

            var entityTemplate = new DataTemplate();
            var entityTemplateLoader = new EntityTemplateLoader
            {
                parentValues = new object[] { entityTemplate, resources, this },
                root = this
            };
            entityTemplate.LoadTemplate = entityTemplateLoader.LoadDataTemplate;
            resources.Add("EntityTemplate", entityTemplate);

            SetValue(ViewModelHelper.AutowireViewModelProperty, (bool?)true);
            StyleClass = new global::System.Collections.Generic.List<string>(1) { "ThreatLevelPageHeader" };
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            Resources = resources;

            var root = new Grid();
            root.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
            root.RowSpacing = 0;
            root.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            root.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            root.RowDefinitions.Add(new RowDefinition(GridLength.Star));

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.StyleClass = new global::System.Collections.Generic.List<string>(1) { "NavigationBar" };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)));
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(0.5, GridUnitType.Star)));
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)));

            var headerLabel = new ExtendedLabel();
            Grid.SetColumn(headerLabel, 1);
            headerLabel.FontSize = 16;
            headerLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            headerLabel.HorizontalTextAlignment = TextAlignment.Center;
            headerLabel.SetBinding(Label.TextProperty, Localized("STR_SEARCH"));
            headerLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            headerLabel.VerticalTextAlignment = TextAlignment.Center;
            headerGrid.Children.Add(headerLabel);

            var cancelLabel = new ExtendedLabel();
            Grid.SetColumn(cancelLabel, 2);
            cancelLabel.SetBinding(TapGesture.CommandProperty, new Binding("CancelCommand"));
            cancelLabel.FontSize = 16;
            cancelLabel.StyleId = "btnCancelMapSearch";
            cancelLabel.SetBinding(Label.TextProperty, Localized("STR_CANCEL"));
            cancelLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
            cancelLabel.VerticalTextAlignment = TextAlignment.Center;
            cancelLabel.HorizontalOptions = LayoutOptions.End;
            headerGrid.Children.Add(cancelLabel);

            root.Children.Add(headerGrid);

            var controlStack = new VerticalStackLayout();
            Grid.SetRow(controlStack, 1);
            controlStack.Margin = new Thickness(0, 0, 0, 4);
            controlStack.Padding = new Thickness(0, 0, 0, 12);
            controlStack.SetValue(ShadowEffect.ColorProperty, Colors.Black);
            controlStack.SetValue(ShadowEffect.DistanceXProperty, 0d);
            controlStack.SetValue(ShadowEffect.DistanceYProperty, 4d);
            controlStack.SetValue(ShadowEffect.HasShadowProperty, true);
            controlStack.SetValue(ShadowEffect.RadiusProperty, 4d);
            controlStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");

            var searchView = new SearchView();
#pragma warning disable CS0618
            searchView.SetValue(global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
#pragma warning restore CS0618
            searchView.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
            searchView.SetBinding(SearchView.SearchStringProperty, new Binding("SearchString", BindingMode.TwoWay) { TargetNullValue = "" });
            searchView.SetValue(SearchView.ShowFilterProperty, false);
            controlStack.Children.Add(searchView);

            var selectionGrid = new Grid();
            selectionGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(30)));
            selectionGrid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star));
            selectionGrid.ColumnSpacing = 0;
            selectionGrid.Padding = new Thickness(0);
            selectionGrid.Margin = new Thickness(12, -5, 12, 0);
            selectionGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            selectionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("GeoLocationEnabled"));

            var entitiesSelection = new SelectionControl();
            Grid.SetRow(entitiesSelection, 0);
            Grid.SetColumn(entitiesSelection, 0);
            entitiesSelection.SetBinding(RadioButton.ValueProperty, Localized("STR_ENTITIES"));
            entitiesSelection.SetBinding(RadioButton.IsCheckedProperty, new Binding("EntitiesSelected"));
            selectionGrid.Children.Add(entitiesSelection);

            var locationsSelection = new SelectionControl();
            Grid.SetRow(locationsSelection, 0);
            Grid.SetColumn(locationsSelection, 1);
            locationsSelection.SetBinding(RadioButton.ValueProperty, Localized("STR_LOCATIONS"));
            locationsSelection.SetBinding(RadioButton.IsCheckedProperty, new Binding("LocationSelected"));
            selectionGrid.Children.Add(locationsSelection);

            controlStack.Children.Add(selectionGrid);
            root.Children.Add(controlStack);

            var errorsView = new CollectionView();
            Grid.SetRow(errorsView, 2);
            errorsView.BackgroundColor = Colors.Transparent;
            errorsView.HorizontalOptions = LayoutOptions.Center;
            errorsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Errors", BindingMode.OneTime));
            errorsView.VerticalOptions = LayoutOptions.Center;
            var errorTemplate = new DataTemplate();
            var errorTemplateLoader = new ErrorTemplateLoader
            {
                parentValues = new object[] { errorTemplate, errorsView, root, this },
                root = this
            };
            errorTemplate.LoadTemplate = errorTemplateLoader.LoadDataTemplate;
            errorsView.ItemTemplate = errorTemplate;
            root.Children.Add(errorsView);

            var resultsView = new CollectionView();
            Grid.SetRow(resultsView, 2);
            resultsView.BackgroundColor = Colors.Transparent;
            resultsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SearchResults", BindingMode.OneTime));
            resultsView.VerticalOptions = LayoutOptions.Fill;
            var templateSelector = new SearchResultDataTemplateSelector();
            templateSelector.EntityTemplate = (DataTemplate)resources["EntityTemplate"];
            templateSelector.LocationTemplate = (DataTemplate)resources["LocationTemplate"];
            resultsView.ItemTemplate = templateSelector;
            root.Children.Add(resultsView);

            var noResultsLabel = new Label();
            Grid.SetRow(noResultsLabel, 2);
            noResultsLabel.FontSize = 14;
            noResultsLabel.HorizontalOptions = LayoutOptions.Center;
            noResultsLabel.SetBinding(Label.TextProperty, Localized("STR_NORESULTS"));
            noResultsLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            noResultsLabel.VerticalOptions = LayoutOptions.Center;
            noResultsLabel.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = (IMultiValueConverter)resources["MultiBooleanAndConverter"],
                Bindings =
                {
                    new Binding("SearchResults.Count", converter: (IValueConverter)resources["InvertedCountToVisibleConverter"]),
                    new Binding("IsRefreshing", converter: (IValueConverter)resources["NotConverter"]),
                    new Binding("Errors.Count", converter: (IValueConverter)resources["InvertedCountToVisibleConverter"]),
                },
            });
            root.Children.Add(noResultsLabel);

            var activityIndicator = new ActivityIndicator();
            Grid.SetRow(activityIndicator, 2);
            activityIndicator.HeightRequest = 32;
            activityIndicator.HorizontalOptions = LayoutOptions.Center;
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRefreshing"));
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing"));
            activityIndicator.VerticalOptions = LayoutOptions.Center;
            activityIndicator.WidthRequest = 32;
            activityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "ForegroundColor");
            root.Children.Add(activityIndicator);

            Content = root;
        }

        /// <summary>
        /// Refers to the page itself; InitializeComponent registers the page under this name in its
        /// name scope and assigns it here.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private SearchPage SearchPageCtl;

        public SearchPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a row of a location result (no icon).
        /// </summary>
        private sealed class LocationTemplateLoader
        {
            internal SearchPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate() => root.LoadSearchResultTemplate();
        }

        /// <summary>
        /// Builds a row of an entity result, with its icon or image.
        /// </summary>
        private sealed class EntityTemplateLoader
        {
            internal SearchPage root;
            internal object[] parentValues;

            /// <summary>
            /// Each call builds a new DataTemplate from the entity row factory and realizes one row
            /// from it, so no row view is shared between items.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
        }

        /// <summary>
        /// Builds a row of a searcher's error message.
        /// </summary>
        private sealed class ErrorTemplateLoader
        {
            internal SearchPage root;
            internal object[] parentValues;

            /// <summary>
            /// Each error row is also built fresh per call, from CreateMessageTemplate.
            /// </summary>
            internal object LoadDataTemplate() => CreateMessageTemplate().CreateContent();
        }

        /// <summary>
        /// Location results (addresses, places) get the location row; every other result, the
        /// entity row.
        /// </summary>
        private sealed class SearchResultDataTemplateSelector : DataTemplateSelector
        {
            public DataTemplate EntityTemplate { get; set; }

            public DataTemplate LocationTemplate { get; set; }

            /// <summary>
            /// An item that is not a SearchResult, or whose InnerResult is null or has a type other
            /// than Location, gets EntityTemplate.
            /// </summary>
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
                => item is global::Lantedor.Mobile.Maps.Pages.ViewModels.SearchResult { InnerResult.Type: global::Lantedor.Mobile.Interfaces.Data.MapSearchType.Location }
                    ? LocationTemplate
                    : EntityTemplate;
        }
    }
}
