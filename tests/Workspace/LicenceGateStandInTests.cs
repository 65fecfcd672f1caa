using System.Reflection;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.SecurityCenterMobile.Common;
using Lantedor.Tests.Server;
using Lantedor.Workspace;
using Lantedor.Tests.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Tests.Workspace;

/// <summary>
/// The app's module list loaded by the workspace once signed in to the Security Center stand-in,
/// whose licence has neither access control, video, maps nor AutoVu.
/// </summary>
public sealed class LicenceGateStandInTests(StandInServer server) : IClassFixture<StandInServer>
{
    internal sealed class RecordingLogger : ILogger<Lantedor.Workspace.Workspace>
    {
        public List<string> Messages { get; } = [];

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            lock (Messages)
            {
                Messages.Add(formatter(state, exception) + (exception == null ? "" : " " + exception));
            }
        }
    }

    /// <summary>
    /// Joins the workspace as the app does, hands it the app's module list and signs in to the stand-in.
    /// </summary>
    internal static async Task<(DryIocContainerExtension Container, IWorkspace Workspace, RecordingLogger Logger)> SignInAsync(string address)
    {
        var session = new SignInSession();
        var logger = new RecordingLogger();
        var container = new DryIocContainerExtension();
        // As the app: the core and common registrations, the application module loaded at start;
        // the phone's WebRTC is absent.
        MauiApp.CreateBuilder().UseMobileCore(container).UseSecurityCenterMobileCommon(container);
        container.RegisterInstance(typeof(IWebRtcPeerConnectionFactoryService), DispatchProxy.Create<IWebRtcPeerConnectionFactoryService, NullService>());
        container.RegisterInstance(typeof(IWorkspaceSecurityCenterClient), session.Client);
        container.RegisterInstance(typeof(IUserIdentityClaimsService), session.Claims);
        container.RegisterInstance(typeof(IRoleFeatureService), DispatchProxy.Create<IRoleFeatureService, NullService>());
        container.RegisterInstance(typeof(IThreadService), new ThreadService());
        container.RegisterInstance(typeof(ILogger<Lantedor.Workspace.Workspace>), logger);
        container.RegisterSingleton(typeof(IWorkspace), typeof(Lantedor.Workspace.Workspace));
        var workspace = container.Resolve<IWorkspace>();
        ((IModule)container.Resolve<Lantedor.Mobile.Application.Module>()).RegisterTypes(container);
        var loaded = new TaskCompletionSource();
        workspace.ModulesLoaded += (_, _) => loaded.TrySetResult();
        workspace.Initialize(ActiveModules.Modules.Where(module => module.InitializationMode == Lantedor.Mobile.Core.Modules.ModuleInitializationMode.WhenAppCreated));

        var result = await session.Flow.SignInAsync(new SignInData.BasicSignInData(address, "admin", "pass"), null);
        Assert.True(result.Succeeded);
        await loaded.Task.WaitAsync(TimeSpan.FromSeconds(20));

        return (container, workspace, logger);
    }

    [Fact]
    public async Task Unlicensed_modules_stay_unloaded_and_the_others_load()
    {
        var (_, workspace, logger) = await SignInAsync(server.Address);

        // Each licensed module is refused at the gate, before it is built: none of its pages or widgets appear.
        string[] refused = ["AccessControl", "Video", "Maps", "AutoVu"];
        var messages = string.Join("\n", logger.Messages);
        foreach (var name in refused)
        {
            var module = ActiveModules.Modules.Single(info => info.ModuleType.FullName == $"Lantedor.Mobile.{name}.Module").ModuleType;
            Assert.Contains($"not loaded: the licence has no {module.GetCustomAttribute<Lantedor.Workspace.Attributes.LicensableAttribute>().LicenseOption}", messages);
            Assert.DoesNotContain(workspace.Pages, page => page.GetType().Assembly == module.Assembly);
            Assert.DoesNotContain(workspace.Components, component => component.GetType().Assembly == module.Assembly);
        }

        // The unlicensed modules pass the licence and feature gates; those the phone's parts let build are loaded.
        Assert.True(refused.Length == logger.Messages.Count(message => message.Contains("not loaded:")), messages);
        foreach (var module in new[] { typeof(Lantedor.Mobile.General.Module), typeof(Lantedor.Mobile.AlprImageManager.Module) })
        {
            Assert.True(workspace.Pages.Any(page => page.GetType().Assembly == module.Assembly) || workspace.Components.Any(component => component.GetType().Assembly == module.Assembly), module.FullName);
            Assert.DoesNotContain($"Unable to find a constructor of {module.Namespace}.", messages);
        }
    }

    /// <summary>
    /// The side menu follows pages added and removed, not a reset of the list: signed out, the
    /// user's pages leave one by one, so the next user's menu holds none of them.
    /// </summary>
    [Fact]
    public async Task Signing_out_removes_the_users_pages_one_by_one()
    {
        var (container, workspace, _) = await SignInAsync(server.Address);
        var loaded = workspace.Pages.Count;
        var (removed, reset) = (0, false);
        workspace.Pages.CollectionChanged += (_, e) =>
        {
            removed += e.OldItems?.Count ?? 0;
            reset |= e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset;
        };

        await container.Resolve<IWorkspaceSecurityCenterClient>().SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.ManuallySignOut);
        for (var i = 0; i < 100 && workspace.Pages.Count > 0; i++) await Task.Delay(50);

        Assert.True(loaded > 0);
        Assert.False(reset);
        Assert.Equal(loaded, removed);
    }
}
