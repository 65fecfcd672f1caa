/*
 * Builds the door widget's UI in code: header labels for lock, override and open status, a
 * quick-task area with the latest event and monitor and unlock buttons, and a details table for
 * maintenance mode and schedule override, all bound by name to DoorWidgetViewModel.
 */
namespace Lantedor.Mobile.AccessControl.Components.Widgets.Views;

using Lantedor.Client.Enums;
using UI;
using UI.Components;
using UI.Converters;
using Windows.Controls;
using Windows.Controls.Cells;
using Windows.Controls.Widgets.Views;
using Core.Mvvm;
using ViewModels;
using Lantedor.Mobile.AccessControl.Converters;
using Lantedor.Resources;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

/// <summary>
/// The widget for a door.
/// </summary>
public partial class DoorWidget : Widget
{
    private Grid _grid;

    private void InitializeComponent()
    {
        var eventColorConverter = new EventToColorConverter();
        var eventShortDescriptionConverter = new EventToShortDescriptionConverter();
        var invertedIsNullToBooleanConverter = new IsNullToBooleanConverter { IsInverted = true };
        var canModifyUnlockScheduleToStringConverter = new BoolToResourceStringConverter { FalseResourceString = "STR_UNLOCKED_INDEFINITELY" };
        var eventImageConverter = new EventToImageConverter();
        var boolToColumnDefinitionConverter = new BooleanToObjectConverter
        {
            TrueObject = new ColumnDefinitionCollection { new (GridLength.Star), new (GridLength.Star) },
            FalseObject = new ColumnDefinitionCollection { new (GridLength.Star), new (GridLength.Auto) },
        };

        this.Resources = new ResourceDictionary
        {
            { "EventColorConverter", eventColorConverter },
            { "EventShortDescriptionConverter", eventShortDescriptionConverter },
            { "InvertedIsNullToBooleanConverter", invertedIsNullToBooleanConverter },
            { "CanModifyUnlockScheduleToStringConverter", canModifyUnlockScheduleToStringConverter },
            { "EventImageConverter", eventImageConverter },
            { "MultiBooleanOrConverter", new MultiBooleanOrConverter() },
            { "BoolToColumnDefinitonConverter", boolToColumnDefinitionConverter },
        };

        this.HeaderIcon = Icons.Lock;
        this.DetailsContentMargin = new Thickness(0, -16, 0, 0);

        var additionalHeaderStack = new HorizontalStackLayout() { Spacing = 4 };
        var lockStatusLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 12,
        };
        lockStatusLabel.SetBinding(Label.TextProperty, nameof(DoorWidgetViewModel.LockStatus));
        lockStatusLabel.SetBinding(Label.TextColorProperty, nameof(DoorWidgetViewModel.LockStatusColor));
        lockStatusLabel.VerticalOptions = LayoutOptions.Center;
        additionalHeaderStack.Children.Add(lockStatusLabel);

