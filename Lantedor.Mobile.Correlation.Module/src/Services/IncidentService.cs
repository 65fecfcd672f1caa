using Lantedor.Client;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Correlation.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Correlation.Services;

/// <summary>
/// Creates Security Center incidents at a location of the map, through the system configuration,
/// and stores the pictures taken for them in their attached data.
/// </summary>
internal sealed class IncidentService : IIncidentService
{
    /// <summary>
    /// The kind under which the pictures of an incident are attached.
    /// </summary>
    internal const string ImagesKind = "Images";

    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly INavigationService _navigationService;
    private readonly IMapService _mapService;
    private readonly ICorrelationService _correlationService;
    private readonly ILogger<IncidentService> _logger;

    public IncidentService(IWorkspaceSecurityCenterClient client, INavigationService navigationService, IMapService mapService,
        ICorrelationService correlationService, ILogger<IncidentService> logger)
    {
        _client = client;
        _navigationService = navigationService;
        _mapService = mapService;
        _correlationService = correlationService;
        _logger = logger;
    }

    /// <summary>
    /// Pictures travel in the incident itself, so they can be attached whenever the server is
    /// reached.
    /// </summary>
    public Task<bool> AreAttachmentsAvailable() => Task.FromResult(_client.IsLoggedOn);

    /// <summary>
    /// Opens the page where the user describes the incident to create at the location.
    /// </summary>
    public Task CreateIncident(GeoCoordinate location)
        => _navigationService.NavigateAsync(Pages.Pages.CreateIncident.Id, new CreateIncidentParameters { Location = location });

    /// <summary>
    /// Returns Guid.Empty when the server did not create the incident.
    /// </summary>
    public async Task<Guid> CreateIncident(GeoCoordinate location, string title, string description, DateTime timestamp, IList<Guid> references, bool includeCameras)
    {
        var allReferences = new List<Guid>(references ?? new List<Guid>());
        if (includeCameras)
        {
            foreach (var camera in await GetSurroundingCamerasAsync(location))
            {
                if (!allReferences.Contains(camera))
                {
                    allReferences.Add(camera);
                }
            }
        }

        var incident = new SystemConfigurationManager.IncidentData();
        incident.InitializeAllFields();
        incident.Title = title ?? string.Empty;
        incident.Notes = description ?? string.Empty;
        incident.Timestamp = timestamp;
        incident.Latitude = location.Latitude;
        incident.Longitude = location.Longitude;
        incident.References = allReferences;

        var manager = await _client.GetAsync<SystemConfigurationManager>();
        return await manager.AddIncidentAsync(incident);
    }

    /// <summary>
    /// Adds the pictures, as base64 PNG or JPEG data, to the incident's attached data. The result
    /// tells whether the server took them.
    /// </summary>
    public async Task<bool> UploadAttachments(Guid incidentId, IList<ImageSource> images)
    {
        try
        {
            var kind = new SystemConfigurationManager.IncidentAttachedKind();
            kind.InitializeAllFields();
            kind.Kind = ImagesKind;
            var entries = new List<IIncidentAttachedDataEntry>();
            foreach (var image in images ?? new List<ImageSource>())
            {
                var bytes = await ReadAsync(image);
                if (bytes == null)
                {
                    continue;
                }

                var entry = new SystemConfigurationManager.IncidentAttachedDataEntry();
                entry.InitializeAllFields();
                entry.Id = Guid.NewGuid().ToString();
                entry.Data = Convert.ToBase64String(bytes);
                entries.Add(entry);
            }

            kind.AttachedData = entries;

            var incident = new SystemConfigurationManager.IncidentData();
            incident.Guid = incidentId;
            incident.AttachedData = new List<IIncidentAttachedKind> { kind };

            var manager = await _client.GetAsync<SystemConfigurationManager>();
            var response = await manager.SetIncidentAsync(incident);
            return response != null && (int)response.StatusCode is >= 200 and < 300;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Unable to attach the pictures to incident {incidentId}", incidentId);
            return false;
        }
    }

    /// <summary>
    /// The cameras of the map within the correlation radius of the location.
    /// </summary>
    private async Task<IList<Guid>> GetSurroundingCamerasAsync(GeoCoordinate location)
    {
        var radius = _correlationService.CorrelationRadius.ToMeters().Value;
        var cameras = await _mapService.QueryCacheAsync(mapObject => mapObject.Type == EntityTypeId.Camera && mapObject.Link.HasValue, null, location);
        return cameras
            .Where(camera => location.Latitude.GetDistance(location.Longitude, camera.Latitude, camera.Longitude).ToMeters().Value <= radius)
            .Select(camera => camera.Link.Value)
            .ToList();
    }

    private static async Task<byte[]> ReadAsync(ImageSource image)
    {
        if (image is not StreamImageSource streamImage || streamImage.Stream == null)
        {
            return null;
        }

        await using var stream = await streamImage.Stream(CancellationToken.None);
        using var memory = new MemoryStream();
        await stream.CopyToAsync(memory);
        return memory.ToArray();
    }
}
