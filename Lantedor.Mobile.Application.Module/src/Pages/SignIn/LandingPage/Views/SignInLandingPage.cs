/*
 * Builds the sign-in landing page entirely in code and binds it to SignInLandingPageViewModel,
 * which is autowired as the last step before the content is set. The page resources are filled
 * first because the later code looks up converters and margins by key. A logo sits centred over a
 * three-row grid, and the sign-in controls start hidden. Those controls hold a header, a
 * pull-to-refresh list of saved systems with a demo button as its empty view, and bottom action
 * labels. Each list row comes from CreateSignInHistoryRow.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Converters;
using Lantedor.Mobile.Application.Pages.SignIn.SignInLandingPage.Converters;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.ViewModels;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.Application.Pages.SignIn.Data;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.Views;

public partial class SignInLandingPage : ContentPage, IDestructible
{
    /// <summary>
    /// Builds the view tree in code; the sign-in grid starts hidden and the logo spans all three
    /// rows, and the negative side margin cancels the 40 px page margin so the list reaches the
    /// edges.
    /// </summary>
    private void InitializeComponent()
    {
        SignInLandingPageCtl = this;
        _mainGrid = new ExtendedGrid();
        _logoSection = new ExtendedGrid();
        _signinControls = new ExtendedGrid();

        NavigationPage.SetHasNavigationBar(this, false);
        SignInLandingPageCtl.Resources = new ResourceDictionary
        {
            { "NotConverter", new NotConverter() }, 
            { "ServerStatusToColorConverter", new ServerStatusToColorConverter() }, 
            { "IsDemoSystemConnectingToButtonLabelConverter", new BooleanToButtonLabelConverter() }, 
            { "MultiBindingAllTrueConverter", new MultiBooleanAndConverter() },
            
            { 
                "CanCancelToButtonColorConverter", 
                new BooleanToObjectConverter
                {
                    TrueObject = Microsoft.Maui.Controls.Application.Current.Resources["UnreachableServer"],
                    FalseObject = Microsoft.Maui.Controls.Application.Current.Resources["ForegroundDisabledColor"]
                }
            },

            { "pageSideMarginsInPixels", 40.0 },
            { "pageSideOffsettingPaddingInPixels", -40.0 },
        };
        
        _mainGrid.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(6, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
        };
        
        _mainGrid.Margin = new Thickness(left: (double)Resources["pageSideMarginsInPixels"], top: 0, right: (double)Resources["pageSideMarginsInPixels"], bottom: 0);

        Grid.SetRow(_logoSection, 0);
        Grid.SetRowSpan(_logoSection, 3);
        _logoSection.HeightRequest = 110;
        _logoSection.HorizontalOptions = LayoutOptions.Center;
        _logoSection.VerticalOptions = LayoutOptions.Center;


        ExtendedImage logo = new ExtendedImage
        {
            HeightRequest = 59,
            HorizontalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("logo"),
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 300,
        };
        logo.SetDynamicResource(ExtendedImage.TintColorProperty, "LogoColor");

        _logoSection.Children.Add(logo);

        _mainGrid.Children.Add(_logoSection);

        Grid.SetRow(_signinControls, 1);
        _signinControls.IsVisible = false;
        _signinControls.RowSpacing = 0;
        _signinControls.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition { Height = GridLength.Auto },
            new RowDefinition { Height = GridLength.Star },
            new RowDefinition { Height = GridLength.Auto }
        };


        // HEADER

        HorizontalStackLayout header = new HorizontalStackLayout
        {
            Padding = new Thickness(left: 0, top: 0, right: 0, bottom: 25)
        };
        Grid.SetRow(header, 0);
        header.SetBinding(IsVisibleProperty, static (SignInLandingPageViewModel vm) => vm.HasSavedSystems);

        var connectedListLabel = new ExtendedLabel();
        connectedListLabel.SetBinding(Label.TextProperty,
            ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = "STE_LABEL_SYSTEMS" }).ProvideValue(null));

        connectedListLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
        connectedListLabel.FontSize = Device.GetNamedSize(NamedSize.Title, connectedListLabel.GetType());

        header.Children.Add(connectedListLabel);

        var statusServerIcon = new FontImageSource
        {
            FontFamily = "GenFont",
            Glyph = (string)((IMarkupExtension)new IconExtension { Source = Icons.unverified }).ProvideValue(null),
            Size = Device.GetNamedSize(NamedSize.Title, typeof(FontImageSource))
        };
        statusServerIcon.SetDynamicResource(FontImageSource.ColorProperty, "ForegroundColor");

        var statusServerImage = new Image
        {
            Source = statusServerIcon
        };
        statusServerImage.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandProperty, static (SignInLandingPageViewModel vm) => vm.ShowServerStatusInfoPopupCommand);

        header.Children.Add(statusServerImage);

        _signinControls.Children.Add(header);

        RefreshView signInHistoryRefreshView = new RefreshView
        {
            Margin = new Thickness(
                left: (double)Resources["pageSideOffsettingPaddingInPixels"], 
                top: 0, 
                right: (double)Resources["pageSideOffsettingPaddingInPixels"], 
                bottom: 0)
        };
        Grid.SetRow(signInHistoryRefreshView, 1);
        {
            // BODY

            {
                signInHistoryRefreshView.SetBinding(
                    RefreshView.IsRefreshingProperty,
                    static (SignInLandingPageViewModel vm) => vm.IsRefreshing
                );
                signInHistoryRefreshView.SetBinding(
                    RefreshView.CommandProperty,
                    static (SignInLandingPageViewModel vm) => vm.RefreshServersCommand
                );

                CollectionView signInHistory = new CollectionView
                {
                    VerticalOptions = LayoutOptions.Start,
                    VerticalScrollBarVisibility = DeviceInfo.Platform == DevicePlatform.Android ? ScrollBarVisibility.Always : ScrollBarVisibility.Default,
                };
                {
                    {
                        signInHistory.SetBinding(
                            ItemsView.ItemsSourceProperty, 
                            static (SignInLandingPageViewModel vm) => vm.SignInRowEntries
                        );
                    }

                    VerticalStackLayout signInLandingPageFooter = new VerticalStackLayout
                    {
                        Spacing = 20,
                    };
                    {
                        #region DEMO SYSTEM BUTTON

                        ReactiveButton demoSystemButton = new ReactiveButton
                        {
                            HeightRequest = 50,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            WidthRequest = 300
                        };

                        demoSystemButton.SetBinding(ReactiveButton.TextProperty,
                            static (SignInLandingPageViewModel vm) => vm.IsDemoSystemLoggingIn,
                            converter: (IValueConverter)Resources["IsDemoSystemConnectingToButtonLabelConverter"]);

                        demoSystemButton.SetDynamicResource(ReactiveButton.TextColorProperty, "ForegroundColor");
                        demoSystemButton.SetBinding(ReactiveButton.IsEnabledProperty,
                            static (SignInLandingPageViewModel vm) => vm.IsDemoSystemLoggingIn,
                            converter: (IValueConverter)Resources["NotConverter"]);

                        demoSystemButton.SetBinding(ReactiveButton.CommandProperty,
                            static (SignInLandingPageViewModel vm) => vm.AddASystemCommand);

                        demoSystemButton.SetDynamicResource(ReactiveButton.BackgroundColorProperty, "Accent");
                        demoSystemButton.SetBinding(ReactiveButton.ShowActivityIndicatorProperty,
                            static (SignInLandingPageViewModel vm) => vm.IsDemoSystemLoggingIn);

                        signInLandingPageFooter.Children.Add(demoSystemButton);

                        #endregion

                        signInHistory.SetValue(ItemsView.EmptyViewProperty, signInLandingPageFooter);

                        {
                            VerticalStackLayout footer = new VerticalStackLayout
                            {
                                Spacing = 0,
                                Margin = new Thickness(0),
                                Padding = new Thickness(left: 0, top: 0, right: 0, bottom: 40)
                            };

                            signInHistory.SetValue(StructuredItemsView.FooterProperty, footer);
                        }
                    }

                    signInHistory.SetValue(ItemsView.ItemTemplateProperty, new DataTemplate(CreateSignInHistoryRow));
                }

                signInHistoryRefreshView.Content = signInHistory;
            }

            _signinControls.Children.Add(signInHistoryRefreshView);
        }

        {
            // ADD A SYSTEM BUTTON

            {
                ExtendedGrid buttonGradient = new ExtendedGrid();
                {
                    GradientStop transparentStop = new GradientStop()
                    {
                        Color = Colors.Transparent,
                        Offset = 0f
                    };

                    GradientStop middleStop = new GradientStop()
                    {
                        Offset = 0.5f
                    };
                    middleStop.SetDynamicResource(GradientStop.ColorProperty, "BackgroundColor");

                    GradientStop endStop = new GradientStop()
                    {
                        Offset = 1f
                    };
                    endStop.SetDynamicResource(GradientStop.ColorProperty, "BackgroundColor");

                    LinearGradientBrush brush = new LinearGradientBrush()
                    {
                        GradientStops =
                        [
                            transparentStop,
                            middleStop,
                            endStop,
                        ],
                        EndPoint = new Point(0, 1)
                    };
                    
                    buttonGradient.Background = brush;
                }

                Grid.SetRow(buttonGradient, 1);
                buttonGradient.HeightRequest = 50;
                buttonGradient.Margin = new Thickness(-1);
                buttonGradient.VerticalOptions = LayoutOptions.End;
                buttonGradient.InputTransparent = true;

                _signinControls.Children.Add(buttonGradient);
            }
            
            ExtendedLabel connectNewSystemLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            Grid.SetRow(connectNewSystemLabel, 2);

            connectNewSystemLabel.SetDynamicResource(Label.TextColorProperty, "Accent");

            connectNewSystemLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = "STE_LABEL_CONNECT_NEW_SYSTEM" }).ProvideValue(null));

            connectNewSystemLabel.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandProperty,
                static (SignInLandingPageViewModel vm) => vm.AddASystemCommand);
            
            var multiBinding = new MultiBinding();
            multiBinding.Converter = (IMultiValueConverter)Resources["MultiBindingAllTrueConverter"];

            multiBinding.Bindings.Add(Binding.Create(static (SignInLandingPageViewModel vm) => vm.HasSavedSystems));
            multiBinding.Bindings.Add(Binding.Create(static (SignInLandingPageViewModel vm) => vm.IsLoggingIn, converter: (IValueConverter)Resources["NotConverter"]));
            connectNewSystemLabel.SetBinding(IsVisibleProperty, multiBinding);

            _signinControls.Children.Add(connectNewSystemLabel);
        }

        {
            ExtendedLabel demoSystemLabel = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            
            demoSystemLabel.SetBinding(IsVisibleProperty,
                static (SignInLandingPageViewModel vm) => vm.DemoButtonVisible);
            Grid.SetRow(demoSystemLabel, 2);
            demoSystemLabel.SetDynamicResource(Label.TextColorProperty, "Accent");
            demoSystemLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = "STE_LABEL_DEMO_SYSTEM" }).ProvideValue(null));
            demoSystemLabel.SetBinding(
                Label.IsEnabledProperty,
                static (SignInLandingPageViewModel vm) => vm.IsDemoSystemLoggingIn,
                converter: (IValueConverter)Resources["NotConverter"]);
            demoSystemLabel.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandProperty,
                static (SignInLandingPageViewModel vm) => vm.ConnectToDemoCommand);

            _signinControls.Children.Add(demoSystemLabel);
        }

        {
            #region CANCEL BUTTON

            var cancelationButton = new ExtendedLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
            };
            Grid.SetRow(cancelationButton, 2);
            cancelationButton.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = "STE_LABEL_ABORT_SIGN_IN" }).ProvideValue(null));
            cancelationButton.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandProperty,
                static (SignInLandingPageViewModel vm) => vm.CancelCommand);
            cancelationButton.SetBinding(Label.TextColorProperty,
                static (SignInLandingPageViewModel vm) => vm.CanCancelSignIn,
                converter: (IValueConverter)Resources["CanCancelToButtonColorConverter"]);
            cancelationButton.SetBinding(IsEnabledProperty,
                static (SignInLandingPageViewModel vm) => vm.CanCancelSignIn);
            cancelationButton.SetBinding(IsVisibleProperty,
                static (SignInLandingPageViewModel vm) => vm.IsLoggingIn);


            #endregion

            _cancelButton = cancelationButton;
        }

        _signinControls.Children.Add(_cancelButton);

        _mainGrid.Children.Add(_signinControls);

        {
            #region SETTINGS BUTTON

            var settingsButton = new IconLabelButton()
            {
                Margin = new Thickness(0, 0, 0, 16),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(settingsButton, 2);
            settingsButton.SetBinding(IconLabelButton.CommandProperty,
                static (SignInLandingPageViewModel vm) => vm.ShowSettingsCommand);

            settingsButton.SetBinding(IconLabelButton.TextProperty,
                ((IMarkupExtension<BindingBase>)new Lantedor.Resources.ResourceExtension { Source = "Str_Settings" }).ProvideValue(null));
            settingsButton.SetValue(IconLabelButton.BorderColorProperty, Colors.Transparent);
            settingsButton.Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.settings }).ProvideValue(null);
            settingsButton.SetDynamicResource(IconLabelButton.IconColorProperty, "Accent");
            settingsButton.SetValue(IconLabelButton.IconFontSizeProperty, 24);
            settingsButton.SetValue(IconLabelButton.FontSizeProperty, 12);

            #endregion
            
            _mainGrid.Children.Add(settingsButton);
        }

        SignInLandingPageCtl.SetValue(ViewModelHelper.AutowireViewModelProperty, true);
        SignInLandingPageCtl.Content = _mainGrid;
    }

    /// <summary>
    /// One saved system: display name, user name and, when aliased, the directory; the status icon
    /// takes the server status colour, and the options icon gives way to a spinner while signing
    /// in. Taps and options go to the page view model found up the tree.
    /// </summary>
    private View CreateSignInHistoryRow()
    {
        // A row's binding context is its entry item, so page commands are reached by searching the
        // ancestors for a binding context of the view model type.
        var pageViewModel = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SignInLandingPageViewModel));
        // The RefreshView's -40 margin cancels the page's 40 margin. This padding puts 40 back
        // inside each row, so text lines up with the header while separators run edge to edge.
        var pageSideMargins = (double)Resources["pageSideMarginsInPixels"];

        var row = new ActionableViewCell
        {
            HeightRequest = 60,
            PrimaryInfoTextSize = 20,
            SecondaryInfoTextSize = 17,
            TertiaryInfoTextSize = 17,
            Icon = (string)((IMarkupExtension)new IconExtension { Source = Icons.Server }).ProvideValue(null),
            IconSize = 24,
            IconVerticalAlignment = TextAlignment.Start,
            IsSeparatorVisible = true,
            RowSpacing = 5,
            Padding = new Thickness(pageSideMargins, 0, pageSideMargins, 0),
        };
        // These paths resolve against the entry item, and nested paths such as SignInInfo.Username
        // walk into its sign-in info.
        row.SetBinding(ActionableViewCell.PrimaryInfoProperty, nameof(SignInHistoryRowEntryItem.SystemDisplayName));
        row.SetBinding(ActionableViewCell.SecondaryInfoProperty, "SignInInfo.Username");
        row.SetDynamicResource(ActionableViewCell.SecondaryInfoTextColorProperty, "ForegroundDisabledOpaqueColor");
        row.SetBinding(ActionableViewCell.TertiaryInfoProperty, "SignInInfo.Directory");
        row.SetDynamicResource(ActionableViewCell.TertiaryInfoTextColorProperty, "ForegroundDisabledOpaqueColor");
        row.SetBinding(ActionableViewCell.ShowTertiaryInfoProperty, nameof(SignInHistoryRowEntryItem.HasAlias));
        row.SetBinding(ActionableViewCell.IconColorProperty, nameof(SignInHistoryRowEntryItem.ServerStatus), converter: (IValueConverter)Resources["ServerStatusToColorConverter"]);
        // Both bindings read IsBeingLoggedInto. While it is true, the options icon is hidden and
        // the spinner shows in its place.
        row.SetBinding(ActionableViewCell.IsOptionsIconVisibleProperty, nameof(SignInHistoryRowEntryItem.IsBeingLoggedInto), converter: (IValueConverter)Resources["NotConverter"]);
        row.SetBinding(ActionableViewCell.ActivityIndicatorVisibleProperty, nameof(SignInHistoryRowEntryItem.IsBeingLoggedInto));
        row.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandProperty, new Binding(nameof(SignInLandingPageViewModel.SelectServerEntryCommand), source: pageViewModel));
        // SelfPath passes the entry item itself as the parameter, so the shared page command knows
        // which system was tapped.
        row.SetBinding(Lantedor.Mobile.UI.Behaviors.TapGesture.CommandParameterProperty, Binding.SelfPath);
        row.SetBinding(ActionableViewCell.OptionsCommandProperty, new Binding(nameof(SignInLandingPageViewModel.ShowServerSettingsCommand), source: pageViewModel));
        // The options command gets the same entry item as its parameter, so the server settings
        // apply to this row's system.
        row.SetBinding(ActionableViewCell.OptionsCommandParameterProperty, Binding.SelfPath);
        return row;
    }
}
