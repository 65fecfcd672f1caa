/*
 * Keeps the step's comment editor in view while it is being edited. Focusing or leaving the editor
 * scrolls it to the top and, on iOS, hides the name, description and bottom actions only while it
 * has focus. Between the keyboard service's will-show and showed events, each scroll pulls the
 * view back to the editor.
 */
using CommunityToolkit.Maui.Views;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Helpers;

namespace Lantedor.Mobile.MissionControl.Pages.Views;


public partial class ProceduresPage : ContentPage
{
    IKeyboardService _keyboardService;
    bool _adjustScrollViewer;

    public ProceduresPage()
    {
        InitializeComponent();
        // The step's options and links are drawn with the templates built in code.
        BindableLayout.SetItemTemplate(OptionsLayout, CreateStepOptionItemTemplate());
        BindableLayout.SetItemTemplate(LinksLayout, new DataTemplate(CreateLinkLabel));

        CommentEditor.Focused += OnCommentEditorFocused;
        // Unfocus uses the same handler, so the iOS visibility toggle shows the hidden views again
        // when editing ends.
        CommentEditor.Unfocused += OnCommentEditorFocused;
        _keyboardService = InstanceResolver.Resolve<IKeyboardService>();
        _keyboardService.KeyboardShowed += OnKeyboardShowed;
        _keyboardService.KeyboardWillShow += OnKeyboardWillShow;
        scrollViewer.Scrolled += OnScrolled;
    }

    async void OnScrolled(object sender, ScrolledEventArgs e)
    {
        if (_adjustScrollViewer && scrollViewer.Y > CommentEditor.Y)
            await scrollViewer.ScrollToAsync(CommentEditor, ScrollToPosition.Start, false);
    }

    void OnKeyboardWillShow(object sender, EventArgs e)
    {
        // Opens the window that OnKeyboardShowed closes; any scroll in between snaps back to the
        // editor.
        _adjustScrollViewer = true;
    }

    void OnKeyboardShowed(object sender, EventArgs e)
    {
        _adjustScrollViewer = false;
    }

    async void OnCommentEditorFocused(object sender, FocusEventArgs e)
    {
        await scrollViewer.ScrollToAsync(CommentEditor, ScrollToPosition.Start, false);

        if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            NameLabel.IsVisible = !CommentEditor.IsFocused;
            DescriptionLabel.IsVisible = !CommentEditor.IsFocused;
            BottomActionsGrid.IsVisible = !CommentEditor.IsFocused;
        }
    }

    async void OnChoiceButtonPressed(object sender, EventArgs e)
    {
        // The button only scrolls and blinks when the comment is shown as required; otherwise it
        // does nothing here.
        if (requiredCommentLabel.IsVisible)
        {
            await scrollViewer.ScrollToAsync(_commentStackLayout, ScrollToPosition.Center, false);
            await AnimationHelper.Blink(requiredCommentLabel, 2, 250, 250);
        }
    }
}
