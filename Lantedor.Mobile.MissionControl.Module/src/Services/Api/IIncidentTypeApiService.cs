/*
 * Looks up incident types in three ways: all of them, those that can be triggered manually, or one
 * by id; every result may be null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentTypeApiService
    {
        Task<IList<IncidentType>?> GetAllIncidentTypesAsync();

        Task<IList<IncidentType>?> GetManuallyTriggerableIncidentTypesAsync();

        Task<IncidentType?> GetIncidentType(Guid incidentTypeId);
    }
}
