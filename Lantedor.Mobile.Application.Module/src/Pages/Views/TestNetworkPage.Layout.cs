/*
 * Builds the network test page in code; its controls bind to an auto-wired view model, whose
 * IsBusy state dims the inputs and swaps the start and stop buttons in the same grid row.
 */
namespace Lantedor.Mobile.Application.Pages.Views;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

public partial class TestNetworkPage : ContentPage
{
    /// <summary>
    /// Registers the directory entry under its field name and assigns _directoryEntry, which the
    /// attribute guarantees is non-null afterwards.
    /// </summary>
    [MemberNotNull(nameof(_directoryEntry))]
    private void InitializeComponent()
    {
        var notConverter = new NotConverter();
        var rootGrid = new ExtendedGrid();
        var headerGrid = new ExtendedGrid();
        var contentGrid = new Grid();
        var directoryEntry = new LineEntry();

        var nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this) ?? new global::Microsoft.Maui.Controls.Internals.NameScope();
        global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("_directoryEntry", directoryEntry);
        _directoryEntry = directoryEntry;

        // Page
        Resources = new ResourceDictionary { { "NotConverter", notConverter } };
        SetBinding(Page.TitleProperty, new Binding("Title"));
        SetValue(ViewModelHelper.AutowireViewModelProperty, true);
        StyleClass = new List<string> { "ThreatLevelPageHeader" };
        SetBinding(NavigationPage.HasNavigationBarProperty, new Binding("IsModalPage", converter: notConverter));

