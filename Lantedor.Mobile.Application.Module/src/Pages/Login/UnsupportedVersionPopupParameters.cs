/*
 * Navigation parameters for a popup whose task completes with a bool.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.Login
{
    public sealed class UnsupportedVersionPopupParameters : TaskCompletionNavigationParameters<bool>
    {
    }
}
