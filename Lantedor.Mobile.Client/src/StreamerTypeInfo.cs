/// <summary>
/// Holds the streamer types supported by a server.
/// </summary>
internal sealed record StreamerTypeInfo(string[] SupportedStreamers);
