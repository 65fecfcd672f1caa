/*
 * Loads an incident icon image by id; disposable, so owners must release it.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    public interface IIncidentIconApiService : IDisposable
    {
        Task<Icon> GetIconImage(Guid id);
    }
}
