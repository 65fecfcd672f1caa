using Lantedor.Host;
using Lantedor.Mobile.Core.Container;
using Lantedor.Tests.Server;
using Lantedor.Tests.Start;

namespace Lantedor.Tests.Controls;

/// <summary>
/// The app started as the phone stand-in starts it, signed in to the Security Center stand-in: an
/// entity tapped in the area view opens the drawer, whose widgets are built with their views from
/// the markup loaded at run time.
/// </summary>
[Collection(AppStartCollection.Name)]
public sealed class DrawerWidgetTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public void An_intrusion_area_tapped_in_the_area_view_shows_its_widget_in_the_drawer()
    {
        var transcript = RunApp([
            .. SignInAsAdministrator(server.Address), "wait 20 Favorites",
            "menu", "tap Areaview", "wait 10 Head office", "tap Head office", "wait 10 Office perimeter",
            "tap Office perimeter", "wait 10 Abnormal states", "show", "quit"]);

        var drawer = transcript[transcript.LastIndexOf("> show", StringComparison.Ordinal)..];
        Assert.DoesNotContain("An error occurred while creating the drawer", transcript);
        // The area's widget: its state, the arming action and the inputs it lists.
        Assert.Contains("Disarmed not ready", drawer);
        Assert.Contains(" Arm]", drawer);
        Assert.Contains("Office window contact", drawer);
    }

    /// <summary>
    /// The commands that add the stand-in at <paramref name="address"/> as a new system, up to its
    /// sign-in options.
    /// </summary>
    internal static string[] AddSystem(string address) =>
        ["tap Connect new system", "wait 5 Directory", $"type 1 {address}", "wait 5 Continue", "tap Continue"];

    /// <summary>
    /// The commands that add the stand-in at <paramref name="address"/> as a new system and sign in
    /// to it as the administrator.
    /// </summary>
    internal static string[] SignInAsAdministrator(string address) =>
        [.. AddSystem(address), "wait 5 Signin", "type 1 admin", "type 2 pass", "tap Signin"];

    internal static string RunApp(params string[] commands)
    {
        var data = Path.Combine(Path.GetTempPath(), "lantedor-drawer-" + Guid.NewGuid().ToString("N"));
        try
        {
            return RunApp(data, true, commands);
        }
        finally
        {
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }
    }

    /// <summary>
    /// Runs the app with the phone's storage in <paramref name="data"/>, kept for a later run;
    /// <paramref name="fresh"/> starts it empty, as a newly installed app.
    /// </summary>
    internal static string RunApp(string data, bool fresh, params string[] commands)
    {
        var output = new StringWriter();
        var (consoleIn, consoleOut) = (Console.In, Console.Out);
        var synchronizationContext = SynchronizationContext.Current;
        InstanceResolver.SetContainer(null);
        Console.SetIn(new StringReader(string.Join("\n", commands) + "\n"));
        Console.SetOut(TextWriter.Synchronized(output));
        try
        {
            var options = HostOptions.Parse(fresh ? ["--data", data, "--fresh"] : ["--data", data], out _);
            Assert.Equal(0, HostRunner.Run(options, AppStart.CreateMauiApp, AppStart.Created, AppStart.BackButtonPressed));
        }
        finally
        {
            Console.SetIn(consoleIn);
            Console.SetOut(consoleOut);
            SynchronizationContext.SetSynchronizationContext(synchronizationContext);
            InstanceResolver.SetContainer(null);
        }

        return output.ToString();
    }
}
