/*
 * Incident contract that checks whether attachments are available and creates an incident at a
 * location. A detailed overload returns the new incident's Guid, and image uploads are keyed by an
 * incident Guid.
 */
using Lantedor.Client;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IIncidentService
{
    Task<bool> AreAttachmentsAvailable();
    Task CreateIncident(GeoCoordinate location);
    Task<Guid> CreateIncident(GeoCoordinate location, string? title, string? description, DateTime timestamp, IList<Guid>? references, bool includeCameras);
    Task<bool> UploadAttachments(Guid incidentId, IList<ImageSource> images);
}