        var overrideUnlockScheduleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 12,
        };
        overrideUnlockScheduleLabel.SetBinding(Label.IsVisibleProperty, nameof(DoorWidgetViewModel.IsScheduleOverridden));
        overrideUnlockScheduleLabel.SetBinding(Label.TextProperty, GetResourceBinding("STE_LABEL_DOOR_OVERRIDDEN"));
        overrideUnlockScheduleLabel.SetBinding(Label.TextColorProperty, nameof(DoorWidgetViewModel.LockStatusColor));
        overrideUnlockScheduleLabel.VerticalOptions = LayoutOptions.Center;
        additionalHeaderStack.Children.Add(overrideUnlockScheduleLabel);

        {
            var separator = new BoxView
                                {
                                    HeightRequest = 15,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    WidthRequest = .5,
                                };

            separator.SetDynamicResource(BoxView.ColorProperty, "ContrastColor30");
            additionalHeaderStack.Children.Add(separator);
            var detailLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
            };
            detailLabel.SetBinding(Label.TextProperty, nameof(DoorWidgetViewModel.OpenStatus));
            detailLabel.SetDynamicResource(Label.TextColorProperty, "ContrastColor30");
            detailLabel.VerticalOptions = LayoutOptions.Center;
            additionalHeaderStack.Children.Add(detailLabel);
        }

        this.AdditionalHeaderContent = additionalHeaderStack;

        var quickTasksContent = new Grid
                                    {
                                        VerticalOptions = LayoutOptions.Start,
                                        RowDefinitions =
                                            new RowDefinitionCollection
                                            {
                                                new (GridLength.Auto),
                                                new (GridLength.Auto),
                                            },
                                    };

        var latestEvent = new Grid
                                  {
                                      ColumnDefinitions =
                                          new ColumnDefinitionCollection
                                          {
                                              new (GridLength.Auto),
                                              new (GridLength.Star),
                                              new (GridLength.Auto),
                                          },

                                      RowDefinitions =
                                          new RowDefinitionCollection
                                          {
                                              new (GridLength.Auto),
                                              new (GridLength.Auto),
                                          },

                                      Margin = new Thickness(0, 6),
                                  };

        latestEvent.SetBinding(IsVisibleProperty, nameof(DoorWidgetViewModel.LastEvent), converter: invertedIsNullToBooleanConverter);

        var eventColorBox = new BoxView { HeightRequest = 30, WidthRequest = 4 };
        Grid.SetRowSpan(eventColorBox, 2);
        eventColorBox.SetBinding(BoxView.ColorProperty, nameof(DoorWidgetViewModel.LastEvent), converter: eventColorConverter);
        latestEvent.Children.Add(eventColorBox);

        var latestEventTitleLabel = new Label
        {
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
        };
        Grid.SetRow(latestEventTitleLabel, 0);
        Grid.SetColumn(latestEventTitleLabel, 1);
        latestEventTitleLabel.SetBinding(Label.TextProperty, GetResourceBinding("STR_LABEL_LATEST_EVENT"));
        latestEventTitleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        latestEvent.Children.Add(latestEventTitleLabel);

        var latestEventDescriptionLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(latestEventDescriptionLabel, 1);
        Grid.SetColumn(latestEventDescriptionLabel, 1);
        latestEventDescriptionLabel.SetBinding(
            Label.TextProperty,
            nameof(DoorWidgetViewModel.LastEvent),
            converter: eventShortDescriptionConverter);
        latestEventDescriptionLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundDisabledColor");
        latestEvent.Children.Add(latestEventDescriptionLabel);

        var latestEventImage = new Image
        {
            HeightRequest = 30,
            WidthRequest = 30,
        };
        Grid.SetRowSpan(latestEventImage, 2);
        Grid.SetColumn(latestEventImage, 2);
        latestEventImage.SetBinding(
            Image.SourceProperty,
            nameof(DoorWidgetViewModel.LastEvent),
            converter: eventImageConverter);
        latestEvent.Children.Add(latestEventImage);

        quickTasksContent.Children.Add(latestEvent);

        var bodyContent = new Grid { ColumnSpacing = 5 };
        Grid.SetRow(bodyContent, 1);
        bodyContent.SetBinding(
            Grid.ColumnDefinitionsProperty,
            nameof(DoorWidgetViewModel.CanUnlock),
            converter: boolToColumnDefinitionConverter);

        var navigateToMonitorButton = new IconLabelButton
        {
            Icon = GetIcon(Icons.DeviceSecurityCamera),
            BgColor = Colors.Transparent,
            Margin = new Thickness(0, 0, 0, 6),
            HeightRequest = 40,
        };
        navigateToMonitorButton.SetDynamicResource(IconLabelButton.BorderColorProperty, "Accent");
        navigateToMonitorButton.SetBinding(
            IconLabelButton.CommandProperty,
            nameof(DoorWidgetViewModel.NavigateToDoorMonitoringCommand));
        navigateToMonitorButton.SetBinding(IconLabelButton.TextProperty, GetResourceBinding("STE_ENTITY_TYPE_NAME_MONITOR"));
        bodyContent.Children.Add(navigateToMonitorButton);
        Grid.SetColumn(navigateToMonitorButton, 0);

        var unlockButton = new IconLabelButton
        {
            Icon = GetIcon(Icons.CircleLockUnlocked),
            BgColor = Colors.Transparent,
            Margin = new Thickness(0, 0, 0, 6),
            HeightRequest = 40,
        };
        unlockButton.SetDynamicResource(IconLabelButton.BorderColorProperty, "Accent");
        unlockButton.SetBinding(IconLabelButton.CommandProperty, nameof(DoorWidgetViewModel.UnlockCommand));
        unlockButton.SetBinding(IconLabelButton.IsEnabledProperty, nameof(DoorWidgetViewModel.IsLocked));
        unlockButton.SetBinding(IconLabelButton.IsVisibleProperty, nameof(DoorWidgetViewModel.CanUnlock));
        unlockButton.SetBinding(IconLabelButton.TextProperty, GetResourceBinding("Str_Unlock"));
        var triggerButtonLock = new DataTrigger(typeof(IconLabelButton))
                                {
                                    Binding = new Binding(nameof(DoorWidgetViewModel.IsLocked)),
                                    Value = "False",
                                    Setters =
                                        {
                                            new Setter
                                            {
                                                Property = IconLabelButton.BorderColorProperty,
                                                Value = new DynamicResource("ForegroundDisabledColor"),
                                            },
                                        },
                                };

        unlockButton.Triggers.Add(triggerButtonLock);
        bodyContent.Children.Add(unlockButton);
        Grid.SetColumn(unlockButton, 1);

        quickTasksContent.Children.Add(bodyContent);

        this.QuickTaskContent = quickTasksContent;

        var tableBody = new VerticalStackLayout
        {
            Padding = new Thickness(0, 4),
            BackgroundColor = Colors.Transparent,
            VerticalOptions = LayoutOptions.Start,
            Visual = VisualMarker.Default,
        };
        tableBody.SetBinding(IsVisibleProperty, nameof(DoorWidgetViewModel.CanOverrideUnlockSchedule));
        tableBody.Triggers.Add(
            new DataTrigger(typeof(VerticalStackLayout))
            {
                Binding = new Binding(nameof(DoorWidgetViewModel.CanOverrideUnlockSchedule)),
                Value = "false",
                Setters = { new Setter { Property = HeightRequestProperty, Value = 0d } },
            });

        var maintenanceModeLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
        };
        maintenanceModeLabel.SetBinding(Label.TextProperty, GetResourceBinding("STR_LABEL_SET_MAINTENANCE_MODE"));
        maintenanceModeLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        var maintenanceModeSwitch = new Switch { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
        Grid.SetColumn(maintenanceModeSwitch, 1);
        maintenanceModeSwitch.SetBinding(
            Switch.IsToggledProperty,
            nameof(DoorWidgetViewModel.IsMaintenanceRequested),
            BindingMode.TwoWay);
        var maintenanceModeBehavior = new EventToCommandBehavior();
        maintenanceModeBehavior.SetBinding(
            EventToCommandBehavior.CommandProperty,
            nameof(DoorWidgetViewModel.MaintenanceModeCommand));
        maintenanceModeBehavior.SetValue(EventToCommandBehavior.CommandParameterProperty, "Switch");
        maintenanceModeBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "Toggled");
        maintenanceModeSwitch.Behaviors.Add(maintenanceModeBehavior);

        var maintenanceModeGrid = new ExtendedGrid
        {
            Margin = new Thickness(16, 0),
            ColumnDefinitions =
                new ColumnDefinitionCollection
                {
                    new (GridLength.Star),
                    new (GridLength.Auto),
                },
            Children = { maintenanceModeLabel, maintenanceModeSwitch },
        };

        var maintenanceModeCell = new ExtendedViewCell { View = maintenanceModeGrid };
        maintenanceModeCell.SetBinding(
            ExtendedViewCell.IsVisibleProperty,
            nameof(DoorWidgetViewModel.CanMaintenanceMode));

        var overrideUnlockScheduleCell = new NavigationCell();
        overrideUnlockScheduleCell.SetBinding(
            NavigationCell.IsEnabledProperty,
            nameof(DoorWidgetViewModel.CanModifyUnlockSchedule));
        overrideUnlockScheduleCell.SetBinding(
            ExtendedViewCell.CommandProperty,
            nameof(DoorWidgetViewModel.OverrideUnlockScheduleCommand));
        overrideUnlockScheduleCell.SetValue(ExtendedViewCell.ShowSeparatorProperty, false);
        overrideUnlockScheduleCell.SetBinding(NavigationCell.TitleProperty, GetResourceBinding("STR_LABEL_OVERRIDE_UNLOCK_SCHEDULE"));
        overrideUnlockScheduleCell.SetBinding(
            NavigationCell.SubtitleProperty,
            nameof(DoorWidgetViewModel.CanModifyUnlockSchedule),
            converter: canModifyUnlockScheduleToStringConverter);

        var tableView = new ExtendedTableView
        {
            BackgroundColor = Colors.Transparent,
            Root = new TableRoot
                       {
                           new TableSection
                               {
                                   maintenanceModeCell,
                                   overrideUnlockScheduleCell,
                               },
                       },
        };
        tableView.SetDynamicResource(TableView.RowHeightProperty, "RowSize");
        tableBody.Children.Add(tableView);

        var overrideGrid = new Grid
        {
            Margin = new Thickness(16, 0),
            RowDefinitions =
                new RowDefinitionCollection
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(GridLength.Star),
                },

            ColumnDefinitions =
                new ColumnDefinitionCollection
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                },
        };
        this._grid = overrideGrid;
        overrideGrid.SetBinding(IsEnabledProperty, nameof(DoorWidgetViewModel.CanModifyUnlockSchedule));
        overrideGrid.SetBinding(IsVisibleProperty, nameof(DoorWidgetViewModel.IsScheduleOverridden));
        var triggerActionStyle = new DataTrigger(typeof(Grid))
                                 {
                                     Binding = new Binding(nameof(IsEnabled), source: overrideGrid),
                                     Value = "False",
                                     Setters =
                                         {
                                             new Setter
                                             {
                                                 Property = OpacityProperty,
                                                 Value = Application.Current?.Resources["DisabledOpacity"],
                                             },
                                         },
                                 };

        overrideGrid.Triggers.Add(triggerActionStyle);

        var overriddenStatusLabel = new Label { HorizontalOptions = LayoutOptions.Start };
        overriddenStatusLabel.SetBinding(Label.TextProperty, GetResourceBinding("STE_LABEL_OVERRIDDEN_STATUS"));
        overriddenStatusLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(overriddenStatusLabel, 0, 0);

        var overrideLockStatusLabel = new Label { HorizontalOptions = LayoutOptions.End };
        overrideLockStatusLabel.SetBinding(Label.TextProperty, nameof(DoorWidgetViewModel.OverrideLockStatus));
        overrideLockStatusLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(overrideLockStatusLabel, 1, 0);

        var fromTitleLabel = new Label { HorizontalOptions = LayoutOptions.Start };
        fromTitleLabel.SetBinding(Label.TextProperty, GetResourceBinding("STR_FROM"));
        fromTitleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(fromTitleLabel, 0, 1);

        var fromLabel = new Label { HorizontalOptions = LayoutOptions.End };
        fromLabel.SetBinding(Label.TextProperty, nameof(DoorWidgetViewModel.From));
        fromLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(fromLabel, 1, 1);

        var toTitleLabel = new Label { HorizontalOptions = LayoutOptions.Start };
        toTitleLabel.SetBinding(Label.TextProperty, GetResourceBinding("STR_TO"));
        toTitleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(toTitleLabel, 0, 2);

        var toLabel = new Label { HorizontalOptions = LayoutOptions.End };
        toLabel.SetBinding(Label.TextProperty, nameof(DoorWidgetViewModel.To));
        toLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        overrideGrid.Add(toLabel, 1, 2);

        tableBody.Children.Add(overrideGrid);

        var separatorLine = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(16, 0),
        };
        separatorLine.SetDynamicResource(BoxView.ColorProperty, "SeparatorColor");
        tableBody.Children.Add(separatorLine);

        this.DetailsContent = tableBody;
    }

    private static BindingBase GetResourceBinding(string key)
    {
        IMarkupExtension<BindingBase> resource = new ResourceExtension { Source = key };
        // Turns the resource key into a binding, passing a null service provider.
        return resource.ProvideValue(null!);
    }

    private static string GetIcon(Icons icon)
    {
        IMarkupExtension iconExtension = new IconExtension { Source = icon };
        return (string)iconExtension.ProvideValue(null!);
    }
}
