using Lantedor.Host;
using Lantedor.Mobile.Core.Container;

namespace Lantedor.Tests.Start;

/// <summary>
/// The app and the phone stand-in keep their state in statics (container, application, dispatcher,
/// console), so the start runs alone.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class AppStartCollection
{
    public const string Name = "App start";
}

[Collection(AppStartCollection.Name)]
public sealed class AppStartTests
{
    /// <summary>
    /// Started as the phone stand-in starts it, with no saved system: the startup page gives way to
    /// the sign-in landing page, which offers to connect a new system; the side menu opens and a tap
    /// on the offer opens the page that adds a system.
    /// </summary>
    [Fact]
    public void Start_WithoutSavedSystems_ShowsTheLandingPageThatAddsASystem()
    {
        var (code, transcript) = Start("show\nmenu\nback\ntap Connect new system\nwait 1\nquit\n");

        Assert.Equal(0, code);
        Assert.DoesNotContain("! the app failed", transcript);
        var startup = transcript.IndexOf("[screen] StartupPage", StringComparison.Ordinal);
        var landing = transcript.IndexOf("[screen] SignInLandingPage", StringComparison.Ordinal);
        Assert.True(startup >= 0 && landing > startup, transcript);
        Assert.Contains("[1 Connect new system]", transcript);
        Assert.Contains("(FlyoutContent, menu open)", transcript);
        Assert.True(transcript.IndexOf("[screen] AddOrModifyASystemPage", landing, StringComparison.Ordinal) > landing, transcript);
    }

    /// <summary>
    /// As a Horizon (cloud) build: the startup page is the portal's organisation picker.
    /// </summary>
    [Fact]
    public void Start_AsTheHorizonBuild_ShowsThePortalsOrganisationPicker()
    {
        var (code, transcript) = Start("quit\n", "--horizon");

        Assert.Equal(0, code);
        Assert.Contains("[screen] HorizonStartupPage", transcript);
        Assert.Contains("(web page: https://", transcript);
    }

    /// <summary>
    /// The developer settings, reached from the advanced settings of a development build, list
    /// the feature flags and the build's environments, each tab with its own settings.
    /// </summary>
    [Fact]
    public void DeveloperSettings_ListTheFeatureFlagsAndEnvironments()
    {
        var (_, transcript) = Start("menu\ntap Settings\nwait 5 Advanced\ntap Advanced\nwait 5 Dev mode\ntap Dev mode\nwait 5 UseNewClient\n" +
                                    "tab Environments\nwait 5 HORIZON_TEST\nshow\nquit\n");

        Assert.Contains("(7 HORIZON: off)", transcript[transcript.LastIndexOf("> show", StringComparison.Ordinal)..]);
        Assert.Contains("UseNewClient: off", transcript);
    }

    internal static (int Code, string Transcript) Start(string input, params string[] arguments) => Start(new StringReader(input), arguments);

    internal static (int Code, string Transcript) Start(TextReader input, params string[] arguments)
    {
        var data = Path.Combine(Path.GetTempPath(), "lantedor-start-" + Guid.NewGuid().ToString("N"));
        var output = new StringWriter();
        var (consoleIn, consoleOut) = (Console.In, Console.Out);
        var synchronizationContext = SynchronizationContext.Current;
        InstanceResolver.SetContainer(null);
        Console.SetIn(input);
        Console.SetOut(TextWriter.Synchronized(output));
        try
        {
            var options = HostOptions.Parse(["--data", data, "--fresh", .. arguments], out _);
            return (HostRunner.Run(options, AppStart.CreateMauiApp, AppStart.Created, AppStart.BackButtonPressed), output.ToString());
        }
        finally
        {
            Console.SetIn(consoleIn);
            Console.SetOut(consoleOut);
            SynchronizationContext.SetSynchronizationContext(synchronizationContext);
            InstanceResolver.SetContainer(null);
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }
    }
}
