using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Video.Pages.ViewModels;
using Lantedor.Mobile.Windows.Controls.Controls;

namespace Lantedor.Mobile.Video.Pages.Views;

/// <summary>
/// Camera events report: the page is built in code (CameraEventsReportPage.xaml.cs); the card of
/// the list mode is the one CameraEventsReportPage.xaml describes, the tile of the thumbnail mode
/// the one <see cref="CreateEventResultTemplate"/> builds.
/// </summary>
public partial class CameraEventsReportPage
{
    private CameraEventsReportPage ctl;

    public CameraEventsReportPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Builds one card of the list mode for a <see cref="CameraEventResultItem"/>.
    /// </summary>
    private sealed class CameraEventResultListTemplateLoader
    {
        public CameraEventsReportPage root;

        public object LoadDataTemplate()
        {
            var card = new Card
            {
                HeightRequest = 75,
                Padding = new Thickness(8),
                VerticalOptions = LayoutOptions.Center
            };
            card.SetBinding(BackgroundColorProperty, new Binding(nameof(CameraEventResultItem.IsSelected), BindingMode.OneWay, root.GetConverter("SelectedToBackgroundColor")));
            card.SetValue(TapGesture.AnimatedProperty, false);
            card.SetBinding(TapGesture.CommandProperty,
                new Binding(nameof(CameraEventsReportPageViewModel.GoToVideoCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CameraEventsReportPageViewModel))));
            card.SetBinding(TapGesture.CommandParameterProperty, new Binding("."));
            card.SetBinding(Card.IconProperty, new Binding(nameof(CameraEventResultItem.EventType), BindingMode.OneTime, root.GetConverter("EventTypeToIconConverter")));
            card.SetBinding(Card.MainTextProperty, new Binding(nameof(CameraEventResultItem.Message), BindingMode.OneTime, root.GetConverter("BookmarkMessageToDetailsConverter")));
            card.SetBinding(Card.SecondaryTextProperty, new Binding(nameof(CameraEventResultItem.CameraName), BindingMode.OneTime));
            card.SetBinding(Card.TertiaryTextProperty, new Binding(nameof(CameraEventResultItem.Timestamp), BindingMode.OneTime, root.GetConverter("SmartTimeConverter")));
            card.SetBinding(Card.ThumbnailProperty, new Binding(nameof(CameraEventResultItem.Thumbnail), BindingMode.OneWay));
            return card;
        }
    }

    /// <summary>
    /// Builds one tile of the thumbnail mode.
    /// </summary>
    private sealed class CameraEventResultThumbnailTemplateLoader
    {
        public CameraEventsReportPage root;

        public object LoadDataTemplate() => root.CreateEventResultTemplate().CreateContent();
    }
}
