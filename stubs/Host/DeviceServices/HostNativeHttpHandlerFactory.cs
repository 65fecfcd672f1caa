// Stands in for the phone and MAUI's Android platform: the platform's HTTP handler for the server connections.
using Lantedor.Mobile.Core.Network;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host's own .NET HTTP handler takes the place of Android's.
/// </summary>
public sealed class HostNativeHttpHandlerFactory : INativeHttpHandlerFactory
{
    public HttpMessageHandler CreateHttpMessageHandler() => new HttpClientHandler();
}
