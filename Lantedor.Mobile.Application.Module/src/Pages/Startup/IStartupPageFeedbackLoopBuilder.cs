using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Mobile.Application.Services;

namespace Lantedor.Mobile.Application.Pages.Startup
{
    /// <summary>
    /// Selects which kind of environment startup targets.
    /// </summary>
    internal enum EnvironmentType
    {
        Horizon,
        HorizonTest,
        ScMobile,
    }

    /// <summary>
    /// Builds the startup loop; isFromStartup tells whether it runs at application launch, and the
    /// Horizon browser handles authentication there.
    /// </summary>
    internal interface IStartupPageFeedbackLoopBuilder
    {
        /// <summary>
        /// Creates the <see cref="IFeedbackLoop"/>.
        /// </summary>
        /// <param name="horizonOidcBrowser">Browser to authenticate with Horizon.</param>
        /// <returns>An instance of <see cref="IFeedbackLoop"/>.</returns>
        IFeedbackLoop Build(bool isFromStartup, IHorizonOidcBrowser horizonOidcBrowser);
    }
}