        // Toolbar
        var shareIconColor = new OnPlatform<Color>();
        shareIconColor.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = FindStaticResource("Accent") });
        var shareIcon = new FontImageSource
        {
            FontFamily = "GenFont",
            Glyph = (string)((IMarkupExtension)new IconExtension { ToXamlUnicode = true, Source = Icons.Share }).ProvideValue(null!),
            Size = 24,
            Color = shareIconColor,
        };
        var shareItem = new ToolbarItem();
        shareItem.SetBinding(MenuItem.CommandProperty, new Binding("ShareCommand"));
        shareItem.IconImageSource = shareIcon;
        ToolbarItems.Add(shareItem);

        // Root layout
        rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
        rootGrid.RowSpacing = 0;
        rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        // Header
        Grid.SetRow(headerGrid, 0);
        headerGrid.Padding = new Thickness(16, 0);
        headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "NavigationBackgroundColor");
        headerGrid.HeightRequest = 0;
        headerGrid.Triggers.Add(new DataTrigger(typeof(ExtendedGrid))
        {
            Binding = new Binding("IsModalPage"),
            Value = "True",
            Setters = { new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d } },
        });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
        headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        var cancelLabel = new Label
        {
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
        };
        cancelLabel.SetBinding(TapGesture.CommandProperty, new Binding("OnCancelCommand"));
        cancelLabel.SetBinding(Label.TextProperty, LocalizedText("STR_CANCEL"));
        cancelLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
        headerGrid.Children.Add(cancelLabel);

        var titleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.FontSize = Device.GetNamedSize(NamedSize.Large, titleLabel.GetType());
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        titleLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        headerGrid.Children.Add(titleLabel);
        rootGrid.Children.Add(headerGrid);

        // Content
        Grid.SetRow(contentGrid, 1);
        contentGrid.Margin = new Thickness(4, 0);
        contentGrid.HorizontalOptions = LayoutOptions.Fill;
        contentGrid.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto));
        contentGrid.ColumnDefinitions = new ColumnDefinitionCollection(
            new ColumnDefinition(GridLength.Auto),
            new ColumnDefinition(GridLength.Star));

        // Directory icon
        var directoryIconSource = new FontImageSource
        {
            FontFamily = "GenFont",
            Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.Earth }).ProvideValue(null!),
            Size = 24,
        };
        directoryIconSource.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");
        var directoryIcon = new Image
        {
            Margin = new Thickness(4),
            VerticalOptions = LayoutOptions.FillAndExpand,
            Source = directoryIconSource,
        };
        Grid.SetRow(directoryIcon, 0);
        Grid.SetColumn(directoryIcon, 0);
        directoryIcon.Triggers.Add(new DataTrigger(typeof(Image))
        {
            Binding = new Binding("IsBusy"),
            Value = "True",
            Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = FindStaticResource("DisabledOpacity") } },
        });
        contentGrid.Children.Add(directoryIcon);

        // Directory entry
        Grid.SetRow(directoryEntry, 0);
        Grid.SetColumn(directoryEntry, 1);
        directoryEntry.Margin = new Thickness(0);
        directoryEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
        directoryEntry.Keyboard = Keyboard.Url;
        directoryEntry.SetBinding(Entry.PlaceholderProperty, LocalizedText("STR_DIRECTORY"));
        directoryEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "ForegroundDisabledColor");
        directoryEntry.ReturnType = ReturnType.Done;
        directoryEntry.StyleId = "tbDirectoryLoginPage";
        directoryEntry.SetBinding(Entry.TextProperty, new Binding("Directory", BindingMode.TwoWay));
        directoryEntry.SetDynamicResource(Entry.TextColorProperty, "ForegroundColor");
        directoryEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
        var directoryValidationBehavior = new ChangeTextColorBehavior();
        directoryValidationBehavior.SetValue(BindingBehavior<VisualElement>.PropertyNameProperty, "IsDirectoryEntryValid");
        directoryValidationBehavior.SetValue(ChangeTextColorBehavior.TextColorProperty, Colors.Red);
        directoryValidationBehavior.ConditionValue = false;
        directoryEntry.Behaviors.Add(directoryValidationBehavior);
        directoryEntry.Triggers.Add(new DataTrigger(typeof(LineEntry))
        {
            Binding = new Binding("IsBusy"),
            Value = "True",
            Setters =
            {
                new Setter { Property = VisualElement.InputTransparentProperty, Value = true },
                new Setter { Property = VisualElement.OpacityProperty, Value = FindStaticResource("DisabledOpacity") },
            },
        });
        contentGrid.Children.Add(directoryEntry);

        // Delay between tests
        var delayLayout = new ExtendedStackLayout { Orientation = StackOrientation.Horizontal };
        Grid.SetRow(delayLayout, 1);
        Grid.SetColumnSpan(delayLayout, 2);
        delayLayout.Triggers.Add(new DataTrigger(typeof(ExtendedStackLayout))
        {
            Binding = new Binding("IsBusy"),
            Value = "True",
            Setters =
            {
                new Setter { Property = VisualElement.OpacityProperty, Value = FindStaticResource("DisabledOpacity") },
                new Setter { Property = VisualElement.InputTransparentProperty, Value = true },
            },
        });

        var delayLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
        };
        delayLabel.SetBinding(Label.TextProperty, LocalizedText("STE_LABEL_DELAY_BETWEEN_TESTS"));
        delayLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        delayLayout.Children.Add(delayLabel);

        var delayEntry = new GenEntry
        {
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Keyboard = Keyboard.Numeric,
            ReturnType = ReturnType.Done,
            VerticalOptions = LayoutOptions.CenterAndExpand,
        };
        delayEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "ForegroundDisabledColor");
        delayEntry.SetBinding(Entry.TextProperty, new Binding("TimeBetweenTests", BindingMode.TwoWay));
        delayEntry.SetDynamicResource(Entry.TextColorProperty, "ForegroundColor");
        var delayPlaceholder = new MultiBinding { StringFormat = "{0}-{1}" };
        delayPlaceholder.Bindings.Add(new Binding(Binding.SelfPath, source: 50));
        delayPlaceholder.Bindings.Add(new Binding(Binding.SelfPath, source: 60000));
        delayEntry.SetBinding(Entry.PlaceholderProperty, delayPlaceholder);
        var delayValidationBehavior = new ChangeTextColorBehavior();
        delayValidationBehavior.SetValue(BindingBehavior<VisualElement>.PropertyNameProperty, "IsTimeBetweenTestsValid");
        delayValidationBehavior.SetValue(ChangeTextColorBehavior.TextColorProperty, Colors.Red);
        delayValidationBehavior.ConditionValue = false;
        delayEntry.Behaviors.Add(delayValidationBehavior);
        delayLayout.Children.Add(delayEntry);
        contentGrid.Children.Add(delayLayout);

        // Test log
        var logListView = new ExtendedListView
        {
            BackgroundColor = Colors.Black,
            HasUnevenRows = true,
            SeparatorVisibility = SeparatorVisibility.None,
        };
        Grid.SetRow(logListView, 2);
        Grid.SetColumnSpan(logListView, 2);
        logListView.SetBinding(ListView.ItemsSourceProperty, new Binding("NetworkTestLogs"));
        var autoScrollBehavior = new AutoScrollBehavior();
        autoScrollBehavior.SetBinding(AutoScrollBehavior.ItemsSourceProperty, new Binding("NetworkTestLogs"));
        logListView.Behaviors.Add(autoScrollBehavior);
        var logItemTemplate = new DataTemplate();
        var logItemTemplateLoader = new LogItemTemplate
        {
            root = this,
            parentValues = new object[] { logItemTemplate, logListView, contentGrid, rootGrid, this },
        };
        logItemTemplate.LoadTemplate = logItemTemplateLoader.LoadDataTemplate;
        logListView.ItemTemplate = logItemTemplate;
        contentGrid.Children.Add(logListView);

        // Start button
        var startButton = new ExtendedButton
        {
            Margin = new Thickness(4, 0, 4, 20),
            BackgroundColor = Colors.Transparent,
            BorderWidth = 1,
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
        };
        Grid.SetRow(startButton, 3);
        Grid.SetColumnSpan(startButton, 2);
        startButton.SetDynamicResource(Button.BorderColorProperty, "Accent");
        startButton.SetBinding(Button.CommandProperty, new Binding("StartTestCommand"));
        startButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: notConverter));
        startButton.SetBinding(Button.TextProperty, LocalizedText("STE_ACTION_START_TESTS"));
        startButton.SetDynamicResource(Button.TextColorProperty, "Accent");
        startButton.Triggers.Add(CreateDisabledButtonTrigger());
        contentGrid.Children.Add(startButton);

        // Stop button
        var stopButton = new ExtendedButton
        {
            Margin = new Thickness(4, 0, 4, 20),
            BackgroundColor = Colors.Transparent,
            BorderWidth = 1,
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Start,
        };
        Grid.SetRow(stopButton, 3);
        Grid.SetColumnSpan(stopButton, 2);
        stopButton.SetDynamicResource(Button.BorderColorProperty, "Accent");
        stopButton.SetBinding(Button.CommandProperty, new Binding("StopTestCommand"));
        stopButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
        stopButton.SetBinding(Button.TextProperty, LocalizedText("STE_ACTION_STOP_TESTS"));
        stopButton.SetDynamicResource(Button.TextColorProperty, "Accent");
        stopButton.Triggers.Add(CreateDisabledButtonTrigger());
        contentGrid.Children.Add(stopButton);

        rootGrid.Children.Add(contentGrid);
        Content = rootGrid;
    }

    /// <summary>
    /// Reads application-level resources; a missing key or no current application throws.
    /// </summary>
    private static object FindStaticResource(string key) =>
        global::Microsoft.Maui.Controls.Application.Current!.Resources[key];

    private static BindingBase LocalizedText(string key) =>
        ((IMarkupExtension<BindingBase>)new ResourceExtension { Source = key }).ProvideValue(null!);

    /// <summary>
    /// Returns a new trigger per call, so each button gets its own instance.
    /// </summary>
    private static Trigger CreateDisabledButtonTrigger() => new Trigger(typeof(ExtendedButton))
    {
        Property = VisualElement.IsEnabledProperty,
        Value = "False",
        Setters = { new Setter { Property = VisualElement.OpacityProperty, Value = FindStaticResource("DisabledOpacity") } },
    };
}
