namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Reads the device's own time-format setting.
    /// </summary>
    public interface INativeTimeFormatService
    {
        /// <summary>
        /// Method that check if the time format is 24-hour based
        /// </summary>
        /// <returns>true when 24-hour, otherwise false.</returns>
        bool CheckIs24TimeFormat();
    }
}
