/*
 * Presents one video feed as a single object by composing separately resolved client components
 * for stream selection, stream info, raw stream data, time control, timeline events and PTZ, plus
 * a shared task synchronizer. Every component receives the same per-feed context id, and all but
 * the stream and stream info components also receive the synchronizer. Properties, methods and
 * events forward to the matching component and fall back to fixed defaults or completed tasks once
 * Dispose has cleared the fields. Attached behaviors are kept in a list and are detached and
 * disposed before the components are torn down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.VideoClientImplementations;

namespace Lantedor.Mobile.Video.Data
{
    internal class VideoFeed : IVideoFeed
    {
        #region Public Properties

        /// <summary>
        /// Returns an empty GUID once the selector has been disposed and cleared.
        /// </summary>
        public Guid VideoSourceId => _streamSelectorImp?.VideoSourceId ?? Guid.Empty;

        /// <summary>
        /// Static, so it is shared by all feeds: an entry expires after 5 seconds without access,
        /// and in any case 30 seconds after it was added.
        /// </summary>
        public static InMemoryCacheEntryOptions CacheEntryOptions =
            new InMemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromSeconds(5))
                                           .SetAbsoluteExpiration(TimeSpan.FromSeconds(30))
                                           .SetPriority(default(InMemoryCacheItemPriority));

        /// <summary>
        /// Both play flags need the time control component and a valid stream format. After Dispose
        /// the missing time control makes them false, even though HasValidStreamFormat then reports
        /// true.
        /// </summary>
        public bool CanPlayLive => (_timeControlImp?.CanPlayLive ?? false) && HasValidStreamFormat;

        public bool CanPlayback => (_timeControlImp?.CanPlayback ?? false) && HasValidStreamFormat;

        /// <summary>
        /// After Dispose this reports the current UTC time instead of a playback position.
        /// </summary>
        public DateTime Time => _timeControlImp?.Time ?? DateTime.UtcNow;

        /// <summary>
        /// Without a time control component, as after Dispose, the feed reports no playback error
        /// and is shown as asleep, live, loading and not playing.
        /// </summary>
        public bool HasPlaybackError => _timeControlImp?.HasPlaybackError ?? false;

        public bool IsAsleep => _timeControlImp?.IsAsleep ?? true;

        public bool IsLive => _timeControlImp?.IsLive ?? true;

        public bool IsPlaying => _timeControlImp?.IsPlaying ?? false;

        public bool IsLoading => _timeControlImp?.IsLoading ?? true;

        public IVideoStreamInfo StreamInfo => _streamInfoImp;

        /// <summary>
        /// Defaults to true without a selector, so this flag alone never blocks playing.
        /// </summary>
        public bool HasValidStreamFormat => _streamSelectorImp?.HasValidStreamFormat ?? true;

        public VideoStreamSelectionStrategy VideoStreamSelectionStrategy => _streamSelectorImp?.VideoStreamSelectionStrategy
            ?? default(VideoStreamSelectionStrategy);

        public VideoMetadata? CurrentStreamMetadata => _streamSelectorImp?.CurrentStreamMetadata;

        /// <summary>
        /// Without a timeline source a new empty list is returned on each call, so items added to
        /// it are not kept.
        /// </summary>
        public IList<ITimelineEventModel> TimelineEvents => _timelineEventsSourceImp?.TimelineEvents ?? [];

        #endregion

        #region Public Events

        /// <summary>
        /// Each event hands the handler straight to the component that owns it, so adding and
        /// removing only take effect while that component exists. After Dispose both are silently
        /// ignored, and this feed does not remove handlers that are still on a disposed component.
        /// </summary>
        public event EventHandler<IVideoData> DataReceived
        {
            add
            {
                if (_streamImp != null)
                {
                    _streamImp.DataReceived += value;
                }
            }
            remove
            {
                if (_streamImp != null)
                {
                    _streamImp.DataReceived -= value;
                }
            }
        }

        /// <summary>
        /// Forwards to the time control component, in the same way as the other playback state
        /// events that follow.
        /// </summary>
        public event EventHandler<bool> IsLoadingChanged
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsLoadingChanged += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsLoadingChanged -= value;
                }
            }
        }

        public event EventHandler<VideoStreamingError> PlaybackErrorReceived
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.PlaybackErrorReceived += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.PlaybackErrorReceived -= value;
                }
            }
        }

        public event EventHandler<bool> CanPlayLiveSet
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.CanPlayLiveSet += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.CanPlayLiveSet -= value;
                }
            }
        }

        public event EventHandler<bool> CanPlaybackSet
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.CanPlaybackSet += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.CanPlaybackSet -= value;
                }
            }
        }

        /// <summary>
        /// Forwards to the timeline events source, the same component that backs TimelineEvents and
        /// SpecifyTimeRange.
        /// </summary>
        public event EventHandler<IList<ITimelineEventModel>> TimelineEventsReceived
        {
            add
            {
                if (_timelineEventsSourceImp != null)
                {
                    _timelineEventsSourceImp.TimelineEventsReceived += value;
                }
            }
            remove
            {
                if (_timelineEventsSourceImp != null)
                {
                    _timelineEventsSourceImp.TimelineEventsReceived -= value;
                }
            }
        }

        public event EventHandler<bool> IsLiveChanged
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsLiveChanged += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsLiveChanged -= value;
                }
            }
        }

        public event EventHandler<IsAsleepChangedEventArgs> IsAsleepChanged
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsAsleepChanged += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsAsleepChanged -= value;
                }
            }
        }

        public event EventHandler<bool> IsPlayingChanged
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsPlayingChanged += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.IsPlayingChanged -= value;
                }
            }
        }

        public event EventHandler<DateTime> TimeChanged
        {
            add
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.TimeChanged += value;
                }
            }
            remove
            {
                if (_timeControlImp != null)
                {
                    _timeControlImp.TimeChanged -= value;
                }
            }
        }

        /// <summary>
        /// This event and the ones after it forward to the stream selector, which also backs
        /// VideoSourceId, HasValidStreamFormat and CurrentStreamMetadata.
        /// </summary>
        public event EventHandler<bool> HasValidStreamFormatChanged
        {
            add
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.HasValidStreamFormatChanged += value;
                }
            }
            remove
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.HasValidStreamFormatChanged -= value;
                }
            }
        }

        public event EventHandler<Guid> VideoSourceLoaded
        {
            add
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.VideoSourceLoaded += value;
                }
            }
            remove
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.VideoSourceLoaded -= value;
                }
            }
        }

        public event EventHandler AutomaticStreamSelectionUnavailable
        {
            add
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.AutomaticStreamSelectionUnavailable += value;
                }
            }
            remove
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.AutomaticStreamSelectionUnavailable -= value;
                }
            }
        }

        public event EventHandler<VideoMetadata?> CurrentStreamMetadataChanged
        {
            add
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.CurrentStreamMetadataChanged += value;
                }
            }
            remove
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.CurrentStreamMetadataChanged -= value;
                }
            }
        }

        public event EventHandler<VideoFeedStartSourceError> StartSourceExceptionThrown
        {
            add
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.StartSourceExceptionThrown += value;
                }
            }
            remove
            {
                if (_streamSelectorImp != null)
                {
                    _streamSelectorImp.StartSourceExceptionThrown -= value;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resolves the synchronizer first because the selector, time control, timeline source and
        /// PTZ components are each given it; the stream and stream info components get only the
        /// context id. The shared _contextGuid ties every component to this feed.
        /// </summary>
        public VideoFeed()
        {
            _taskSynchronizer = GetService<IVideoClientTaskSynchronizer>();

            _streamSelectorImp = GetService<IVideoClientStreamSelectorImp>();
            _streamSelectorImp.VideoFeedContextId = _contextGuid;
            _streamSelectorImp.VideoClientTaskSynchronizer = _taskSynchronizer;

            _streamInfoImp = GetService<IVideoClientStreamInfoImp>();
            _streamInfoImp.VideoFeedContextId = _contextGuid;

            _streamImp = GetService<IVideoClientStreamImp>();
            _streamImp.VideoFeedContextId = _contextGuid;

            _timeControlImp = GetService<IVideoClientTimeControlImp>();
            _timeControlImp.VideoFeedContextId = _contextGuid;
            _timeControlImp.VideoClientTaskSynchronizer = _taskSynchronizer;

            _timelineEventsSourceImp = GetService<IVideoClientTimelineEventsSourceImp>();
            _timelineEventsSourceImp.VideoFeedContextId = _contextGuid;
            _timelineEventsSourceImp.VideoClientTaskSynchronizer = _taskSynchronizer;

            _ptzControllableImp = GetService<IVideoClientPTZControlImp>();
            _ptzControllableImp.VideoFeedContextId = _contextGuid;
            _ptzControllableImp.VideoClientTaskSynchronizer = _taskSynchronizer;
        }

        /// <summary>
        /// Only the first behavior assignable to T is switched on or off; if none is attached, the
        /// call does nothing.
        /// </summary>
        public void ActivateBehavior<T>(bool activate) where T : IBehavior
        {
            var behavior = _behaviors.FirstOrDefault(behavior => behavior is T);

            if (behavior != null)
            {
                behavior.IsActive = activate;
            }
        }

        /// <summary>
        /// A behavior already in the list, as judged by Contains, is not added or attached a second
        /// time. It is added before AttachTo runs, so it is already listed while it attaches.
        /// </summary>
        public void AddBehavior(IBehavior behavior)
        {
            if (_behaviors.Contains(behavior))
            {
                return;
            }

            _behaviors.Add(behavior);

            behavior.AttachTo(this);
        }

        /// <summary>
        /// Returns the first attached behavior of type T, or default when none is attached.
        /// </summary>
        public T? GetBehavior<T>() where T : IBehavior => (T?)_behaviors.FirstOrDefault(behavior => behavior is T);

        /// <summary>
        /// DetachFrom runs only when the behavior was actually in the list, so removing a behavior
        /// that isn't attached has no effect.
        /// </summary>
        public void RemoveBehavior(IBehavior behavior)
        {
            var removed = _behaviors.Remove(behavior);

            if (removed)
            {
                behavior.DetachFrom(this);
            }
        }

        /// <summary>
        /// Returns a completed task once PTZ has been disposed, so callers can always await the
        /// result.
        /// </summary>
        public Task HandlePTZCommand(PTZCommand ptzCommand)
        {
            return _ptzControllableImp?.HandlePTZCommand(ptzCommand) ?? Task.CompletedTask;
        }

        public Task GoToPreset(int number)
        {
            return _ptzControllableImp?.GoToPreset(number) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Returns null after Dispose rather than an empty list.
        /// </summary>
        public IList<string>? GetEventDetailsNear(DateTime time)
        {
            return _timelineEventsSourceImp?.GetEventDetailsNear(time);
        }

        /// <summary>
        /// Access requests and releases go to the stream selector, and both do nothing after
        /// Dispose.
        /// </summary>
        public void RequestAccessToVideoSource()
        {
            _streamSelectorImp?.RequestAccessToVideoSource();
        }

        public void ReleaseVideoSource()
        {
            _streamSelectorImp?.ReleaseVideoSource();
        }

        /// <summary>
        /// Passes the window from startTime over duration to the timeline events source, and
        /// completes immediately after Dispose.
        /// </summary>
        public Task SpecifyTimeRange(DateTime startTime, TimeSpan duration)
        {
            return _timelineEventsSourceImp?.SpecifyTimeRange(startTime, duration) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Playback commands go to the time control component and return a completed task once it
        /// has been cleared.
        /// </summary>
        public Task Pause()
        {
            return _timeControlImp?.Pause() ?? Task.CompletedTask;
        }

        public Task PlayLive()
        {
            return _timeControlImp?.PlayLive() ?? Task.CompletedTask;
        }

        public Task Resume()
        {
            return _timeControlImp?.Resume() ?? Task.CompletedTask;
        }

        public Task Seek(DateTime dateTime)
        {
            return _timeControlImp?.Seek(dateTime) ?? Task.CompletedTask;
        }

        public void SetInitialPlaybackState(VideoPlaybackState state)
        {
            _timeControlImp?.SetInitialPlaybackState(state);
        }

        /// <summary>
        /// Calls through the IVideoTimeControl interface; if the component doesn't implement it,
        /// the call does nothing.
        /// </summary>
        public void SetPlayingCapabilities(bool canPlayLive, bool canPlayback, bool awakenIfVideoCanBePlayed = true)
        {
            (_timeControlImp as IVideoTimeControl)?.SetPlayingCapabilities(
                canPlayLive,
                canPlayback,
                awakenIfVideoCanBePlayed);
        }

        public void SetVideoSource(Guid videoSourceId)
        {
            _streamSelectorImp?.SetVideoSource(videoSourceId);
        }

        public void SetPrivacy(bool isPrivacyProtected)
        {
            _streamSelectorImp?.SetPrivacy(isPrivacyProtected);
        }

        /// <summary>
        /// Uses the same cast pattern: if the selector lacks IVideoStreamSelector, loading
        /// completes at once and the token is never used.
        /// </summary>
        public Task LoadVideoSourceAsync(CancellationToken cancellationToken = default)
        {
            return (_streamSelectorImp as IVideoStreamSelector)?.LoadVideoSourceAsync(cancellationToken) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Null arguments are passed through to the selector unchanged.
        /// </summary>
        public void SelectStreamBasedOn(
            VideoStreamSelectionStrategy? videoStreamSelectionStrategy = null,
            double? maxFrameRate = null)
        {
            (_streamSelectorImp as IVideoStreamSelector)?.SelectStreamBasedOn(videoStreamSelectionStrategy, maxFrameRate);
        }

        /// <summary>
        /// Behaviors are deactivated, detached and disposed first, while the components they may
        /// use still exist. The components are then disposed in the reverse of their construction
        /// order, ending with the synchronizer the others were given, and each field is nulled so
        /// every forwarding member falls back. A second call finds an empty list and null fields
        /// and does nothing.
        /// </summary>
        public void Dispose()
        {
            _behaviors.ForEach(
                behavior =>
                {
                    behavior.IsActive = false;
                    behavior.DetachFrom(this);
                    behavior.Dispose();
                });

            _behaviors.Clear();

            _ptzControllableImp?.Dispose();
            _ptzControllableImp = null;

            _timelineEventsSourceImp?.Dispose();
            _timelineEventsSourceImp = null;

            _timeControlImp?.Dispose();
            _timeControlImp = null;

            _streamImp?.Dispose();
            _streamImp = null;

            _streamInfoImp?.Dispose();
            _streamInfoImp = null;

            _streamSelectorImp?.Dispose();
            _streamSelectorImp = null;

            _taskSynchronizer?.Dispose();
            _taskSynchronizer = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The single point where this feed resolves its components from InstanceResolver.
        /// </summary>
        private T GetService<T>()
        {
            return InstanceResolver.Resolve<T>();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Generated once per feed and given to every component, so all of them carry the same id,
        /// distinct from other feeds' ids.
        /// </summary>
        private readonly Guid _contextGuid = Guid.NewGuid();
        private IVideoClientPTZControlImp? _ptzControllableImp;
        private IVideoClientTimelineEventsSourceImp? _timelineEventsSourceImp;
        private IVideoClientTimeControlImp? _timeControlImp;
        private IVideoClientStreamImp? _streamImp;
        private IVideoClientStreamInfoImp? _streamInfoImp;
        private IVideoClientTaskSynchronizer? _taskSynchronizer;
        private IVideoClientStreamSelectorImp? _streamSelectorImp;
        /// <summary>
        /// Attached behaviors in the order they were attached; GetBehavior and ActivateBehavior
        /// pick the first match.
        /// </summary>
        private readonly IList<IBehavior> _behaviors = new List<IBehavior>();

        #endregion
    }
}
