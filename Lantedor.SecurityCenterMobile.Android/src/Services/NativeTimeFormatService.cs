using Lantedor.Mobile.Windows.Controls.Services;
using Android.Text.Format;
using Android.App;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    /// <summary>
    /// OS specific service used to retrieve parameters.
    /// </summary>
    public class NativeTimeFormatService : INativeTimeFormatService
    {
        /// <inheritdoc />
        public bool CheckIs24TimeFormat() => DateFormat.Is24HourFormat(Application.Context);
    }
}
