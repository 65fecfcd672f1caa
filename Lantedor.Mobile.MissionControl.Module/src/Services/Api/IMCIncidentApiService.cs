/*
 * Contract for incident data and commands. It covers paged incident queries, single lookups, and
 * commands that return an incident or null. It also uploads, updates, lists, downloads and
 * detaches attached documents.
 */
using System;
using System.Collections.Generic;
using System.Reflection.PortableExecutable;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;

namespace Lantedor.Mobile.MissionControl.Services.Api;

public interface IMCIncidentApiService : IDisposable
{
    /// <summary>
    /// Returns one page of results together with a done flag.
    /// </summary>
    Task<(bool done, IList<Incident> results)> GetIncidents(IncidentRequestArgs incidentRequestArgs);

    Task<Incident?> GetIncident(Guid id);
    

    Task<Incident?> SendIncidentCommand(SpecificIncidentCommand command);

    Task<Incident?> SendCommand(IMCCommandBase command);

    Task UploadDocumentAsync(Guid incidentId, DocumentUpload document);

    Task UpdateDocumentAsync(Guid documentId, DocumentUpload document);

    Task<IList<AttachedDocument>> GetDocumentsAsync(Guid incidentId);

    /// <summary>
    /// Cancellable; preferred width and height and thumbnailOnly are optional, and the bytes may be
    /// null.
    /// </summary>
    Task<byte[]?> GetDocumentAsync(Guid incidentId, Guid documentId, CancellationToken token = default, int? preferredWidth = null, int? preferredHeight = null, bool thumbnailOnly = false);

    Task<bool> DetachDocumentAsync(Guid incidentId, Guid documentId);
}
