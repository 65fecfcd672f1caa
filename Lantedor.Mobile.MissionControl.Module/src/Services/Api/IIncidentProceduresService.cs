/*
 * Fetches a procedure by id, either without or with a revision number; the result may be null.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentProceduresService
    {
        Task<Procedure?> Get(Guid id);
        Task<Procedure?> Get(Guid id, int revisionId);
    }
}
