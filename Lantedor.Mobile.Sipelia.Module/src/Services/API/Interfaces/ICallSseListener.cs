/*
 * Exposes incoming call signaling as seven typed events, one per payload kind, and is disposable
 * so its holder can release it when finished.
 */
using System;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

using Lantedor.Mobile.Sipelia.Data.API;

public interface ICallSseListener : IDisposable
{
    event EventHandler<AnswerPayload> AnswerReceived;

    event EventHandler<RingingPayload> RingingReceived;

    event EventHandler<IceCandidatePayload> IceCandidateReceived;

    event EventHandler<HangupPayload> HangupReceived;

    event EventHandler<HoldPayload> HoldReceived;

    event EventHandler<RejectPayload> RejectReceived;

    event EventHandler<UnholdPayload> UnheldReceived;
}
