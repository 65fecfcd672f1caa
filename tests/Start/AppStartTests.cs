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
        var data = Path.Combine(Path.GetTempPath(), "lantedor-start-" + Guid.NewGuid().ToString("N"));
        var output = new StringWriter();
        var (consoleIn, consoleOut) = (Console.In, Console.Out);
        var synchronizationContext = SynchronizationContext.Current;
        InstanceResolver.SetContainer(null);
        Console.SetIn(new StringReader("show\nmenu\nback\ntap Connect new system\nwait 1\nquit\n"));
        Console.SetOut(TextWriter.Synchronized(output));
        int code;
        try
        {
            var options = HostOptions.Parse(["--data", data, "--fresh"], out _);
            code = HostRunner.Run(options, AppStart.CreateMauiApp, AppStart.Created, AppStart.BackButtonPressed);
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

        var transcript = output.ToString();
        Assert.Equal(0, code);
        Assert.DoesNotContain("! the app failed", transcript);
        var startup = transcript.IndexOf("[screen] StartupPage", StringComparison.Ordinal);
        var landing = transcript.IndexOf("[screen] SignInLandingPage", StringComparison.Ordinal);
        Assert.True(startup >= 0 && landing > startup, transcript);
        Assert.Contains("[1 Connect new system]", transcript);
        Assert.Contains("(FlyoutContent, menu open)", transcript);
        Assert.True(transcript.IndexOf("[screen] AddOrModifyASystemPage", landing, StringComparison.Ordinal) > landing, transcript);
    }
}
