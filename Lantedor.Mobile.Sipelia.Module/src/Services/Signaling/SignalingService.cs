/*
 * Carries call signaling for one call, identified by a bridge ID, between the local WebRTC side, a
 * signaling API and a server-sent-event listener. Outgoing ICE candidates, offers and answers are
 * queued as delegates, and so is every incoming listener event. They all run one at a time through
 * a single processing queue, so they see _bridgeId and the candidate buffer in a fixed order. An
 * incoming-call instance gets its bridge ID at construction. An outgoing one learns it from the
 * offer response, and candidates queued before then are buffered and sent once it arrives.
 * Incoming messages are acted on only when their bridge ID matches, and then surface as
 * MessageReceived or call-state events. Hangup, reject, hold and unhold call the API directly,
 * outside the queue.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Signaling;
using Lantedor.Mobile.Sipelia.Helpers;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Signaling;

internal class SignalingService : ISignalingService, IAsyncDisposable
{
    private readonly ICallSignalingApiService _callSignalingApiService;
    private readonly ICallSseListener _callListener;
    private readonly ILogger _logger;
    private readonly ProcessingQueue<Func<Task>> _processingQueue;

    /// <summary>
    /// For an outgoing instance this stays null until an offer succeeds. For an incoming instance
    /// it is set once in the constructor.
    /// </summary>
    private BridgeId _bridgeId;

    public event EventHandler<SignalingMessage> MessageReceived;

    public event EventHandler CallRinging;
    public event EventHandler CallEnded;
    public event EventHandler CallRejected;
    public event EventHandler CallHeld;
    public event EventHandler CallUnheld;

    /// <summary>
    /// Holds local candidates produced before the bridge ID is known. It is read and written only
    /// inside queued delegates, which run one at a time.
    /// </summary>
    private readonly Queue<SignalingMessage> _bufferedRemoteCandidates = new();

    public SignalingService(ICallSignalingApiService callSignalingApiService, ICallSseListener callListener,
        ILogger<SignalingService> logger)
    {
        _callSignalingApiService = callSignalingApiService;
        _callListener = callListener;
        _logger = logger;

        // The queue must exist before Subscribe, because a listener event raised right after
        // subscribing enqueues work immediately.
        _processingQueue = CreateProcessingQueue();

        Subscribe();
    }

    public SignalingService(string bridgeId, ICallSignalingApiService callSignalingApiService,
        ICallSseListener callListener, ILogger<SignalingService> logger) : this(callSignalingApiService,
        callListener, logger)
    {
        // Null and empty IDs are rejected here, so an incoming instance always starts with a
        // usable _bridgeId.
        if (string.IsNullOrEmpty(bridgeId))
            throw new ArgumentException("Invalid bridgeId: Null or Empty string is not accepted");


        _bridgeId = new BridgeId(bridgeId);
    }

    private void Subscribe()
    {
        _callListener.RingingReceived += OnRingingReceived;
        _callListener.AnswerReceived += OnAnswerReceived;
        _callListener.IceCandidateReceived += OnIceCandidateReceived;
        _callListener.HangupReceived += OnHangupReceived;
        _callListener.RejectReceived += OnRejectReceived;
        _callListener.HoldReceived += OnHoldReceived;
        _callListener.UnheldReceived += OnUnheldReceived;
    }

    /// <summary>
    /// Handlers are detached before the listener and the queue are disposed, so listener events
    /// raised during teardown no longer add work to the queue being disposed.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Unsubscribe from the logic
        _callListener.IceCandidateReceived -= OnIceCandidateReceived;
        _callListener.RingingReceived -= OnRingingReceived;
        _callListener.AnswerReceived -= OnAnswerReceived;
        _callListener.HangupReceived -= OnHangupReceived;
        _callListener.RejectReceived -= OnRejectReceived;
        _callListener.HoldReceived -= OnHoldReceived;
        _callListener.UnheldReceived -= OnUnheldReceived;

        // Dispose all the things
        _callListener.Dispose();

        await _processingQueue.DisposeAsync();
    }

    public void SendIceCandidate(SignalingMessage message)
    {
        // A message without a candidate is dropped without logging.
        if (message?.IceCandidate == null) return;

        _logger.LogInformation($"Queuing ice candidate message : {message}");

        try
        {
            // The bridge check runs when the delegate executes, not when it is queued. A candidate
            // queued after an offer therefore sees the ID set by the offer's delegate, which ran
            // earlier.
            _processingQueue.Add((Func<Task>)(async () =>
            {
                if (_bridgeId == null)
                {
                    _logger.LogInformation($"Remote ice candidate message is being buffered since we have no BridgeId: {message}");
                    _bufferedRemoteCandidates.Enqueue(message);
                    return;
                }

                await SendRemoteIceCandidateAsync(message);

            }));
        }
        catch (Exception e)
        {
            // If enqueueing fails, the candidate is only logged and is not sent.
            _logger.LogError(e, "unable to add to the processing queue");
        }
    }

    /// <summary>
    /// Copies the candidate fields into the API payload under the current _bridgeId. Callers reach
    /// it only after _bridgeId has been set.
    /// </summary>
    private async Task SendRemoteIceCandidateAsync(SignalingMessage message)
    {
                _logger.LogInformation($"Sending ice candidate message : {message}");

                var candidate = new Data.API.IceCandidate(message.IceCandidate.candidate,
                    message.IceCandidate.sdpMid,
                    message.IceCandidate.sdpMLineIndex);

                var candidatePayload = new IceCandidatePayload(_bridgeId.Id, candidate);

                await _callSignalingApiService.SendIceCandidateAsync(candidatePayload);
            }

    public async Task<Result<BridgeId>> SendOfferAsync(SignalingMessage message, int extension)
    {
        // A message with no session description fails at once without touching the queue.
        if (message?.SessionDescription == null)
            return Result<BridgeId>.CreateFailure(null);

        // RunContinuationsAsynchronously keeps the caller's continuation from running inline on
        // the queue's worker when SetResult is called.
        var completionSource = new TaskCompletionSource<Result<BridgeId>>(TaskCreationOptions.RunContinuationsAsynchronously);

        _logger.LogDebug($"Queuing offer message : {message}");

        try
        {
            _processingQueue.Add((Func<Task>)(async () =>
            {
                try
                {
                    _logger.LogDebug($"Sending offer message : {message}");

                    var offer = new Offer(SignalingMessageType.offer, message.SessionDescription.sdp);
                    var offerPayload = new OfferPayload(extension.ToString(), offer);
                    var result = await _callSignalingApiService.SendOfferAsync(offerPayload);

                    // A null response from the API counts as failure and leaves _bridgeId
                    // unchanged.
                    if (result != null)
                    {
                        _bridgeId = result;
                        
                        // Buffered candidates are drained in the order they were queued, now that
                        // _bridgeId is set. Null entries are skipped.
                        while(_bufferedRemoteCandidates.Count > 0)
                        {
                            var candidate = _bufferedRemoteCandidates.Dequeue();
                            if(candidate != null)
	                            SendRemoteIceCandidateAsync(candidate);
                        }

                        // The awaiting caller receives the bridge ID only after the buffered
                        // candidates have been handed off.
                        completionSource.SetResult(Result<BridgeId>.CreateSuccess(result));
                    }
                    else
                    {
                        completionSource.SetResult(Result<BridgeId>.CreateFailure(null));
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"An error occured while launching a call to {@extension} - {message}");
                    completionSource.SetResult(Result<BridgeId>.CreateFailure(null));
                }
            }));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Unable to add to the processing queue");
        }

        // The caller waits behind all work queued before this offer, because the result is set
        // only when the delegate runs.
        return await completionSource.Task;
    }

    /// <summary>
    /// Sends an answer to the call
    /// </summary>
    /// <returns>A boolean indicating the success of the answer</returns>
    public Task<bool> SendAnswerAsync(SignalingMessage message)
    {
        // A missing or empty SDP returns false immediately and queues nothing.
        if (string.IsNullOrEmpty(message?.SessionDescription?.sdp))
        {
            
            return Task.FromResult(false); ;
        }
        
        var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        _logger.LogDebug($"Queuing answer message : {message}");

        try
        {
            _processingQueue.Add((Func<Task>)(async () =>
            {
                try
                {
                    _logger.LogDebug($"Sending answer message : {message}");
            
                    var answer = new Answer(SignalingMessageType.answer, message.SessionDescription.sdp);
                    // This depends on _bridgeId already being set. A null _bridgeId throws here,
                    // and the catch below turns that into a false result.
                    var answerPayload = new AnswerPayload(_bridgeId.Id, answer);
                    var result = await _callSignalingApiService.SendAnswerAsync(answerPayload);
                    completionSource.SetResult(result);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"An error occured while answering to call {_bridgeId?.Id} - {message}");
                    completionSource.SetResult(false);
                }
            }));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unable to add to the profcessing queue");
        }

        // The task is returned without awaiting, and it completes when the queued delegate sets a
        // result.
        return completionSource.Task;

    }

    /// <summary>
    /// This bypasses the queue, so the hangup goes to the API without waiting behind pending queued
    /// items.
    /// </summary>
    public Task SendHangupAsync()
    {
        var payload = new HangupPayload(_bridgeId.Id);

        _logger.LogDebug($"Sending hangup message for : " + _bridgeId?.Id);

        return _callSignalingApiService.SendHangupAsync(payload);
    }

   public Task<bool> SendRejectAsync(RejectCode rejectCode)
   {
       // The reject code is sent as its integer value with an empty reason text.
       var payload = new RejectPayload(_bridgeId.Id, (int)rejectCode, "");
        
       return _callSignalingApiService.SendRejectAsync(payload);
   }

    public Task<bool> SendHoldAsync()
    {
        var payload = new HoldPayload(_bridgeId.Id);

        return _callSignalingApiService.SendHoldAsync(payload);
    }

    public Task<bool> SendUnholdAsync()
    {
        var payload = new UnholdPayload(_bridgeId.Id);

        return _callSignalingApiService.SendUnholdAsync(payload);
    }

    /// <summary>
    /// Each listener handler only enqueues work. The bridge check and event raising run later on
    /// the queue, in order with outgoing sends.
    /// </summary>
    private void OnRingingReceived(object sender, RingingPayload payload)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug("Ringing message received : {RingingPayload}", payload);

                // Check call ID
                if (payload.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning("Discarded ringing message due to wrong Bridge ID. Expected: {ExpectedBridgeId}, Received: {ReceivedBridgeId}, Message: {Message}", _bridgeId.Id, payload.BridgeId, payload);
                    return Task.CompletedTask;
                }

                CallRinging?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing a ringing message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnAnswerReceived(object sender, AnswerPayload answer)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug($"Answer message received : {answer}");

                // Check call ID
                if (answer.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning("Discarded answer message due to wrong Bridge ID. Expected: {ExpectedBridgeId}, Received: {ReceivedBridgeId}, Message: {Message}", _bridgeId.Id, answer.BridgeId, answer);
                    return Task.CompletedTask;
                }

                // The received answer SDP is wrapped as an answer-type session description and
                // passed on through MessageReceived.
                var sdp = new SessionDescription
                (
                    SdpType.answer,
                    answer.Answer.SDP
                );

                var message = SignalingMessage.CreateSdpMessage(sdp);
                MessageReceived?.Invoke(this, message);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing an answer message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnIceCandidateReceived(object sender, IceCandidatePayload iceCandidate)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogInformation($"Ice candidate message received : {iceCandidate}");

                // Check call ID
                if (iceCandidate == null || iceCandidate.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning($"Ice candidate message discarded (wrong bridge-ID) : {iceCandidate}");
                    return Task.CompletedTask;
                }

                // Maps the API candidate type to the signaling candidate type field by field, for
                // MessageReceived subscribers.
                var candidate = new Data.Signaling.IceCandidate
                (
                    iceCandidate.Candidate.Candidate,
                    iceCandidate.Candidate.SdpMid,
                    iceCandidate.Candidate.SdpMLineIndex
                );

                var message = SignalingMessage.CreateCandidateMessage(candidate);
                MessageReceived?.Invoke(this, message);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing an ice candidate message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnHangupReceived(object sender, HangupPayload hangup)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug($"Hangup message received : {hangup}");

                // Check call ID
                if (hangup == null || hangup.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning($"Hangup message discarded (wrong bridge-ID) : {hangup}");
                    return Task.CompletedTask;
                }

                CallEnded?.Invoke(this, new EventArgs());

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing a hangup message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnHoldReceived(object sender, HoldPayload hold)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug($"Hold message received : {hold}");

                // Check call ID
                if (hold == null || hold.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning($"Hold message discarded (wrong bridge-ID) : {hold}");
                    return Task.CompletedTask;
                }

                CallHeld?.Invoke(this, new EventArgs());

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing a hold message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnUnheldReceived(object? sender, UnholdPayload unhold)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug($"Unhold message received : {unhold}");

                // Check call ID
                if (unhold == null || unhold.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning($"Unhold message discarded (wrong bridge-ID) : {unhold}");
                    return Task.CompletedTask;
                }

                // A matching unhold message raises CallUnheld. A failure is logged by the catch
                // below and the message is dropped.
                CallUnheld?.Invoke(this, new EventArgs());

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing an ice candidate message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private void OnRejectReceived(object? sender, RejectPayload reject)
    {
        var processingFunc = () =>
        {
            try
            {
                _logger.LogDebug($"Reject message received : {reject}");

                // Check call ID
                if (reject == null || reject.BridgeId != _bridgeId.Id)
                {
                    // Mismatching call ID
                    _logger.LogWarning($"Reject message discarded (wrong bridge-ID) : {reject}");
                    return Task.CompletedTask;
                }

                // A matching reject message raises CallRejected, and nothing else is done here.
                CallRejected?.Invoke(this, new EventArgs());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while processing a reject message. The message will likely not be treated");
            }

            return Task.CompletedTask;
        };

        _processingQueue.Add(processingFunc);
    }

    private ProcessingQueue<Func<Task>> CreateProcessingQueue()
    {
        // The queue's processing step just awaits the queued delegate, so each item's own code
        // decides what it does.
        Func<Func<Task>, Task> processingDelegate = async (Func<Task> processingFunc) =>
        {
            await processingFunc();
        };

        // This error handler receives exceptions that escape a delegate. Most delegates catch
        // their own exceptions, so it mainly sees unexpected failures.
        var errorDelegate = (Exception ex) =>
        {
            _logger.LogError(ex, "An error occured while processing a signaling message");
            return Task.FromResult(true);   // continue processing the queue
        };

        return new ProcessingQueue<Func<Task>>(processingDelegate, errorDelegate);
    }
}
