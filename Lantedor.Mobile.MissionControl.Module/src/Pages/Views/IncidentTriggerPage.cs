/*
 * Builds the incident-trigger page entirely in code, binding every control to a view model that is
 * wired in automatically. The Trigger action is enabled only while an incident type is chosen and
 * no area is being resolved. The Coordinates row shows a spinner during resolving. Localized texts
 * come from resource markup extensions, which are fed a minimal service provider.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Resources;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class IncidentTriggerPage : ContentPage
{
    public IncidentTriggerPage()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        var locationChoiceToBooleanConverter = new LocationChoiceToBooleanConverter();
        var multiBooleanAndConverter = new MultiBooleanAndConverter();
        var notConverter = new NotConverter();
        const double locationOptionsHeight = 40d;
        var leaveRoomForSpinnerMargin = new Thickness(6d, 0d, locationOptionsHeight, 0d);

        SetValue(ViewModelHelper.AutowireViewModelProperty, true);
        StyleClass = new List<string> { "ThreatLevelPageHeader" };
        NavigationPage.SetHasBackButton(this, false);
        NavigationPage.SetHasNavigationBar(this, false);

        Resources.Add("LocationChoiceToBooleanConverter", locationChoiceToBooleanConverter);
        Resources.Add("MultiBooleanAndConverter", multiBooleanAndConverter);
        Resources.Add("NotConverter", notConverter);
        Resources.Add("LocationOptionsHeight", locationOptionsHeight);
        Resources.Add("LeaveRoomForSpinnerMargin", leaveRoomForSpinnerMargin);
        Resources.Add(new Style(typeof(SelectableDataCell))
        {
            Class = "Location",
            Setters =
            {
                new Setter { Property = VisualElement.HeightRequestProperty, Value = locationOptionsHeight },
                new Setter { Property = View.MarginProperty, Value = new Thickness(6d, 0d, 16d, 0d) },
                new Setter { Property = SelectableDataCell.TextColorProperty, Value = new DynamicResource("ForegroundColor") },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
            }
        });

        var content = new VerticalStackLayout();
        content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
        CompressedLayout.SetIsHeadless(content, true);

        // Navigation bar
        var navigationBar = new Grid
        {
            StyleClass = new List<string> { "NavigationBar" },
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)),
        };

        var cancelLabel = new ExtendedLabel();
        Grid.SetColumn(cancelLabel, 0);
        cancelLabel.Style = FindStaticResource("TaskBarNegativeActionButton") as Style;
        cancelLabel.SetBinding(TapGesture.CommandProperty, new Binding("CancelCommand"));
        cancelLabel.SetBinding(Label.TextProperty, Localize(cancelLabel, Label.TextProperty, "STR_CANCEL"));
        navigationBar.Children.Add(cancelLabel);

        var titleLabel = new ExtendedLabel();
        Grid.SetColumn(titleLabel, 1);
        titleLabel.Style = FindStaticResource("TaskBarTitle") as Style;
        titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
        titleLabel.SetBinding(Label.TextProperty, Localize(titleLabel, Label.TextProperty, "STE_LABEL_TRIGGER_INCIDENT"));
        navigationBar.Children.Add(titleLabel);

        var triggerLabel = new ExtendedLabel();
        Grid.SetColumn(triggerLabel, 2);
        triggerLabel.Style = FindStaticResource("TaskBarPositiveActionButton") as Style;
        triggerLabel.SetBinding(TapGesture.CommandProperty, new Binding("TriggerCommand"));
        triggerLabel.SetBinding(Label.TextProperty, Localize(triggerLabel, Label.TextProperty, "STE_LABEL_TRIGGER"));
        triggerLabel.SetBinding(VisualElement.IsEnabledProperty, new MultiBinding
        {
            Converter = multiBooleanAndConverter,
            Bindings =
            {
                new Binding("IsSelectedIncidentTypeChosen"),
                new Binding("IsResolvingArea", converter: notConverter),
            }
        });
        navigationBar.Children.Add(triggerLabel);

        content.Children.Add(navigationBar);

        // Incident type
        var incidentTypeRow = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            Margin = new Thickness(16d),
        };
        incidentTypeRow.SetValue(TapGesture.AnimatedProperty, false);
        incidentTypeRow.SetBinding(TapGesture.CommandProperty, new Binding("ChooseIncidentType", BindingMode.OneTime));
        incidentTypeRow.ColumnSpacing = 0d;

        var typeLabel = new ExtendedLabel();
        Grid.SetColumn(typeLabel, 0);
        typeLabel.SetBinding(Label.TextProperty, Localize(typeLabel, Label.TextProperty, "STE_LABEL_TYPE"));
        typeLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        typeLabel.VerticalOptions = LayoutOptions.Center;
        incidentTypeRow.Children.Add(typeLabel);

        var selectedTypeLayout = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
        };
        Grid.SetColumn(selectedTypeLayout, 1);

        var requiredLabel = new ExtendedLabel();
        requiredLabel.SetBinding(Label.TextProperty, Localize(requiredLabel, Label.TextProperty, "STE_LABEL_REQUIRED"));
        requiredLabel.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
        requiredLabel.VerticalOptions = LayoutOptions.Center;
        requiredLabel.Triggers.Add(new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsSelectedIncidentTypeChosen"),
            Value = true,
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ForegroundColorSecondary") },
                new Setter { Property = Label.TextProperty, Value = new Binding("SelectedIncidentType.Name") },
            }
        });
        selectedTypeLayout.Children.Add(requiredLabel);

        var chooseIcon = new FontImageSource
        {
            FontFamily = "GenFont",
        };
        chooseIcon.Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.ArrowRight })
            .ProvideValue(new ValueTargetProvider(chooseIcon, FontImageSource.GlyphProperty));
        chooseIcon.Size = 16d;
        chooseIcon.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColorSecondary");

        var chooseImage = new Image
        {
            Margin = new Thickness(4d, 0d, 0d, 0d),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            Source = chooseIcon,
        };
        selectedTypeLayout.Children.Add(chooseImage);

        incidentTypeRow.Children.Add(selectedTypeLayout);
        content.Children.Add(incidentTypeRow);

        // Location
        var locationLabel = new Label();
        locationLabel.SetBinding(Label.TextProperty, Localize(locationLabel, Label.TextProperty, "STE_LABEL_LOCATION"));
        locationLabel.FontSize = 16d;
        locationLabel.Padding = new Thickness(16d, 16d, 16d, 0d);
        locationLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
        content.Children.Add(locationLabel);

        var noneCell = new SelectableDataCell
        {
            StyleClass = new List<string> { "Location" },
        };
        noneCell.SetBinding(SelectableDataCell.TextProperty, Localize(noneCell, SelectableDataCell.TextProperty, "STR_NONE"));
        noneCell.SetBinding(SelectableDataCell.IsSelectedProperty,
            new Binding("LocationChoice", converter: locationChoiceToBooleanConverter, converterParameter: LocationChoice.None));
        noneCell.SetBinding(SelectableDataCell.CommandProperty, new Binding("ChooseNoneCommand", BindingMode.OneTime));
        content.Children.Add(noneCell);

        var coordinateLayout = new Grid();

        var coordinateCell = new SelectableDataCell
        {
            StyleClass = new List<string> { "Location" },
        };
        coordinateCell.SetBinding(SelectableDataCell.TextProperty, Localize(coordinateCell, SelectableDataCell.TextProperty, "STE_LABEL_COORDINATES"));
        coordinateCell.SetBinding(SelectableDataCell.SecondaryTextProperty, new Binding("CoordinatesLocationName"));
        coordinateCell.SetBinding(SelectableDataCell.CommandProperty, new Binding("ChooseCoordinateCommand", BindingMode.OneTime));
        coordinateCell.SetBinding(SelectableDataCell.IsSelectedProperty, new MultiBinding
        {
            Converter = multiBooleanAndConverter,
            Bindings =
            {
                new Binding("LocationChoice", converter: locationChoiceToBooleanConverter, converterParameter: LocationChoice.Coordinate),
                new Binding("IsResolvingArea", converter: notConverter),
            }
        });
        coordinateCell.Triggers.Add(new DataTrigger(typeof(SelectableDataCell))
        {
            Binding = new Binding("IsResolvingArea"),
            Value = true,
            Setters =
            {
                new Setter { Property = View.MarginProperty, Value = leaveRoomForSpinnerMargin },
            }
        });
        coordinateLayout.Children.Add(coordinateCell);

        var resolvingIndicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center,
            HeightRequest = locationOptionsHeight,
            Margin = new Thickness(0d, 0d, 16d, 0d),
        };
        resolvingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsResolvingArea"));
        coordinateLayout.Children.Add(resolvingIndicator);

        content.Children.Add(coordinateLayout);

        var entityCell = new SelectableDataCell
        {
            StyleClass = new List<string> { "Location" },
        };
        entityCell.SetBinding(SelectableDataCell.TextProperty, Localize(entityCell, SelectableDataCell.TextProperty, "STE_LABEL_ENTITY"));
        entityCell.SetBinding(SelectableDataCell.SecondaryTextProperty, new Binding("EntityLocationName"));
        entityCell.SetBinding(SelectableDataCell.IsSelectedProperty,
            new Binding("LocationChoice", converter: locationChoiceToBooleanConverter, converterParameter: LocationChoice.Entity));
        entityCell.SetBinding(SelectableDataCell.CommandProperty, new Binding("ChooseEntityCommand", BindingMode.OneTime));
        content.Children.Add(entityCell);

        // Comment
        var commentLabel = new ExtendedLabel
        {
            Margin = new Thickness(16d, 16d, 16d, 0d),
        };
        commentLabel.SetBinding(Label.TextProperty, Localize(commentLabel, Label.TextProperty, "STE_LABEL_COMMENT_OPTIONAL"));
        commentLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
        content.Children.Add(commentLabel);

        var commentEditor = new ExtendedEditor
        {
            Margin = new Thickness(16d, 0d, 16d, 16d),
            AutoSize = EditorAutoSizeOption.TextChanges,
        };
        commentEditor.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchBarBackgroundColor");
        commentEditor.SetValue(ExtendedEditor.KeyboardAdjustResizeProperty, true);
        commentEditor.MaxLength = 1024;
        commentEditor.SetBinding(Editor.TextProperty, new Binding("Comment", BindingMode.TwoWay));
        commentEditor.SetDynamicResource(Editor.TextColorProperty, "ForegroundColor");
        content.Children.Add(commentEditor);

        Content = content;
    }

    /// <summary>
    /// Page resources win over application resources. A missing key yields null, so the "as Style"
    /// casts leave the style unset.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        var application = Microsoft.Maui.Controls.Application.Current;
        if (application != null && application.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }

    private static BindingBase Localize(BindableObject target, BindableProperty property, string key)
    {
        var extension = new ResourceExtension { Source = key };
        return ((IMarkupExtension<BindingBase>)extension).ProvideValue(new ValueTargetProvider(target, property));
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
            // Only IProvideValueTarget is answered. Any other service request gets null.
            return serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
