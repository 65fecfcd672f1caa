namespace Lantedor.Mobile.Windows.Controls.Pages
{
    using Lantedor.Mobile.Core.Navigation;

    /// <summary>
    /// Parameters class for <see cref="TimeSelectorPageViewModel"/>.
    /// </summary>
    public sealed class TimeSelectorParameters : TaskCompletionNavigationParameters<DateTime?>
    {
        /// <summary>
        /// Gets or sets the title of the view.
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the initially selected time.
        /// </summary>
        public DateTime InitialTime { get; set; }

        /// <summary>
        /// Gets or sets minimum time that can be selected. <see langword="null"/> to set no minimum time.
        /// </summary>
        public DateTime? MinimumDate { get; set; }

        /// <summary>
        /// Gets or sets maximum time that can be selected. <see langword="null"/> to set no maximum time.
        /// </summary>
        public DateTime? MaximumTime { get; set; }
    }
}
