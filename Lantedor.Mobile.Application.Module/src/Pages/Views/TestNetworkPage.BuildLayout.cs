/*
 * Builds the network-test page in code: a header with cancel, title and share, entries for
 * directory and interval, a log list, and start/stop buttons, all in one grid. Each control uses
 * typed bindings against TestNetworkPageViewModel, so the page's BindingContext must be that view
 * model for values and commands to resolve. Content is assigned last, replacing whatever the page
 * showed before.
 */
using CommunityToolkit.Maui.Converters;
using Lantedor.Mobile.Application.Pages.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Views;

public partial class TestNetworkPage : ContentPage
{
    private void BuildLayout()
    {
        this.SetBinding(TitleProperty, static (TestNetworkPageViewModel vm) => vm.Title);

        var cancelButton = new Button { Text = "Cancel" };
        // Cancel appears only when the view model reports the page as modal.
        cancelButton.SetBinding(IsVisibleProperty, static (TestNetworkPageViewModel vm) => vm.IsModalPage);

        var shareButton = new Button { Text = "Share" };
        shareButton.SetBinding(Button.CommandProperty, static (TestNetworkPageViewModel vm) => vm.ShareCommand);
        cancelButton.SetBinding(Button.CommandProperty, static (TestNetworkPageViewModel vm) => vm.OnCancelCommand);

        var titleLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
            FontAttributes = FontAttributes.Bold
        };
        titleLabel.SetBinding(Label.TextProperty, static (TestNetworkPageViewModel vm) => vm.Title);

        // The Auto side columns size to their buttons, and the Star middle column gives the title
        // all remaining width, keeping it centred.
        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.Add(cancelButton, 0, 0);
        header.Add(titleLabel, 1, 0);
        header.Add(shareButton, 2, 0);

        var directoryEntry = new Entry { Placeholder = "Directory" };
        directoryEntry.SetBinding(Entry.TextProperty, static (TestNetworkPageViewModel vm) => vm.Directory);

        // The numeric keyboard only changes the on-screen keys; the entry's text is still bound as
        // typed to TimeBetweenTests.
        var timeBetweenTestsEntry = new Entry { Placeholder = "Time between tests", Keyboard = Keyboard.Numeric };
        timeBetweenTestsEntry.SetBinding(Entry.TextProperty, static (TestNetworkPageViewModel vm) => vm.TimeBetweenTests);

        var logsView = new CollectionView
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var line = new Label();
                // The "." path binds to the item itself, so each log entry is shown as its own
                // text.
                line.SetBinding(Label.TextProperty, ".");
                return line;
            })
        };
        logsView.SetBinding(ItemsView.ItemsSourceProperty, static (TestNetworkPageViewModel vm) => vm.NetworkTestLogs);

        var startButton = new Button { Text = "Start" };
        startButton.SetBinding(Button.CommandProperty, static (TestNetworkPageViewModel vm) => vm.StartTestCommand);
        // Start and Stop both follow IsBusy, one through the inverter, so exactly one of them is
        // visible at any time.
        startButton.SetBinding(IsVisibleProperty, static (TestNetworkPageViewModel vm) => vm.IsBusy, converter: new InvertedBoolConverter());

        var stopButton = new Button { Text = "Stop" };
        stopButton.SetBinding(Button.CommandProperty, static (TestNetworkPageViewModel vm) => vm.StopTestCommand);
        stopButton.SetBinding(IsVisibleProperty, static (TestNetworkPageViewModel vm) => vm.IsBusy);

        // Only row 3 is Star, so the log list takes the leftover height while the other rows
        // shrink to their content.
        var layout = new Grid
        {
            Padding = 10,
            RowSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };
        layout.Add(header, 0, 0);
        layout.Add(directoryEntry, 0, 1);
        layout.Add(timeBetweenTestsEntry, 0, 2);
        layout.Add(logsView, 0, 3);
        layout.Add(new VerticalStackLayout { Children = { startButton, stopButton } }, 0, 4);

        Content = layout;
    }
}
