/*
 * Sanitizes a sequence of STUN addresses and a single TURN server, returning each in the API type
 * it takes.
 */
using Lantedor.Mobile.Sipelia.Data.API;
using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

interface IRtcServerSanitizer
{
    IEnumerable<ApiStunServerAddress> SanitizeStun(IEnumerable<ApiStunServerAddress> stunServers);

    ApiTurnServer SanitizeTurn(ApiTurnServer turnServer);
}
