/*
 * Drives a canvas-drawn timeline whose window is centred on the model's current time and spans the
 * model's TimeSpan, clamped between 30 seconds and 3 hours. Pans move the current time by
 * converting pixels to time, pinches feed the span through SetSpan, and taps jump to the tapped
 * time. Pan ends and taps fire TimeSelected through a debouncer, and IsUserInteracting reports
 * when gestures start and end. Changes go through UpdateUI, which on the main thread recomputes
 * Start and End in ValidateRange and raises NeedsRedraw. Painting draws the background, the event
 * rectangles, ticks chosen from TickIntervals, a live region and a centre thumb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lantedor.Mobile.Video.Controls.ViewModels
{
	public sealed class TimelineControlViewModel : ViewModelBase<ITimelineModel>, ITimelineViewModel
	{
		#region Private properties
		/// <summary>
		/// While this is true, model changes to events or time do not redraw from
		/// OnModelPropertyChanged; the gesture handlers call UpdateUI themselves.
		/// </summary>
		private bool IsManipulating => _isPanning || _isPinching;
		#endregion

		#region Commands
		public IActionCommand<SKPaintSurfaceEventArgs> CanvasPaintedCommand { get; private set; }
		#endregion

		#region Public properties
		public DateTime Time
		{
			get => Model.CurrentTime;
			set => Model.CurrentTime = value;
		}

		/// <summary>
		/// Set only by ValidateRange; it stays DateTime.MinValue until Time is set, and the
		/// conversion methods treat MinValue as not ready.
		/// </summary>
		public DateTime End { get; set; }
		public TimeSpan TimeSpan => Model.TimeSpan;
		public IActionCommand<PanUpdatedEventArgs> PanUpdatedCommand { get; private set; }
		public IActionCommand<PinchGestureUpdatedEventArgs> PinchUpdatedCommand { get; private set; }
		public DateTime Start { get; set; }
		public IActionCommand<TouchArgs> TappedCommand { get; private set; }

		// Background color of the timeline
		public static readonly SKColor BackgroundColor = SKColors.Black;
		// Default color of the timeline events
		public static readonly SKColor DefaultEventColor = SKColors.AliceBlue;
		// Color of the thumb
		public static readonly SKColor ThumbColor = SKColors.LightGray;
		// Color of the live part of the timeline
		public static readonly SKColor LiveColor = new SKColor((byte)155, (byte)81, (byte)224);
		// Default color of the ticks
		public static readonly SKColor TickColor = SKColors.DarkGray;
		// Maximum time period displayed
		public static readonly TimeSpan MaximumSpan = TimeSpan.FromHours(3);
		// Minimum time period displayed
		public static readonly TimeSpan MinimumSpan = TimeSpan.FromSeconds(30);

		/// <summary>
		/// Sorted by ascending step, which UpdateTickSpacing relies on when it searches for a
		/// bracket; filled once by the static constructor.
		/// </summary>
		public static List<TickInterval> TickIntervals { get; } = new();

		#endregion

		#region Nested types

		public struct TickInterval
		{
			/// <summary>
			/// Every MajorTick-th tick is drawn taller; zero turns major ticks off.
			/// </summary>
			public int MajorTick { get; }
			public int MilliSec { get; }

			public TickInterval(int milliSec, int majorTick)
			{
				MilliSec = milliSec;
				MajorTick = majorTick;
			}
		}

		#endregion

		#region Public Events
		/// <summary>
		/// Raised by Redraw; this class never paints by itself, it only asks for a repaint.
		/// </summary>
		public event EventHandler NeedsRedraw;
		public event EventHandler<DateTime> TimeSelected;

		/// <summary>
		/// Event Indicating if the user is interacting with the timelime
		/// Possible user interactions: zoom, pan, tap
		/// Possible value: True if the user started the interaction, False otherwise
		/// </summary>
		public event EventHandler<bool> IsUserInteracting;
		#endregion

		#region Constant Fields

		/// <summary>
		/// Serves as the target pixel gap between ticks in UpdateTickSpacing, as the divisor in
		/// GetTimeSpanFromScale, and as a Debouncer argument.
		/// </summary>
		private const int TickSpacing = 10;

		#endregion

		#region Fields

		private DateTime _endTimeText = DateTime.MinValue;
		private DateTime _startTimeText = DateTime.MinValue;
		/// <summary>
		/// The canvas width in pixels from the last paint, used to convert pan distances; while it
		/// is still 0, GetTimeSpanFromX returns null and pans are ignored.
		/// </summary>
		private double _canvasWidth;
		private bool _isPanning;
		private bool _isPinching;
		/// <summary>
		/// The cumulative pan in device pixels at the last Running update; it is reset on Started
		/// so each update applies only the new delta.
		/// </summary>
		private double _previousPanX;
		private Debouncer _selectedTimeDebouncer;
		private TickInterval _tickInterval;
		private bool _isPopupOpen;
		private IList<string> _popupContents;

		#endregion

		#region Constructors

		static TimelineControlViewModel()
		{
			// Entry 0 is never selected; it only serves as the lower bound of the first bracket in
			// UpdateTickSpacing.
			TickIntervals.Add(new TickInterval(-1, 0));
			TickIntervals.Add(new TickInterval(1, 5));
			TickIntervals.Add(new TickInterval(2, 5));
			TickIntervals.Add(new TickInterval(10, 5));
			TickIntervals.Add(new TickInterval(50, 5));
			TickIntervals.Add(new TickInterval(100, 5));
			TickIntervals.Add(new TickInterval(200, 5));
			TickIntervals.Add(new TickInterval(1000, 5));
			TickIntervals.Add(new TickInterval(2 * 1000, 5));
			TickIntervals.Add(new TickInterval(5 * 1000, 6));
			TickIntervals.Add(new TickInterval(10 * 1000, 6));
			TickIntervals.Add(new TickInterval(30 * 1000, 4));
			TickIntervals.Add(new TickInterval(60 * 1000, 5));
			TickIntervals.Add(new TickInterval(2 * 60 * 1000, 5));
			TickIntervals.Add(new TickInterval(5 * 60 * 1000, 6));
			TickIntervals.Add(new TickInterval(10 * 60 * 1000, 6));
			TickIntervals.Add(new TickInterval(30 * 60 * 1000, 4));
			TickIntervals.Add(new TickInterval(60 * 60 * 1000, 5));
			TickIntervals.Add(new TickInterval(2 * 60 * 60 * 1000, 6));
			TickIntervals.Add(new TickInterval(4 * 60 * 60 * 1000, 6));
			TickIntervals.Add(new TickInterval(8 * 60 * 60 * 1000, 6));
			TickIntervals.Add(new TickInterval(24 * 60 * 60 * 1000, 7));
			TickIntervals.Add(new TickInterval(48 * 60 * 60 * 1000, 14));
		}

		public TimelineControlViewModel(AppLifeCycleEvent appLifeCycleEvent, ICommandBuilder commandBuilder) : base(appLifeCycleEvent, commandBuilder)
		{
			TappedCommand = commandBuilder.Build<TouchArgs>(ExecuteTappedCommand);
			PanUpdatedCommand = commandBuilder.ThatOmitsEventTracking().Build<PanUpdatedEventArgs>(ExecutePanningCommand);
			PinchUpdatedCommand = commandBuilder.ThatOmitsEventTracking().Build<PinchGestureUpdatedEventArgs>(ExecutePinchingCommand);
			CanvasPaintedCommand = commandBuilder.ThatOmitsEventTracking().ThatKeepsKeyboardVisibleWhenExecuted().Build<SKPaintSurfaceEventArgs>(ExecuteCanvasPaintedCommand);
			// The lambda reads Time when the debouncer fires, so TimeSelected reports the latest
			// time rather than the time at trigger.
			_selectedTimeDebouncer = new Debouncer(false, () => TimeSelected?.Invoke(this, Time), TickSpacing, 25);
		}

		#endregion

		#region IInitializeAsync

		public override async Task InitializeAsync(NavigationParameters parameters)
		{
			await base.InitializeAsync(parameters);
			// If the model's span is already within range, SetSpan returns early, and Start and
			// End stay unset until a current-time change calls UpdateUI.
			SetSpan(Model.TimeSpan);
		}

		#endregion

		#region Public methods
		public TimeSpan? GetTimeSpanFromScale(double scale)
		{
			// Yields a tenth of the span scaled by the pinch factor, mirrored below 1: with a 10
			// min span, a scale of 1.2 gives 1.2 × 60 s = 72 s, and a scale of 0.8 gives (2 − 0.8)
			// × 60 s = 72 s.
			if (Start == DateTime.MinValue || End == DateTime.MinValue || scale <= 0)
				return null;

			var prevTimelineMs = TimeSpan.TotalMilliseconds / TickSpacing;
			var scaleInc = (scale > 1 ? scale : 2 - scale) * prevTimelineMs;
			return TimeSpan.FromMilliseconds(scaleInc);
		}

		public TimeSpan? GetTimeSpanFromX(double x, double width)
		{
			// Converts distance in proportion: 100 px on a 1000 px canvas with a 10 min span gives
			// 60 s. A zero distance returns null, so a pan update without movement does nothing.
			if (Start == DateTime.MinValue || End == DateTime.MinValue || x <= 0 || width <= 0)
				return null;
			return TimeSpan.FromMilliseconds((TimeSpan.TotalMilliseconds / width) * x);
		}

		public DateTime? GetTimeFromX(double x, double width)
		{
			if (Start == DateTime.MinValue || End == DateTime.MinValue)
				return null;
			// Example: x = 250 on a width of 1000 with a 10 min span gives Start + 150 s.
			return Start + new TimeSpan(0, 0, 0, 0, (int)(x * TimeSpan.TotalMilliseconds / width));
		}

		public double? GetXFromTime(DateTime dt, double width)
		{
			// Scales by End − Start rather than TimeSpan. Times outside the window give negative x
			// or x beyond width, and callers filter or clip these. Start 12:00, End 12:10 and
			// 12:05 at width 1000 give 500.
			if (End <= Start)
				return null;
			var x = dt - Start;
			var timeSpan = End - Start;
			return x.TotalMilliseconds * width / timeSpan.TotalMilliseconds;

		}

		public void SetTimelineEventsSource(ITimelineEventsSource timelineEventsSource)
		{
			Model.SetEventsSource(timelineEventsSource);
		}

		#endregion

		#region IViewModel implementation

		protected override void OnModelPropertyChanged(string propertyName)
		{
			base.OnModelPropertyChanged(propertyName);

			if (propertyName == nameof(Model.TimelineEvents))
			{
				if (!IsManipulating)
					Redraw();
			}
			if (propertyName == nameof(Model.TimelineEventsDetailsNearCurrentTime))
			{
				// The popup opens only when there are detail strings. An empty or null list closes
				// it but leaves the previous PopupContents in place.
				var events = Model.TimelineEventsDetailsNearCurrentTime?.ToList();
				IsPopupOpen = events?.Count > 0;
				if (IsPopupOpen)
				{
					PopupContents = events;
                }
			}
			if (propertyName == nameof(Model.CurrentTime))
			{
				// Gesture handlers call UpdateUI after setting Time, so this avoids a second
				// refresh during a gesture; Time is still raised for bindings.
				if (!IsManipulating)
				{
					UpdateUI();
				}
				RaisePropertyChanged(nameof(Time));
			}
			if (propertyName == nameof(Model.TimeSpan))
			{
				RaisePropertyChanged(nameof(TimeSpan));
			}
		}

		/// <summary>
		/// Properties for data bindings
		/// </summary>
		public DateTime EndTimeText
		{
			get => _endTimeText;
			set => SetProperty(ref _endTimeText, value);
		}

		public bool IsPopupOpen
		{
			get => _isPopupOpen;
			private set => SetProperty(ref _isPopupOpen, value);
		}

		public IList<string> PopupContents
		{
			get => _popupContents;
			private set => SetProperty(ref _popupContents, value);
		}

		public DateTime StartTimeText
		{
			get => _startTimeText;
			set => SetProperty(ref _startTimeText, value);
		}

		public double Width { get; set; }

		protected override void Destroy(bool destroying)
		{
			if (destroying)
			{
				// Cancelling before disposing stops any pending TimeSelected from firing after
				// teardown.
				_selectedTimeDebouncer?.Cancel();
				_selectedTimeDebouncer?.Dispose();
				_selectedTimeDebouncer = null;
			}

			base.Destroy(destroying);
		}

		#endregion

		#region Methods

		private static bool DoubleEquals(double x, double y)
		{
			return Math.Abs(x - y) < 0.0001;
		}

		private void DrawTimelineEvents(SKCanvas canvas, float timelineLeft, float timelineTop, float timelineRight, float timelineBottom)
		{
			// Our X=0 is TimelineLeft, our Right=TotalWidth; our Y=0 is TimelineTop, our Bottom=TotalHeight
			var timelineWidth = timelineRight - timelineLeft;

			// A snapshot list, so drawing is unaffected if the model's sequence changes meanwhile.
			var timelineEvents = Model.TimelineEvents?.ToList();
			// timelineEvents is null when the model has no events, and nothing is drawn then.
			if (timelineEvents == null)
				return;
			foreach (var recording in timelineEvents)
			{
				var x = GetXFromTime(recording.StartTime, timelineWidth);
				var x2 = GetXFromTime(recording.EndTime, timelineWidth);

				if (x == null || x2 == null)
					continue;

				// Events that end before the window are skipped; events that start before it are
				// drawn from a negative x, and the canvas clips them.
				if (x2 < 0)
					continue;

				// Prepare the paint for recoridngs
				var color = recording.Color;
				var paintRec = new SKPaint { Color = color.ToSKColor() };
				// Draw the recordings
				var recRect = new SKRect((float)x, timelineTop, (float)x2, timelineBottom);
				canvas.DrawRect(recRect, paintRec);
			}
		}

		private void DrawTicks(SKCanvas canvas, float timelineLeft, float timelineTop, float timelineRight, float timelineBottom)
		{
			var timelineHeight = timelineBottom - timelineTop;
			var timlineWidth = timelineRight - timelineLeft;

			var totalTimeSpan = End - Start;

			// Prepare the paint
			var paint = new SKPaint { Color = TickColor };

			// Update the appropriate tick spacing
			UpdateTickSpacing(totalTimeSpan, timlineWidth);

			// Draw the axis
			var start = Start;
			var end = End;
			if (start == DateTime.MinValue || end == DateTime.MinValue)
				return;

			// These thresholds decide how much of Start's clock goes into the alignment offset:
			// milliseconds below 200 ms, seconds below 10 s, minutes below 10 min and hours below
			// 4 h.
			var isShortScale = _tickInterval.MilliSec < 200;
			var isSecondsScale = _tickInterval.MilliSec < 10000;
			var isMinutesScale = _tickInterval.MilliSec < 600000;
			var isHoursScale = _tickInterval.MilliSec < 14400000;

			// Align first tick to the beginning of a minute/second/hour, depending on scale
			var offsetMs = start.Millisecond;
			// Example with a 1 min step and Start at 12:03:27.400: the offset is 400 + 27,000 +
			// 180,000 = 207,400 ms, so tick i falls at 12:00 + i min and tick 4 is 12:04.
			if (!isShortScale) offsetMs += start.Second * 1000;
			if (!isSecondsScale) offsetMs += start.Minute * 60000;
			if (!isMinutesScale) offsetMs += start.Hour * 3600000;
			if (!isHoursScale) offsetMs += start.Day * 86400000;
			// Determine the number of ticks to draw
			var tickCount = (totalTimeSpan.TotalMilliseconds + offsetMs) / _tickInterval.MilliSec;
			for (var i = 0; i <= tickCount; i++)
			{
				var startTimeWithOffset = start + new TimeSpan(0, 0, 0, 0, (int)(i * _tickInterval.MilliSec - offsetMs));
				var xPos = GetXFromTime(startTimeWithOffset, timlineWidth);

				if (xPos == null)
					continue;
				var tickHeight = timelineHeight * 0.2;
				// Because the ticks are counted from the aligned origin, major ticks land on round
				// times, such as every 5 minutes from the top of the hour.
				if (_tickInterval.MajorTick != 0 && i % _tickInterval.MajorTick == 0)
				{
					tickHeight = timelineHeight * 0.5;
				}
				
				// Tick 0 and ticks left of the window are not drawn; ticks past the right edge
				// fall off the canvas.
				if (i > 0 && xPos >= 0)
					canvas.DrawLine((float)xPos.Value, (float)(timelineBottom - tickHeight), (float)xPos.Value, timelineBottom, paint);
			}
		}

		private void ExecuteCanvasPaintedCommand(SKPaintSurfaceEventArgs? e)
		{
			if (e == null || IsDestroyed)
				return;

			var info = e.Info;
			var surface = e.Surface;
			var canvas = surface?.Canvas;

			if (canvas is null)
				return;

			canvas.Clear(SKColors.Transparent);

			var totalWidth = info.Width;
			var totalHeight = info.Height;
			// Stored for ExecutePanningCommand, which converts pixel deltas against this width.
			_canvasWidth = totalWidth;
			var timelineLeft = 0;
			var timelineRight = totalWidth;
			// The bar occupies the middle third of the height, leaving room above and below for
			// the thumb.
			var timelineTop = totalHeight * 0.333f;
			var timelineBottom = totalHeight * 0.666f;
			var timelineWidth = timelineRight - timelineLeft;
			var timelineRect = new SKRect(timelineLeft, timelineTop, timelineRight, timelineBottom);

			canvas.DrawRect(timelineRect, new SKPaint { Color = BackgroundColor });
			// Later layers paint over earlier ones: events, then ticks, then the live region, then
			// the thumb.
			DrawTimelineEvents(canvas, timelineLeft, timelineTop, timelineRight, timelineBottom);
			DrawTicks(canvas, timelineLeft, timelineTop, timelineRight, timelineBottom);

			// Compared with UtcNow, so Start, End and event times are treated as UTC; the part of
			// the window after now is covered in LiveColor, events included.
			if (End > DateTime.UtcNow)
			{
				var x = (float) GetXFromTime(DateTime.UtcNow, timelineWidth)!;
				var paintRec = new SKPaint { Color = LiveColor };
				canvas.DrawRect(new SKRect(x, timelineTop, timelineRight, timelineBottom), paintRec);
			}

			var paint = new SKPaint() { Style = SKPaintStyle.Stroke, StrokeWidth = totalWidth * 0.01f, Color = ThumbColor, StrokeCap = SKStrokeCap.Round };
			// Draw the thumb
			canvas.DrawLine(totalWidth * 0.5f, totalHeight * 0.1f, totalWidth * 0.5f, totalHeight * 0.9f, paint);
		}

		private void ExecutePanningCommand(PanUpdatedEventArgs e)
		{
			// Pan ended or canceled, stop debounce
			if (e.StatusType == GestureStatus.Completed || e.StatusType == GestureStatus.Canceled)
			{
				_isPanning = false;
				IsUserInteracting?.Invoke(this, IsManipulating);
				_selectedTimeDebouncer.Trigger();
			}
			// Pan started, init position indicator
			if (e.StatusType == GestureStatus.Started)
			{
				_previousPanX = 0;
				_isPanning = true;
				IsUserInteracting?.Invoke(this, IsManipulating);
			}
			// Pan delta time
			if (e.StatusType == GestureStatus.Running)
			{
				// TotalX is cumulative since the gesture started and is scaled by display density
				// so that it matches the canvas pixel width.
				var deviceTotalX = e.TotalX * DeviceDisplay.MainDisplayInfo.Density;
				var deviceDeltaX = deviceTotalX - _previousPanX;
				_previousPanX = deviceTotalX;
				var timeSpan = GetTimeSpanFromX(Math.Abs(deviceDeltaX), _canvasWidth);
				if (timeSpan != null)
				{
					// Dragging right moves to an earlier time: 100 px right on a 1000 px canvas
					// over 10 min steps back 60 s.
					if (deviceDeltaX > 0)
					{
						SetCurrentTime(Time - timeSpan.Value);
					}
					else
					{
						SetCurrentTime(Time + timeSpan.Value);
					}
				}
			}

		}

		private void ExecutePinchingCommand(PinchGestureUpdatedEventArgs e)
		{
			if (e.Status == GestureStatus.Completed || e.Status == GestureStatus.Canceled)
			{
				_isPinching = false;
				IsUserInteracting?.Invoke(this, IsManipulating);
				// _isPinching is cleared first so that this SetSpan can write the model.
				SetSpan(End - Start);
			}
			// A running update with a scale of 1 means no change, so nothing happens for it.
			if (e.Status == GestureStatus.Running && DoubleEquals(e.Scale, 1.0)) return;
			if (e.Status == GestureStatus.Started)
			{
				_isPinching = true;
				IsUserInteracting?.Invoke(this, IsManipulating);
			}
			if (e.Status == GestureStatus.Running)
			{
				var timeSpan = GetTimeSpanFromScale(e.Scale);
				if (timeSpan is not null)
				{
					// A scale below 1 adds to the span and a scale above 1 subtracts from it, each
					// by the amount from GetTimeSpanFromScale.
					if (e.Scale < 1)
					{
						SetSpan(TimeSpan + timeSpan.Value);
					}
					else
					{
						SetSpan(TimeSpan - timeSpan.Value);
					}
				}
			}
		}

		private void ExecuteTappedCommand(TouchArgs args)
		{
			// Converted against Width, which is set from outside, rather than against the painted
			// canvas width.
			var time = GetTimeFromX(args.Position.X, Width);
			if (time == null)
				return;

			SetCurrentTime(time.Value);
			// A tap reports the selection through the same debouncer as a pan end.
			_selectedTimeDebouncer.Trigger();
		}

		private void Redraw()
		{
			NeedsRedraw?.Invoke(this, EventArgs.Empty);
		}

		private void SetCurrentTime(DateTime currentTime)
		{
			Time = currentTime;
			UpdateUI();
		}

		private void SetSpan(TimeSpan span)
		{
			// A 10 s request becomes 30 s and a 5 h request becomes 3 h; if the result equals the
			// current span, nothing is refreshed.
			if (span < MinimumSpan)
			{
				span = MinimumSpan;
			}
			else if (span > MaximumSpan)
			{
				span = MaximumSpan;
			}

			if (TimeSpan == span)
				return;

			// While a pinch is running, the model span is left unchanged; only calls made outside
			// a pinch write it.
			if (!_isPinching)
			{
				Model.TimeSpan = span;
			}

			UpdateUI();
		}

		private void UpdateUI()
		{
			// Runs on the main thread; IsDestroyed is checked inside because teardown may happen
			// before the callback runs.
			Device.BeginInvokeOnMainThread(() =>
			{
				if (!IsDestroyed)
				{
					ValidateRange();
					Redraw();
				}
			});
		}

		private void UpdateTickSpacing(TimeSpan total, float currentWidth)
		{
			// Aims for a tick about every TickSpacing pixels: 10 min over 1002 px gives 6,000 ms,
			// which lies in [5,000, 10,000) and takes the upper entry, the 10 s step with a major
			// tick every 6. At 48 h or more per tick, the last entry applies.
			var milliSecPerTick = TickSpacing * total.TotalMilliseconds / (currentWidth - 2);
			for (var i = 0; i < TickIntervals.Count; i++)
			{
				if (i < TickIntervals.Count - 1)
				{
					if (milliSecPerTick >= TickIntervals[i].MilliSec && milliSecPerTick < TickIntervals[i + 1].MilliSec)
					{
						_tickInterval = TickIntervals[i + 1];
						break;
					}
				}
				else
				{
					_tickInterval = TickIntervals[i];
				}
			}
		}

		private void ValidateRange()
		{
			// Before the model has a time, Start and End stay MinValue, which the converters treat
			// as not ready.
			if (Time == DateTime.MinValue)
				return;
			// Centres the window on Time, to match the thumb: 12:05 with a 10 min span gives 12:00
			// to 12:10.
			var half = TimeSpan.FromSeconds(TimeSpan.TotalSeconds / 2);
			var start = Time - half;
			var end = Time + half;

			if (Start == start && End == end)
			{
				return;
			}

			Start = start;
			End = end;
			// Only the labels are converted with ToLocalTime; Start and End stay unconverted for
			// drawing and conversions.
			StartTimeText = Start.ToLocalTime();
			EndTimeText = End.ToLocalTime();
		}
		#endregion
	}
}
