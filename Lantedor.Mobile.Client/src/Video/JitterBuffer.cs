/*
 * Smooths a stream of timestamped buffers before handing them to BufferReady subscribers, moving
 * among four states. AddBufferAsync decides for each incoming buffer whether to emit it at once or
 * queue it. A long-running loop started by the constructor drains the queue while the state is
 * Running, spacing emissions by the timestamp gaps between queued buffers. Passthrough moves to
 * Buffering once the average frame gap has stayed below half the desired duration for five
 * seconds, and Buffering grows the queue until it spans the desired duration before handing over
 * to Running. The queue, state and timing fields are shared by the AddBufferAsync caller and the
 * loop, and an AsyncManualResetEvent wakes the loop when there is work.
 */
using Lantedor.Mobile.Client.Helper;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client.Video
{
    public class JitterBuffer<T> : IDisposable
    {
        #region Fields

        /// <summary>
        /// Running drops the oldest queued buffer once the queue spans this multiple of the desired
        /// duration; for example, 200 ms desired gives 300 ms.
        /// </summary>
        const double MaxJitterFactor = 1.5f;
        /// <summary>
        /// Scheduled waits of this many milliseconds or more are skipped, so a large timestamp jump
        /// doesn't stall the output.
        /// </summary>
        const int Discontinuity = 1500;

        ConcurrentQueue<StoredBuffer> _queue = new ConcurrentQueue<StoredBuffer>();

        int _desiredJitterDuration = -1;
        int _maxJitterDuration = -1;

        AsyncManualResetEvent _event = new AsyncManualResetEvent();

        bool _disposed = false;
        JitterBufferState _state = JitterBufferState.Passthrough;

        /// <summary>
        /// Wall-clock time at which the sender loop should emit the next buffer; it is advanced by
        /// timestamp gaps in DequeueNext and cleared when the queue empties.
        /// </summary>
        DateTime? _nextPacketTime = null;
        /// <summary>
        /// Media timestamp of the last emitted buffer, not wall-clock time; passthrough measures
        /// frame gaps from it.
        /// </summary>
        DateTime? _lastPacketSent = null;

        RoundRobinAverage _averageDelay = new RoundRobinAverage(10);

        /// <summary>
        /// Set five seconds ahead when the passthrough average first qualifies, and cleared as soon
        /// as it stops qualifying.
        /// </summary>
        private DateTime? _canExitPassthroughTime = null;

        private int _bufferingLeakyBucketBufferCount = 0;

        /// <summary>
        /// During Buffering, one incoming frame in every this many is kept in the queue, and the
        /// others each release the queue head; recomputed before each switch from Passthrough.
        /// </summary>
        private int _bufferingLeakyBucketValue = 6;

        private DateTime? _previousPacketReceived = null;

        #endregion

        #region Constructor / Dispose

        public JitterBuffer(int desiredJitterDuration)
        {
            // The starting value of -1 means any positive argument selects Buffering and 0 selects
            // Disabled, while -1 leaves the state at Passthrough.
            DesiredJitterDurationInMs = desiredJitterDuration;

            #pragma warning disable CS4014 // L'appel n'est pas attendu, l'exécution de la méthode en cours se poursuit
            Lantedor.Sdk.Rest.Client.Helpers.TaskExtensions.FireAndForget(
                System.Threading.Tasks.Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        // The loop runs until Dispose; exceptions from it are caught and dropped.
                        await StartSendingFrameAsync().ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {

                    }
                },
                System.Threading.Tasks.TaskCreationOptions.LongRunning));
            #pragma warning restore CS4014 // L'appel n'est pas attendu, l'exécution de la méthode en cours se poursuit
        }

        public void Dispose()
        {
            _disposed = true;
            // Wakes the loop if it is waiting on the event, so it can see the flag and exit.
            _event.Set();
        }

        #endregion

        #region Public Methods

        public async Task AddBufferAsync(T buffer, DateTime timestamp)
        {
            var sendFrame = false;

            var storedBuffer = new StoredBuffer
            {
                Value = buffer,
                Timestamp = timestamp
            };

            TimeSpan diff;

            if (_previousPacketReceived != null)
            {
                diff = timestamp - _previousPacketReceived.Value;
            }
            _previousPacketReceived = timestamp;

            switch (State)
            {
                case JitterBufferState.Buffering:
                    _bufferingLeakyBucketBufferCount++;
                    // If we have enough buffers and buffering delay
                    if (_queue.TryPeek(out var peeked))
                    {
                        // Measures how much media time the queue would span with this buffer
                        // added.
                        diff = storedBuffer.Timestamp - peeked.Timestamp;

                        if (diff.TotalMilliseconds >= _desiredJitterDuration)
                        {
                            // Less then 2 frames, go passthrough
                            if (_queue.Count <= 2)
                            {
                                // Going to Passthrough clears the queue, so this buffer is emitted
                                // directly and the break skips enqueuing it.
                                State = JitterBufferState.Passthrough;
                                sendFrame = true;
                                break;
                            }
                            else
                                State = JitterBufferState.Running;
                        }
                        else
                        {
                            // With a value of 6, counts 1 to 5 each emit the queue head, and count
                            // 6 keeps it, so the queue gains one net buffer per six incoming
                            // frames.
                            if (_bufferingLeakyBucketBufferCount % _bufferingLeakyBucketValue != 0)
                            {
                                if (_queue.TryDequeue(out var bufferToSend))
                                {
                                    SendFrame(bufferToSend.Timestamp, bufferToSend.Value);
                                }
                            }
                            else
                            {

                                ConsoleHelper.WriteLine(ConsoleId, $"Buffering frame {_queue.Count}");
                            }


                        }
                    }
                    // Reached after a switch to Running as well, so the Enqueue call also wakes
                    // the sender loop.
                    Enqueue(storedBuffer);

                    break;
                case JitterBufferState.Running:
                    if (_queue.TryPeek(out peeked))
                    {
                        diff = storedBuffer.Timestamp - peeked.Timestamp;

                        // The queue already spans the maximum, so the oldest buffer is dropped to
                        // keep the delay bounded.
                        if (diff.TotalMilliseconds >= _maxJitterDuration)
                        {
                            _queue.TryDequeue(out var storedBuffer1);
                            ConsoleHelper.WriteLine(ConsoleId, "Frame discarded (too many)");
                        }
                    }

                    // Running, send data to the queue
                    Enqueue(storedBuffer);

                    break;

                case JitterBufferState.Passthrough:

                    if (_lastPacketSent != null)
                    {
                        // Gap between this frame's timestamp and the last one emitted.
                        diff = timestamp - _lastPacketSent.Value;

                        var average = await _averageDelay.CalcAsync(diff.TotalMilliseconds).ConfigureAwait(false);

                        if (average < (_desiredJitterDuration / 2d))
                        {
                            if (_canExitPassthroughTime == null)
                            {
                                _canExitPassthroughTime = DateTime.UtcNow.AddSeconds(5);
                            }
                            else
                            {
                                // The five-second window must pass with the average staying below
                                // half the desired duration before buffering starts.
                                if (_canExitPassthroughTime < DateTime.UtcNow)
                                {
                                    _bufferingLeakyBucketValue = 0;
                                    if (average > 0)
                                    {
                                        // Approximates frames per second; an average of 40 ms
                                        // gives 25, so one frame in 25 is kept while buffering.
                                        _bufferingLeakyBucketValue = (int)(1000 / average);
                                    }
                                    // Also covers an average of zero or an average above 500 ms,
                                    // which would otherwise give a bucket of 0 or 1.
                                    if(_bufferingLeakyBucketValue <= 1)
                                        _bufferingLeakyBucketValue = 10;

                                    State = JitterBufferState.Buffering;
                                }
                            }
                        }
                        else
                        {
                            _canExitPassthroughTime = null; // cancel
                        }
                    }

                    sendFrame = true;
                    break;

                case JitterBufferState.Disabled:
                    // Buffering disabled
                    sendFrame = true;
                    break;
            }

            if (sendFrame)
            {
                SendFrame(timestamp, buffer);
            }
        }

        #endregion

        #region Private Methods

        private void Enqueue(StoredBuffer buffer)
        {
            
            _queue.Enqueue(buffer);
            // Signals the sender loop, which may be waiting for data or for a state change.
            _event.Set();
            
        }

        private async Task StartSendingFrameAsync()
        {
            while (!_disposed)
            {
                // An empty queue in Running falls back to Buffering so it can refill before paced
                // playback resumes.
                if (_queue.Count == 0)
                {
                    if (State == JitterBufferState.Running)
                        State = JitterBufferState.Buffering;
                }

                if (State == JitterBufferState.Running)
                {
                    var result = DequeueNext();

                    if (result != null)
                    {
                        var bufferToSend = result.Item1;
                        var nextBuffer = result.Item2;
                        var waitPeriod = result.Item3;

                        try
                        {
                            
                            SendFrame(bufferToSend.Timestamp, bufferToSend.Value);
                        }
                        catch (Exception e)
                        {

                        }

                        if (_nextPacketTime != null && State == JitterBufferState.Running)
                        {
                            // Measures the wait against the running schedule rather than the raw
                            // gap, so time spent in SendFrame doesn't add up as drift.
                            waitPeriod = _nextPacketTime.Value - DateTime.UtcNow;

                            if (waitPeriod.TotalMilliseconds > 0)
                            {
                                if (waitPeriod.TotalMilliseconds < Discontinuity)
                                {
                                    await Task.Delay((int)waitPeriod.TotalMilliseconds).ConfigureAwait(false);
                                }
                                else
                                {
                                    ConsoleHelper.WriteLine("Jitter", $"Discontinuity!!");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Blocks until Enqueue or Dispose signals; the reset afterwards rearms the
                    // event for the next wait.
                    await _event.WaitAsync().ConfigureAwait(false);
                    _event.Reset();
                }
            }
        }

        /// <summary>
        /// Takes the queue head and, when a next buffer is queued, advances the emission schedule
        /// by the timestamp gap between the two; for example, timestamps 0 ms and 40 ms move
        /// _nextPacketTime 40 ms later. Returns null if the queue is empty.
        /// </summary>
        private Tuple<StoredBuffer, StoredBuffer, TimeSpan> DequeueNext()
        {
            if (_queue.TryDequeue(out var currentBuffer))
            {
                var waitPeriod = TimeSpan.Zero;

                if (_queue.TryPeek(out var nextBuffer))
                {
                    waitPeriod = nextBuffer.Timestamp - currentBuffer.Timestamp;

                    if (_nextPacketTime == null)
                    {
                        _nextPacketTime = DateTime.UtcNow + waitPeriod;
                    }
                    else
                    {
                        _nextPacketTime += waitPeriod;
                    }
                }
                else
                {
                    // The last queued buffer is being taken, so the schedule is dropped and the
                    // buffer returns to Passthrough.
                    _nextPacketTime = null;
                    State = JitterBufferState.Passthrough;
                }
                return Tuple.Create(currentBuffer, nextBuffer, waitPeriod);
            }
            return null;
        }

        /// <summary>
        /// Called from both AddBufferAsync and the sender loop, so BufferReady handlers may run on
        /// either thread.
        /// </summary>
        private void SendFrame(DateTime timestamp, T buffer)
        {
            if (FirstFrameTimeStamp == null)
            {
                // Records the wall-clock time of the first emission since construction or since
                // StartTimeStamp was last set.
                FirstFrameTimeStamp = DateTime.UtcNow;
            }
            _lastPacketSent = timestamp;
            BufferReady?.Invoke(this, buffer);
        }

        #endregion

        #region Nested Class

        private class StoredBuffer
        {
            public T Value { get; set; }
            public DateTime Timestamp { get; set; }
        }

        #endregion

        #region Public Properties

        public event EventHandler<T> BufferReady;

        public JitterBufferState State
        {
            get
            {
                return _state;
            }
            private set
            {
                _state = value;
                // Restarts the delay average for a new passthrough period without waiting for the
                // reset to finish.
                if (_state == JitterBufferState.Passthrough)
                {
                    Lantedor.Sdk.Rest.Client.Helpers.TaskExtensions.FireAndForget(_averageDelay.ResetAsync(99999));
                }

                // Leaving buffered operation discards every queued buffer and forgets the last
                // emitted timestamp, so the next passthrough gap starts fresh.
                if (_state == JitterBufferState.Disabled || _state == JitterBufferState.Passthrough)
                {
                    _bufferingLeakyBucketBufferCount = 1;
                    _lastPacketSent = null;
                    while (_queue.TryDequeue(out var buf)) { };
                }

                ConsoleHelper.WriteLine(ConsoleId, $"State {value}");
            }
        }

        public int DesiredJitterDurationInMs
        {
            get { return _desiredJitterDuration; }
            set
            {
                // Only a changed value recomputes the maximum and restarts the state, so assigning
                // the same duration doesn't clear the queue.
                if (_desiredJitterDuration != value)
                {
                    _desiredJitterDuration = value;

                    _maxJitterDuration = (int)(value * MaxJitterFactor);

                    // A zero or negative duration turns buffering off, and every frame is emitted
                    // at once.
                    if (_desiredJitterDuration > 0)
                    {
                        State = JitterBufferState.Buffering;
                    }
                    else
                    {
                        State = JitterBufferState.Disabled;
                    }
                }
            }
        }

        public DateTime? StartTimeStamp
        {
            get => _startTimestamp;
            set
            {
                _startTimestamp = value;
                // Clearing this lets the next SendFrame record a new first-frame time.
                FirstFrameTimeStamp = null;
            }
        }

        public DateTime? FirstFrameTimeStamp { get; set; }

        #endregion

        const string ConsoleId = nameof(JitterBuffer<object>);
        private DateTime? _startTimestamp = null;
    }
}
