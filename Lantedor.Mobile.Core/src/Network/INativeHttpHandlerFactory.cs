namespace Lantedor.Mobile.Core.Network;

/// <summary>
/// Makes the HTTP handler of the platform the application runs on, for the connections to the
/// server.
/// </summary>
public interface INativeHttpHandlerFactory
{
    HttpMessageHandler CreateHttpMessageHandler();
}
