/*
 * Sends one call's signaling messages and surfaces the ones received: the offer takes an extension
 * and returns a Result with a BridgeId, SendIceCandidate returns void so callers cannot await it,
 * and call progress arrives as events.
 */
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Signaling;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Core.Data;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;

public interface ISignalingService : IAsyncDisposable
{
    Task<Result<BridgeId>> SendOfferAsync(SignalingMessage message, int extension);

    Task<bool> SendAnswerAsync(SignalingMessage message);

    void SendIceCandidate(SignalingMessage message);

    Task SendHangupAsync();

    Task<bool> SendHoldAsync();

    Task<bool> SendUnholdAsync();

    Task<bool> SendRejectAsync(RejectCode rejectCode);

    /// <summary>
    /// Only MessageReceived carries data; the ringing, ended, rejected, held and unheld events pass
    /// none.
    /// </summary>
    event EventHandler<SignalingMessage> MessageReceived;

    event EventHandler CallRinging;

    event EventHandler CallEnded;

    event EventHandler CallRejected;

    event EventHandler CallHeld;

    event EventHandler CallUnheld;
}
