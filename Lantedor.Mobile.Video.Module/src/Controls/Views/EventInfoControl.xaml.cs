namespace Lantedor.Mobile.Video.Controls.Views
{
    using Lantedor.Mobile.Core.Mvvm;
    using Lantedor.Mobile.UI.Components;
    using Lantedor.Mobile.Video.Controls.ViewModels;
    using Lantedor.Mobile.Windows.Controls.Converters;

    /// <summary>
    /// Represents the EventInfoControl user interface for the Mobile Client.
    /// </summary>
    [AttachedViewModel(typeof(EventInfoControlViewModel))]
    public partial class EventInfoControl : ExtendedContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventInfoControl"/> class.
        /// </summary>
        public EventInfoControl()
        {
            // Loads the XAML, which starts the panel hidden, wires up its view model and adds the
            // behavior that slides it in from the top once IsVisible becomes true.
            this.InitializeComponent();
        }
    }
}
