using Microsoft.AspNetCore.Builder;

namespace Lantedor.Tests.Server;

/// <summary>
/// The Security Center stand-in, started in this process on a free loopback port for the tests
/// of one class (its store is seeded afresh from its data file each time).
/// </summary>
public sealed class StandInServer : IAsyncLifetime
{
    private WebApplication _app;

    /// <summary>
    /// Gets the address the app's sign-in screens take as the server name ("http://127.0.0.1:port").
    /// </summary>
    public string Address { get; private set; }

    public async Task InitializeAsync()
    {
        _app = global::SecurityCenter.Program.Build(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
        await _app.StartAsync();
        Address = _app.Urls.First();
    }

    public async Task DisposeAsync()
    {
        // Event channels the tests left open are cut rather than waited for.
        await _app.StopAsync(new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token);
        await _app.DisposeAsync();
    }
}
