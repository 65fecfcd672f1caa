using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Navigation parameters of the sign-in landing page.
    /// </summary>
    public sealed class SignInLandingPageParameters : NavigationParameters
    {
        /// <summary>
        /// True when the page is shown as the app starts, which plays the long entrance animation.
        /// </summary>
        public bool Startup { get; set; }

        /// <summary>
        /// A saved system whose sign-in info was found invalid; the page starts from it.
        /// </summary>
        public SignInInfo InvalidSignInInfo { get; set; }
    }
}
