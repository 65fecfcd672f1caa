/*
 * Opens a write stream to a URI over the signed-in client's REST connection, using the injected
 * stream writer. It returns null instead of throwing when there is no session or when opening
 * fails, and logs why, so callers must check the result for null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services.Streams;

/// <summary>
/// Opens upload streams to the mobile server the user is signed in to.
/// </summary>
public sealed class PushStreamService : IPushStreamService
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IHttpStreamWriter _httpStreamWriter;
    private readonly ILogger<PushStreamService> _logger;

    public PushStreamService(IWorkspaceSecurityCenterClient scClient, IHttpStreamWriter httpStreamWriter, ILogger<PushStreamService> logger)
    {
        _scClient = scClient;
        _httpStreamWriter = httpStreamWriter;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<Stream> StartStreamAsync(string uri)
    {
        // Rest is read once into a local, so the null check and the OpenAsync call use the same
        // instance.
        var rest = _scClient.Rest;
        if (rest == null || !_scClient.IsLoggedOn)
        {
            _logger.LogWarning("No stream to {Uri}: not signed in", uri);
            return null;
        }

        try
        {
            return await _httpStreamWriter.OpenAsync(rest, uri).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The stream to {Uri} could not be opened", uri);
            return null;
        }
    }
}
