// Stands in for the phone and MAUI's Android platform: the phone's log (logcat), printed from warnings up.
using Microsoft.Extensions.Logging;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Prints the app's warnings and errors, with the exception's message, one line each.
/// </summary>
public sealed class HostLoggerProvider : ILoggerProvider
{
    private readonly TextWriter _output;

    public HostLoggerProvider(TextWriter output)
    {
        _output = output;
    }

    public ILogger CreateLogger(string categoryName) => new HostLogger(_output, categoryName);

    public void Dispose()
    {
    }

    private sealed class HostLogger(TextWriter output, string category) : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Warning && logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (IsEnabled(logLevel))
            {
                var reason = exception == null ? string.Empty : $" ({exception.GetType().Name}: {exception.Message})";
                output.WriteLine($"[log {logLevel}] {category[(category.LastIndexOf('.') + 1)..]}: {formatter(state, exception)}{reason}");
                if (exception != null && Environment.GetEnvironmentVariable("LANTEDOR_HOST_LOG_STACK") == "1")
                {
                    // The whole exception, inner ones and stacks included, when asked for.
                    output.WriteLine(exception);
                }
            }
        }
    }
}
