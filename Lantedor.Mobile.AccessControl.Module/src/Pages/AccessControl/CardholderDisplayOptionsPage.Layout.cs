/*
 * Builds the cardholder display options panel in code. It registers the page resources and styles
 * first, then adds children in order: a title, a viewing-mode choice, status switches and sort
 * choices that are each hidden by a feature flag, and a reset label. The helpers bind each cell to
 * the view model's DisplayOptionsData, to its commands and to localized text, so the panel holds
 * no option state of its own.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using CardholderSortingOptions = Lantedor.Mobile.AccessControl.Data.CardholderSortingOptions;
using CollectionViewingMode = Lantedor.Mobile.Windows.Controls.CollectionViewingMode;
using DynamicResource = Microsoft.Maui.Controls.Internals.DynamicResource;
using EnumToBoolConverter = Lantedor.Mobile.UI.Converters.EnumToBoolConverter;
using ExtendedLabel = Lantedor.Mobile.UI.Components.ExtendedLabel;
using FeatureFlag = Lantedor.Client.FeatureFlag;
using FeatureFlags = Lantedor.Client.FeatureFlags;
using FeatureFlagToBooleanMarkupExtension = Lantedor.Mobile.Core.Extensions.FeatureFlagToBooleanMarkupExtension;
using IDynamicResourceHandler = Microsoft.Maui.Controls.Internals.IDynamicResourceHandler;
using IMarkupExtension = Microsoft.Maui.Controls.Xaml.IMarkupExtension;
using ResourceExtension = Lantedor.Resources.ResourceExtension;
using SelectableDataCell = Lantedor.Mobile.Windows.Controls.Controls.SelectableDataCell;
using SwitchDataCell = Lantedor.Mobile.Windows.Controls.Controls.SwitchDataCell;
using TapGesture = Lantedor.Mobile.UI.Behaviors.TapGesture;
using ViewModelHelper = Lantedor.Mobile.Core.Mvvm.ViewModelHelper;
using XamlServiceProvider = Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public sealed partial class CardholderDisplayOptionsPage : VerticalStackLayout
    {
        /// <summary>
        /// Feature-flag visibility is read once here, so a flag changed later does not show or hide
        /// these sections.
        /// </summary>
        private void InitializeComponent()
        {
            var enumToBoolConverter = new EnumToBoolConverter();
            double rowHeight = 40d;
            var pageResources = new ResourceDictionary
            {
                { "EnumToBoolConverter", enumToBoolConverter },
                { "RowHeight", rowHeight }
            };

            SetValue(ViewModelHelper.AutowireViewModelProperty, true);
            Resources.Add(pageResources);

            var selectableDataCellStyle = new Style(typeof(SelectableDataCell)) { Class = "SelectableDataCellStyle" };
            selectableDataCellStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = rowHeight });
            selectableDataCellStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 0d, 16d, 0d) });
            selectableDataCellStyle.Setters.Add(new Setter { Property = SelectableDataCell.TextColorProperty, Value = new DynamicResource("ForegroundColor") });
            selectableDataCellStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            Resources.Add(selectableDataCellStyle);

            var sectionTitleStyle = new Style(typeof(Label)) { Class = "SectionTitleStyle" };
            sectionTitleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColorSecondary") });
            sectionTitleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            sectionTitleStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(16d, 16d, 16d, 0d) });
            Resources.Add(sectionTitleStyle);

            var switchDataCellStyle = new Style(typeof(SwitchDataCell));
            switchDataCellStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = rowHeight });
            switchDataCellStyle.Setters.Add(new Setter { Property = SwitchDataCell.TextColorProperty, Value = new DynamicResource("ForegroundColor") });
            Resources.Add(switchDataCellStyle);

            var taskBarTitle = new ExtendedLabel();
            taskBarTitle.Style = (Style)FindResource("TaskBarTitle");
            taskBarTitle.SetBinding(Label.TextProperty, Localized("STE_LABEL_DISPLAY_OPTIONS"));
            ((IDynamicResourceHandler)taskBarTitle).SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
            Children.Add(taskBarTitle);

            var labelViewingMode = new Label
            {
                StyleClass = new List<string> { "SectionTitleStyle" }
            };
            labelViewingMode.SetBinding(Label.TextProperty, Localized("STE_LABEL_VIEWING_MODE"));
            Children.Add(labelViewingMode);

            Children.Add(CreateSelectableDataCell(
                "STE_LABEL_LIST_VIEW",
                "DisplayOptionsData.CollectionViewingMode",
                CollectionViewingMode.List,
                enumToBoolConverter,
                "ChooseListViewCommand"));

            Children.Add(CreateSelectableDataCell(
                "STE_LABEL_TILE_VIEW",
                "DisplayOptionsData.CollectionViewingMode",
                CollectionViewingMode.Tile,
                enumToBoolConverter,
                "ChooseTileViewCommand"));

            var labelCardholderStatus = new Label();
            labelCardholderStatus.SetBinding(Label.TextProperty, Localized("STE_LABEL_CARDHOLDER_STATUS"));
            labelCardholderStatus.StyleClass = new List<string> { "SectionTitleStyle" };
            labelCardholderStatus.IsVisible = IsFeatureEnabled(FeatureFlags.CardholdersFilter);
            Children.Add(labelCardholderStatus);

            var statusFilterGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star)
                },
                Margin = new Thickness(16d, 0d)
            };
            statusFilterGrid.IsVisible = IsFeatureEnabled(FeatureFlags.CardholdersFilter);
            statusFilterGrid.Children.Add(CreateStatusSwitch(0, "STE_LABEL_SHOW_ACTIVE_CARDHOLDERS", "DisplayOptionsData.CardholderAccessStatusFilter.ShowActive"));
            statusFilterGrid.Children.Add(CreateStatusSwitch(1, "STE_LABEL_SHOW_INACTIVE_CARDHOLDERS", "DisplayOptionsData.CardholderAccessStatusFilter.ShowInactive"));
            statusFilterGrid.Children.Add(CreateStatusSwitch(2, "STE_LABEL_SHOW_EXPIRED_CARDHOLDERS", "DisplayOptionsData.CardholderAccessStatusFilter.ShowExpired"));
            Children.Add(statusFilterGrid);

            var labelSortBy = new Label();
            labelSortBy.SetBinding(Label.TextProperty, Localized("STE_LABEL_SORT_BY"));
            labelSortBy.StyleClass = new List<string> { "SectionTitleStyle" };
            labelSortBy.IsVisible = IsFeatureEnabled(FeatureFlags.CardholdersSort);
            Children.Add(labelSortBy);

            var sortingGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star)
                }
            };
            sortingGrid.IsVisible = IsFeatureEnabled(FeatureFlags.CardholdersSort);

            var firstNameAscendingCell = CreateSelectableDataCell(
                "STE_LABEL_FIRST_NAME_ASCENDING",
                "DisplayOptionsData.CardholderSortingOptions",
                CardholderSortingOptions.FirstNameAscending,
                enumToBoolConverter,
                "ChooseFirstNameAscendingCommand");
            Grid.SetRow(firstNameAscendingCell, 0);
            sortingGrid.Children.Add(firstNameAscendingCell);

            var firstNameDescendingCell = CreateSelectableDataCell(
                "STE_LABEL_FIRST_NAME_DESCENDING",
                "DisplayOptionsData.CardholderSortingOptions",
                CardholderSortingOptions.FirstNameDescending,
                enumToBoolConverter,
                "ChooseFirstNameDescendingCommand");
            Grid.SetRow(firstNameDescendingCell, 1);
            sortingGrid.Children.Add(firstNameDescendingCell);

            var lastNameAscendingCell = CreateSelectableDataCell(
                "STE_LABEL_LAST_NAME_ASCENDING",
                "DisplayOptionsData.CardholderSortingOptions",
                CardholderSortingOptions.LastNameAscending,
                enumToBoolConverter,
                "ChooseLastNameAscendingCommand");
            Grid.SetRow(lastNameAscendingCell, 2);
            sortingGrid.Children.Add(lastNameAscendingCell);

            var lastNameDescendingCell = CreateSelectableDataCell(
                "STE_LABEL_LAST_NAME_DESCENDING",
                "DisplayOptionsData.CardholderSortingOptions",
                CardholderSortingOptions.LastNameDescending,
                enumToBoolConverter,
                "ChooseLastNameDescendingCommand");
            Grid.SetRow(lastNameDescendingCell, 3);
            sortingGrid.Children.Add(lastNameDescendingCell);

            Children.Add(sortingGrid);

            var resetLabel = new ExtendedLabel();
            ((IDynamicResourceHandler)resetLabel).SetDynamicResource(VisualElement.StyleProperty, "ResetFilterLabelStyle");
            resetLabel.SetBinding(Label.TextProperty, Localized("STR_RESET_TO_DEFAULT"));
            resetLabel.SetBinding(TapGesture.CommandProperty, new Binding("ResetDefaultCommand"));
            Children.Add(resetLabel);
        }

        private static SelectableDataCell CreateSelectableDataCell(string textKey, string selectionPath, object selectionValue, IValueConverter converter, string commandPath)
        {
            var cell = new SelectableDataCell
            {
                StyleClass = new List<string> { "SelectableDataCellStyle" }
            };
            cell.SetBinding(SelectableDataCell.TextProperty, Localized(textKey));
            // Each cell in a group binds the same path and differs only by the converter
            // parameter, as with the List and Tile cells that both bind CollectionViewingMode.
            cell.SetBinding(SelectableDataCell.IsSelectedProperty, new Binding(selectionPath, converter: converter, converterParameter: selectionValue));
            // The command is bound one-time, so its value is not tracked for property changes.
            cell.SetBinding(SelectableDataCell.CommandProperty, new Binding(commandPath, BindingMode.OneTime));
            return cell;
        }

        private static SwitchDataCell CreateStatusSwitch(int row, string textKey, string togglePath)
        {
            var cell = new SwitchDataCell();
            // The row must be one of statusFilterGrid's three star rows, 0 to 2.
            Grid.SetRow(cell, row);
            cell.SetBinding(SwitchDataCell.TextProperty, Localized(textKey));
            // The binding is two-way, so flipping a switch writes its flag straight back into the
            // filter.
            cell.SetBinding(SwitchDataCell.IsToggledProperty, new Binding(togglePath, BindingMode.TwoWay));
            return cell;
        }

        private static BindingBase Localized(string key)
        {
            var extension = new ResourceExtension { Source = key };
            // The markup extension is evaluated by hand, with a new service provider, outside XAML
            // parsing.
            return ((Microsoft.Maui.Controls.Xaml.IMarkupExtension<BindingBase>)extension).ProvideValue(new XamlServiceProvider());
        }

        private static bool IsFeatureEnabled(FeatureFlag featureFlag)
        {
            var extension = new FeatureFlagToBooleanMarkupExtension { FeatureFlag = featureFlag };
            return (bool)((IMarkupExtension)extension).ProvideValue(new XamlServiceProvider());
        }

        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // A key missing from the page's own resources falls back to the application-wide
            // dictionary.
            return Application.Current.Resources[key];
        }
    }
}
