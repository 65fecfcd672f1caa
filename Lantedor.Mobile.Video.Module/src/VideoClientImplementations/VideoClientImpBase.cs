/*
 * Tracks the video client built for one video feed context and rebinds event handlers whenever a
 * new client arrives. The constructor subscribes to build-response events on the UI thread and
 * keeps only payloads whose context id matches VideoFeedContextId. Each accepted payload replaces
 * VideoClient, moves the teardown and mode-change handlers from the old client to the new one, and
 * then calls VideoBuildCompleted. Derived classes run client work through
 * ExecuteVideoClientTaskAsync, which hands it to the assigned task synchronizer; that
 * synchronizer's exceptions reach OnVideoClientTaskException. Dispose releases the subscription,
 * the client handlers and the synchronizer, and only does so once.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations
{
    internal abstract class VideoClientImpBase : IVideoClientImp, IVideoClientTaskExecutor
    {
        /// <summary>
        /// Kept so that Dispose can end the same subscription the constructor made.
        /// </summary>
        private readonly VideoClientBuiltResponseEvent _videoClientBuiltResponseEvent;
        private IVideoClientTaskSynchronizer _videoClientTaskSynchronizer;

        protected IEventAggregator EventAggregator { get; }

        protected bool IsDisposed { get; private set; }

        protected IVideoClient VideoClient { get; private set; }
        
        public IVideoClientTaskSynchronizer VideoClientTaskSynchronizer
        {
            get => _videoClientTaskSynchronizer;
            // Moves the exception handler from the old synchronizer to the new one, so only the
            // current synchronizer reports to OnVideoClientTaskException. Assigning null only
            // detaches the handler.
            set
            {
                if (_videoClientTaskSynchronizer != null)
                {
                    _videoClientTaskSynchronizer.VideoClientTaskExceptionThrown -= OnVideoClientTaskException;
                }

                _videoClientTaskSynchronizer = value;
                
                if (_videoClientTaskSynchronizer != null)
                {
                    _videoClientTaskSynchronizer.VideoClientTaskExceptionThrown += OnVideoClientTaskException;
                }
            }
        }

        public Guid VideoFeedContextId { get; set; }

        protected virtual void OnVideoClientBuildError(Exception buildException) { }
        protected virtual void OnVideoClientTaskException(object sender, Exception taskException) { }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected VideoClientImpBase(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            _videoClientBuiltResponseEvent = EventAggregator.GetEvent<VideoClientBuiltResponseEvent>();
            // The filter reads VideoFeedContextId each time it runs, so payloads are compared with
            // the current id rather than the id at construction.
            _videoClientBuiltResponseEvent.Subscribe(OnVideoClientBuilt, EventThreadOption.UIThread, payload => payload.ContextId == VideoFeedContextId);
        }

        private void OnVideoClientBuilt(VideoClientBuiltResponsePayload payload)
        {
            if (IsDisposed)
            {
                return;
            }

            IVideoClient newVideoClient = payload.VideoClient;
            
            // Handle build exceptions
            if (payload.BuildException != null) OnVideoClientBuildError(payload.BuildException);

            // When the same client arrives again, its handlers are already attached and
            // subscribing again would attach them twice, so only the completion hook runs.
            if (VideoClient == newVideoClient)
            {
                VideoBuildCompleted(VideoClient);
                return;
            }
            
            if (VideoClient != null)
            {
                UnsubscribeFromVideoClient(VideoClient);
            }

            // Example: with old client A and a payload whose client is null, A is unsubscribed,
            // VideoClient becomes null, and VideoBuildCompleted is not called.
            VideoClient = payload.VideoClient;
            
            if (VideoClient == null)
            {
                return;
            }
            
            SubscribeToVideoClient(VideoClient);
            VideoBuildCompleted(VideoClient);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Stops further build responses from reaching this instance before the client is
                // released.
                _videoClientBuiltResponseEvent.Unsubscribe();

                if (VideoClient != null)
                {
                    UnsubscribeFromVideoClient(VideoClient);
                }

                VideoClient = null;

                // Assigning through the setter also detaches the task exception handler.
                VideoClientTaskSynchronizer = null;
            }

            IsDisposed = true;
        }

        protected async Task ExecuteVideoClientTaskAsync(Func<Task> videoClientTask)
        {
            // After disposal, or with no synchronizer set, the task is skipped and the returned
            // task completes without running it.
            if (IsDisposed || VideoClientTaskSynchronizer == null)
            {
                return;
            }

            await VideoClientTaskSynchronizer.ExecuteAsync(videoClientTask);
        }

        protected virtual void UnsubscribeFromVideoClient(IVideoClient videoClient)
        {
            videoClient.TeardownReceived -= OnVideoClientTeardown;
            videoClient.ModeChanged -= OnVideoClientModeChanged;
        }

        protected virtual void SubscribeToVideoClient(IVideoClient videoClient)
        {
            videoClient.TeardownReceived += OnVideoClientTeardown;
            videoClient.ModeChanged += OnVideoClientModeChanged;
            
            // Called once right away so derived classes see the new client's current mode without
            // waiting for it to change.
            OnVideoClientModeChanged(this, null);
        }

        protected virtual void VideoBuildCompleted(IVideoClient videoClient) { }

        protected virtual void VideoClientTeardown(IVideoClient videoClient) { }

        protected virtual void OnVideoClientModeChanged() { }

        private void OnVideoClientTeardown(object sender, EventArgs e)
        {
            // The client's handlers are removed first so it raises nothing more here, and derived
            // classes still receive the client before it is cleared.
            if (VideoClient != null)
            {
                UnsubscribeFromVideoClient(VideoClient);
                VideoClientTeardown(VideoClient);
            }
            
            VideoClient = null;
        }

        private void OnVideoClientModeChanged(object sender, EventArgs e) { OnVideoClientModeChanged(); }
    }
}
