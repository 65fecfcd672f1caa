/*
 * Builds sign-in credentials for a demo system from the demo system service's configuration and
 * reports them as an event. On success the event carries basic sign-in data with the configured
 * directory, username and password, plus a sign-in info entry that uses a localized alias. A
 * missing configuration or any other exception is logged, a short localized toast is shown, and an
 * event with both values null is returned.
 */
using System;
using System.Linq;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Carries no data, because the demo configuration comes entirely from the injected service.
/// </summary>
internal sealed record RetrieveDemoSystemSignInInfoState : Lantedor.FeedbackLoop.IState;

internal sealed record DemoSystemSignInInfoRetrievedEvent(SignInData? SignInData, SignInInfo? SignInInfo) : Lantedor.FeedbackLoop.IEvent
{
    /// <summary>
    /// A failed retrieval sets both values to null, so checking both covers the error path in
    /// Execute.
    /// </summary>
    public bool IsSuccessful => SignInData is not null && SignInInfo is not null;
}

/// <summary>
/// Will try to extract the demo system configuration.
/// </summary>
internal sealed class RetrieveDemoSystemSignInInfoSideEffect
{
    private readonly IDemoSystemService _demoSystemService;

    private readonly ILogger _logger;

    private readonly IToastMessageService _toastMessageService;
    private readonly IResourcesProviderService _resourcesProviderService;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RetrieveDemoSystemSignInInfoSideEffect" /> class.
    /// </summary>
    /// <param name="demoSystemService">The demo system service.</param>
    /// <param name="loggerFactory">The logger factory.</param>
    /// <param name="toastMessageService">The toast message service.</param>
    public RetrieveDemoSystemSignInInfoSideEffect(IDemoSystemService demoSystemService,
        ILoggerFactory loggerFactory,
        IToastMessageService toastMessageService,
        IResourcesProviderService resourcesProviderService)
    {
        _demoSystemService = demoSystemService;
        _logger = loggerFactory.CreateLogger<RetrieveDemoSystemSignInInfoSideEffect>();
        _toastMessageService = toastMessageService;
        _resourcesProviderService = resourcesProviderService;
    }

    /// <summary>
    ///     Executes the specified execution context.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    public Lantedor.FeedbackLoop.IEvent Execute(Lantedor.FeedbackLoop.ExecutionContext? executionContext = null)
    {
        try
        {
            if (_demoSystemService.TryGetDemoSystemConfigData(out var demoSystemConfig))
            {
                // The empty list gives the sign-in data no load-balanced directories.
                var basicSignInData = new SignInData.BasicSignInData(demoSystemConfig.Directory,
                    demoSystemConfig.Username,
                    demoSystemConfig.Password,
                    Enumerable.Empty<string>().ToReadOnlyList());

                var signInInfo = new SignInInfo(demoSystemConfig.Directory)
                {
                    Alias = _resourcesProviderService.GetString("STE_LABEL_DEMO_DIRECTORY"),
                    Username = demoSystemConfig.Username,
                };

                return new DemoSystemSignInInfoRetrievedEvent(basicSignInData, signInInfo);
            }
            else
            {
                // Throwing here sends a missing configuration through the same logging, toast and
                // null event as any other failure.
                throw new Exception("A Demo system configuration could not be found");
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Error encountered when connecting to the demo system");

            _toastMessageService.DisplayShortToast(_resourcesProviderService.GetString("STE_MESSAGE_ERROR_DEMO_SYSTEM_UNAVAILABLE"));
            
            // Callers see this as IsSuccessful being false, after the user has already been shown
            // the toast.
            return new DemoSystemSignInInfoRetrievedEvent(null, null);
        }
    }
}
