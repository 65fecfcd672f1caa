/*
 * Contract for starting call handling from launch-intent extras, including on resume.
 */
using Android.OS;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    public interface IPushNotificationCallInitiatorAdapter
    {
        void Initialize(Bundle launchIntentExtras, bool isFromResume);
    }
}
