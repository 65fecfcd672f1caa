/*
 * Fetches the STUN addresses and the TURN server from the API, each wrapped in a Result rather
 * than returned bare.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.API;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface IRtcServersApiService
{
    Task<Result<IEnumerable<ApiStunServerAddress>>> GetStunServersAsync();

    Task<Result<ApiTurnServer>> GetTurnServerAsync();
}
