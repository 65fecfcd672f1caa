/*
 * Sends outgoing call-signaling messages (offer, answer, ICE candidate, hangup, hold, unhold and
 * reject) to a REST backend as POST requests. Each public method wraps its payload in an
 * ApiSignalingMessage tagged with the matching SignalingMessageType. It serializes that message to
 * JSON with enums written as names and posts it to a fixed relative endpoint through the one query
 * service created at construction. Exceptions raised while sending or reading the response are
 * caught and logged, and the method reports failure by returning null or false, or by returning
 * nothing. Only the offer call reads the response body, to obtain a bridge id.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using BridgeId = Lantedor.Mobile.Sipelia.Services.API.Interfaces.BridgeId;
using OfferPayload = Lantedor.Mobile.Sipelia.Data.API.OfferPayload;

namespace Lantedor.Mobile.Sipelia.Services.API
{
    internal class CallSignalingApiService : ICallSignalingApiService
    {
        /// <summary>
        /// Relative endpoint paths passed to BuildAndExecuteRequest; each one is used by exactly
        /// one public method below.
        /// </summary>
        private const string START_CALL_ENDPOINT = "call/invite";
        private const string ANSWER_CALL_ENDPOINT = "call/answer";
        private const string SEND_ICECANDIDATE_ENDPOINT = "call/icecandidate";
        private const string HANGUP_ENDPOINT = "call/hangup";
        private const string REJECT_ENDPOINT = "call/reject";
        private const string HOLD_ENDPOINT = "call/requesthold";
        private const string UNHOLD_ENDPOINT = "call/requestunhold";

        private readonly IRestQueryService _restQueryService;
        private readonly ILogger _logger;
        private readonly ISerializationService _serializationService;

        public CallSignalingApiService(ISipeliaRestQueryServiceFactory queryFactory, ISerializationService serializationService, ILogger<CallSignalingApiService> logger)
        {
            _serializationService = serializationService;
            // The query service is created once here and reused for every request this instance
            // sends.
            _restQueryService = queryFactory.Create();
            _logger = logger;
        }

        /// <summary>
        /// Returns a BridgeId only when the status is exactly 200. Any other status returns null
        /// without logging, and a thrown exception (for example a null response or an unparsable
        /// body) is logged and also gives null, so callers must null-check the result.
        /// </summary>
        public async Task<BridgeId> SendOfferAsync(OfferPayload offer)
        {
            var message = new ApiSignalingMessage<OfferPayload>(SignalingMessageType.offer, offer);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post,
                    START_CALL_ENDPOINT, Serialize(message));

                // Only 200 counts as success; another 2xx code such as 204 falls through to the
                // null return.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var offerResult = _serializationService.DeserializeObject<OfferResult>(response.Body);
                    return new BridgeId(offerResult.BridgeId);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while launching a call");
            }

            return null;
        }

        /// <summary>
        /// Returns true only on 200. A non-OK status is logged at Information level with the status
        /// and the outgoing message, an exception is logged at Error level, and both cases return
        /// false.
        /// </summary>
        public async Task<bool> SendAnswerAsync(AnswerPayload answer)
        {
            var message = new ApiSignalingMessage<AnswerPayload>(SignalingMessageType.answer, answer);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, ANSWER_CALL_ENDPOINT, Serialize(message));

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                _logger.LogInformation(
                    "Received status not OK while sending an Answer. Details - Status : {ResponseStatus}, Message: {Message}",
                    response.StatusCode, message);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while answering to call");
            }

            return false;
        }

        /// <summary>
        /// The outcome is not reported to the caller. A non-OK status is logged at Information
        /// level and an exception at Error level, and neither is rethrown.
        /// </summary>
        public async Task SendIceCandidateAsync(IceCandidatePayload iceCandidate)
        {
            var message = new ApiSignalingMessage<IceCandidatePayload>(SignalingMessageType.icecandidate, iceCandidate);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, SEND_ICECANDIDATE_ENDPOINT, Serialize(message));

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation(
                        "Received status not OK while sending an ice candidate. Details - Status : {ResponseStatusCode}, Message: {Message}",
                        response.StatusCode, message);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while sending an ice candidate");
            }
        }

        /// <summary>
        /// Behaves like SendIceCandidateAsync: failures are only logged and nothing is returned.
        /// </summary>
        public async Task SendHangupAsync(HangupPayload hangupPayload)
        {
            var message = new ApiSignalingMessage<HangupPayload>(SignalingMessageType.hangup, hangupPayload);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, HANGUP_ENDPOINT, Serialize(message));

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation(
                        "Received status not OK while sending hangup. Details - Status : {ResponseStatusCode}, Message: {Message}",
                        response.StatusCode, message);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while sending a hangup");
            }
        }

        public async Task<bool> SendHoldAsync(HoldPayload holdPayload)
        {
            var message = new ApiSignalingMessage<HoldPayload>(SignalingMessageType.hold, holdPayload);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, HOLD_ENDPOINT, Serialize(message));

                // A null response is turned into an exception on purpose, so that it takes the
                // same catch path and is logged with the message text instead of failing on
                // StatusCode.
                if (response == null)
                {
                    throw new NullReferenceException($"response is null for message {message}");
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation(
                        "Received status not OK while sending an hold. Details - Status : {ResponseStatusCode}, Message: {Message}",
                        response.StatusCode, message);
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"An error occured while sending a hold: {message}");
            }

            return false;
        }

        /// <summary>
        /// Mirrors SendHoldAsync: a null response is raised and caught, and the method returns true
        /// only on 200.
        /// </summary>
        public async Task<bool> SendUnholdAsync(UnholdPayload unholdPayload)
        {
            var message = new ApiSignalingMessage<UnholdPayload>(SignalingMessageType.unhold, unholdPayload);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, UNHOLD_ENDPOINT, Serialize(message));

                if (response == null)
                {
                    throw new NullReferenceException($"response is null for message {message}");
                }
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation(
                        "Received status not OK while sending unhold. Details - Status : {ResponseStatusCode}, Message: {Message}",
                        response.StatusCode, message);
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"An error occured while sending a unhold: {message}");
            }

            return false;
        }

        /// <summary>
        /// Unlike the other senders, a non-OK status is logged together with the response body. The
        /// catch logs the raw payload rather than the wrapped message, and every failure path
        /// returns false.
        /// </summary>
        public async Task<bool> SendRejectAsync(RejectPayload rejectPayload)
        {
            var message = new ApiSignalingMessage<RejectPayload>(SignalingMessageType.reject, rejectPayload);

            try
            {
                var response = await _restQueryService.BuildAndExecuteRequest(HttpVerbs.Post, REJECT_ENDPOINT, Serialize(message));

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    _logger.LogInformation(
                        "Response status not OK while sending reject. Details - Status : {ResponseStatusCode}, Body {Body}, Message : {Message}",
                        response.StatusCode, response.Body, message);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while sending a reject. Details - Payload: {RejectPayload}", rejectPayload);
                return false;
            }
        }

        /// <summary>
        /// Serializes with Newtonsoft directly rather than through _serializationService, using
        /// StringEnumConverter, so SignalingMessageType.hangup is sent as "hangup" instead of its
        /// integer value.
        /// </summary>
        private string Serialize<T>(T toSerialize) => Newtonsoft.Json.JsonConvert.SerializeObject(toSerialize, new Newtonsoft.Json.Converters.StringEnumConverter());
    }
}
