/*
 * Declares outbound call signaling: each method sends one payload type, and the caller gets back
 * only what its Task carries.
 */
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

using Lantedor.Mobile.Sipelia.Data.API;

public interface ICallSignalingApiService
{
    /// <summary>
    /// Only the offer returns a BridgeId; the other sends return a bool or nothing.
    /// </summary>
    Task<BridgeId> SendOfferAsync(OfferPayload offer);

    Task<bool> SendAnswerAsync(AnswerPayload answer);

    Task SendIceCandidateAsync(IceCandidatePayload iceCandidate);

    Task SendHangupAsync(HangupPayload hangup);

    Task<bool> SendHoldAsync(HoldPayload hold);

    Task<bool> SendRejectAsync(RejectPayload reject);

    Task<bool> SendUnholdAsync(UnholdPayload unholdPayload);
}
