/*
 * Turns server-sent events from the shared Sipelia listener into typed call-signaling events. The
 * constructor subscribes to MessageReceived and Dispose unsubscribes, so an instance stays
 * attached until it is disposed. Each event whose EventType is "CallSignaling" is parsed twice:
 * first as ApiSignalingMessage<object> to read its Type, then by the chosen handler into the
 * concrete payload type, whose Payload is raised on the matching public event. Other event types
 * are ignored, unmapped signaling types are logged as warnings, and parse or handler exceptions
 * are caught and logged.
 */
using System;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.API
{
    internal class CallSseListener : ICallSseListener, IDisposable
    {
        /// <summary>
        /// Compared with != on strings, so the match is ordinal and case-sensitive.
        /// </summary>
        private const string CallSseEventType = "CallSignaling";

        private readonly ISipeliaServerSentEventListener _sipeliaServerSentEventListener;
        private readonly ISerializationService _serializationService;
        private readonly ILogger _logger;

        public event EventHandler<AnswerPayload> AnswerReceived;
        public event EventHandler<RingingPayload> RingingReceived;
        public event EventHandler<IceCandidatePayload> IceCandidateReceived;
        public event EventHandler<HangupPayload> HangupReceived;
        public event EventHandler<HoldPayload> HoldReceived;
        public event EventHandler<RejectPayload> RejectReceived;
        public event EventHandler<UnholdPayload> UnheldReceived;

        public CallSseListener(ISipeliaServerSentEventListener sipeliaServerSentEventListener, ISerializationService serializationService, ILogger<CallSseListener> logger)
        {
            _sipeliaServerSentEventListener = sipeliaServerSentEventListener;
            // Subscribing here ties this object's lifetime to the shared listener until Dispose
            // removes the handler.
            _sipeliaServerSentEventListener.MessageReceived += OnMessageReceived;
            _serializationService = serializationService;
            _logger = logger;
        }

        public void Dispose()
        {
            _sipeliaServerSentEventListener.MessageReceived -= OnMessageReceived;
        }

        private void OnMessageReceived(object? _, ServerSentEvent? message)
        {
            // A null message gives a null EventType, which differs from the constant, so null
            // events are dropped here before Data is read.
            if (message?.EventType != CallSseEventType)
                return;

            try
            {
                // The object payload from this first pass is discarded; only Type is used. The
                // cast on the first arm gives the switch a common Action<string> type. The raw
                // Data string is then parsed again by the selected handler. An offer has no case
                // here and lands in LogUnknownMessage. Subscribers of the public events run
                // synchronously inside this try, so their exceptions are also caught and logged
                // below.
                var typeResponse = _serializationService.DeserializeObject<ApiSignalingMessage<object>>(message.Data);
                (typeResponse.Type switch
                {
                    SignalingMessageType.answer      => (Action<string>) OnAnswerReceived,
                    SignalingMessageType.icecandidate=> OnIceCandidateReceived,
                    SignalingMessageType.hangup      => OnHangupReceived,
                    SignalingMessageType.reject      => OnRejectReceived,
                    SignalingMessageType.ringing     => OnRingingReceived,
                    SignalingMessageType.hold        => OnHoldReceived,
                    SignalingMessageType.unhold      => OnUnheldReceived,
                    _ => LogUnknownMessage
                })(message.Data);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while reading incoming SSE message. Data : " + message.Data);
            }
        }

        /// <summary>
        /// Every handler follows the same steps: log the raw text at Debug level, deserialize it as
        /// ApiSignalingMessage of its payload type, and raise the event with this as sender. With
        /// no subscribers, the parsed payload is simply dropped.
        /// </summary>
        private void OnRingingReceived(string ringingMessage)
        {
            _logger.LogDebug("Received Ringing message: " + ringingMessage);
            var ringingPayload = _serializationService.DeserializeObject<ApiSignalingMessage<RingingPayload>>(ringingMessage);
            RingingReceived?.Invoke(this, ringingPayload.Payload);
        }

        private void OnAnswerReceived(string answerMessage)
        {
            _logger.LogDebug("Received answer message: " + answerMessage);
            var answerPayload = _serializationService.DeserializeObject<ApiSignalingMessage<AnswerPayload>>(answerMessage);
            AnswerReceived?.Invoke(this, answerPayload.Payload);
        }

        private void OnIceCandidateReceived(string iceCandidateMessage)
        {
            _logger.LogDebug("Received IceCandidate message: " + iceCandidateMessage);
            var iceCandidatePayload = _serializationService.DeserializeObject<ApiSignalingMessage<IceCandidatePayload>>(iceCandidateMessage);
            IceCandidateReceived?.Invoke(this, iceCandidatePayload.Payload);
        }

        private void OnHangupReceived(string hangupMessage)
        {
            _logger.LogDebug("Received hangup message: " + hangupMessage);
            var hangupPayload = _serializationService.DeserializeObject<ApiSignalingMessage<HangupPayload>>(hangupMessage);
            HangupReceived?.Invoke(this, hangupPayload.Payload);
        }

        private void OnHoldReceived(string holdMessage)
        {
            _logger.LogDebug("Received hold message: " + holdMessage);
            var holdPayload = _serializationService.DeserializeObject<ApiSignalingMessage<HoldPayload>>(holdMessage);
            HoldReceived?.Invoke(this, holdPayload.Payload);
        }

        /// <summary>
        /// The unhold signaling type is raised on the event named UnheldReceived.
        /// </summary>
        private void OnUnheldReceived(string unheldMessage)
        {
            _logger.LogDebug("Received unheld message: " + unheldMessage);
            var unholdPayload = _serializationService.DeserializeObject<ApiSignalingMessage<UnholdPayload>>(unheldMessage);
            UnheldReceived?.Invoke(this, unholdPayload.Payload);
        }

        private void OnRejectReceived(string rejectMessage)
        {
            _logger.LogDebug("Received reject message: " + rejectMessage);
            var rejectPayload = _serializationService.DeserializeObject<ApiSignalingMessage<RejectPayload>>(rejectMessage);
            RejectReceived?.Invoke(this, rejectPayload.Payload);
        }

        /// <summary>
        /// Receives the default arm of the switch and logs at Warning level without throwing.
        /// </summary>
        private void LogUnknownMessage(string message) =>
            _logger.LogWarning("Received an unknown signaling message : " + message);
    }
}
