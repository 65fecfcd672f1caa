/*
 * Builds a single horizontal bar of video playback controls and adds it to this grid. Each control
 * is bound by property name to whatever object is the inherited BindingContext, and the names come
 * from VideoPlayerControlsViewModel.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;

namespace Lantedor.Mobile.Video.Controls.Views
{
    public partial class VideoPlayerControls : Grid
    {
        private void BuildControlBindings()
        {
            var videoControlButton = new ImageButton();
            // nameof only supplies the path string. The property is looked up on the
            // BindingContext at runtime, so renaming it in the view model keeps this path in step.
            videoControlButton.SetBinding(ImageButton.CommandProperty, nameof(VideoPlayerControlsViewModel.VideoControlCommand));

            var goLiveButton = new Button();
            // IsVisibleProperty is the inherited VisualElement property, so this button shows only
            // while CanUseGoLive is true.
            goLiveButton.SetBinding(IsVisibleProperty, nameof(VideoPlayerControlsViewModel.CanUseGoLive));

            var recordingSwitch = new Switch();
            // TwoWay means flipping the switch writes IsRecording back, and view model changes
            // move the switch.
            recordingSwitch.SetBinding(Switch.IsToggledProperty, nameof(VideoPlayerControlsViewModel.IsRecording), BindingMode.TwoWay);

            var timeButton = new Button();
            timeButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerControlsViewModel.GoToSpecificTimeCommand));
            timeButton.SetBinding(Button.TextProperty, nameof(VideoPlayerControlsViewModel.TimeText));

            // Has the same bindings as timeButton, so both buttons show the same text and run the
            // same command.
            var compactTimeButton = new Button();
            compactTimeButton.SetBinding(Button.CommandProperty, nameof(VideoPlayerControlsViewModel.GoToSpecificTimeCommand));
            compactTimeButton.SetBinding(Button.TextProperty, nameof(VideoPlayerControlsViewModel.TimeText));

            var relativeTimeLabel = new Label();
            relativeTimeLabel.SetBinding(Label.TextProperty, nameof(VideoPlayerControlsViewModel.RelativeTime));

            var ptzButton = new ImageButton();
            ptzButton.SetBinding(ImageButton.CommandProperty, nameof(VideoPlayerControlsViewModel.ShowPtzCommand));

            var extraOptionsBar = new HorizontalStackLayout();
            extraOptionsBar.SetBinding(BindableLayout.ItemsSourceProperty, nameof(VideoPlayerControlsViewModel.ExtraOptions), BindingMode.TwoWay);
            // BindableLayout creates one child from this template for each item in ExtraOptions.
            BindableLayout.SetItemTemplate(extraOptionsBar, CreateExtraOptionTemplate());

            var extraBarToggleButton = new ImageButton();
            extraBarToggleButton.SetBinding(ImageButton.CommandProperty, nameof(VideoPlayerControlsViewModel.ToggleExtraBarVisibilityCommand));

            // The collection initializer adds the controls in listed order, which sets their
            // left-to-right order.
            var controlsBar = new HorizontalStackLayout
            {
                videoControlButton,
                goLiveButton,
                recordingSwitch,
                timeButton,
                compactTimeButton,
                relativeTimeLabel,
                ptzButton,
                extraBarToggleButton,
                extraOptionsBar
            };

            // No row or column is set, so the bar lands in row 0, column 0.
            Children.Add(controlsBar);
        }
    }
}
