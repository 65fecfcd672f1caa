/*
 * Shows decoded video through a decoder built for each compression type. Render creates or
 * replaces the decoder, whose surface and resolution events feed RenderingViewReady, Resolution
 * and the aspect ratio. The player sizes itself inside its parent from that ratio and the Aspect
 * mode, and recomputes on the main thread whenever the resolution or the parent's size changes.
 * Flush drops the decoder and resets state, while Destroy flushes, detaches from the parent and
 * stops further resizing.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Video;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Components;

public class GenVideoPlayer : View, IVideoRenderer, IDestructible
{
	private const double DefaultAspectRatio = 16.0 / 9.0;

	public static readonly BindableProperty AspectProperty =
		BindableProperty.Create(
			nameof(Aspect),
			typeof(Aspect),
			typeof(GenVideoPlayer),
			Aspect.AspectFit,
			BindingMode.OneWay,
			propertyChanged: OnAspectChanged);

	private readonly IVideoDecoderFactory _videoDecoderFactory;
	private readonly IThreadService _threadService;
	private readonly ILogger _logger;

	private IVideoDecoder? _videoDecoder;
	private VideoCompression _currentCompression;
	private VisualElement? _currentParent;

	private double _aspectRatio = DefaultAspectRatio;

	private static void OnAspectChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is GenVideoPlayer videoPlayer)
		{
			videoPlayer.AdjustAspectRatio();
		}
	}

	public Aspect Aspect
	{
		get => (Aspect)GetValue(AspectProperty);
		set => SetValue(AspectProperty, value);
	}

	public bool IsDestroyed { get; private set; }

	internal INativeVideoRenderer? VideoRenderer { get; private set; }

	internal event EventHandler<ValueChangedEventArgs<INativeVideoRenderer?>>? RenderingViewReady;

	public Size Resolution { get; private set; } = Size.Zero;

	public event EventHandler<Size>? ResolutionChanged;

	public event EventHandler<byte[]?>? SnapshotReceived;

	public GenVideoPlayer()
	{
		_videoDecoderFactory = InstanceResolver.Resolve<IVideoDecoderFactory>();
		_threadService = InstanceResolver.Resolve<IThreadService>();

		_logger = InstanceResolver.Resolve<ILogger<GenVideoPlayer>>();
	}

	public void Destroy()
	{
		if (IsDestroyed)
			return;

		IsDestroyed = true;

		Flush();

		UnsubscribeFromParentSizeChanged();

		_currentParent = null;
	}

	public void Flush()
	{
		// Handlers are removed before Dispose so a disposing decoder cannot call back into this
		// player. The ratio then falls back to 16:9, and listeners are told the surface is gone.
		if (_videoDecoder != null)
		{
			_videoDecoder.RenderingSurfaceReady -= OnDecodingSurfaceReady;
			_videoDecoder.ResolutionChanged -= OnDecoderResolutionChanged;

			_videoDecoder.Dispose();
			_videoDecoder = null;
		}

		_aspectRatio = DefaultAspectRatio;

		Resolution = Size.Zero;

		// Notify of a null view
		OnDecodingSurfaceReady(this, null);
	}

	public void OnRendererConnected()
	{
		// With no decoder yet a flush still runs, which reports a null surface to listeners.
		var shouldFlush = _videoDecoder == null || _videoDecoder.ShouldFlushOnRendererConnection;
		if (shouldFlush)
		{
			Flush();
		}
	}

	public void Render(IVideoData videoData)
	{
		// A new decoder is built on first use or when the incoming compression differs from the
		// last one. The old decoder is flushed first, so its surface is reported as gone before
		// the new one arrives.
		if (_videoDecoder == null || videoData.Compression != _currentCompression)
		{
			if (_videoDecoder != null)
			{
				Flush();
			}

			_currentCompression = videoData.Compression;
			_videoDecoder = _videoDecoderFactory.Create(_currentCompression);
			_videoDecoder.RenderingSurfaceReady += OnDecodingSurfaceReady;
			_videoDecoder.ResolutionChanged += OnDecoderResolutionChanged;
		}

		_videoDecoder?.Decode(videoData);
	}

	public void RequestSnapshot()
	{
		if (VideoRenderer != null)
		{
			byte[]? imageBytes = null;

			try
			{
				imageBytes = VideoRenderer?.GetImageByteArray();
			}
			catch (Exception e)
			{
				_logger.LogError("Error trying to get snapshot with exception : {Message}", e.Message);
			}

			// SnapshotReceived is raised exactly once per request. It carries null when there is
			// no renderer or when reading the image threw.
			SnapshotReceived?.Invoke(this, imageBytes);
		}
		else
		{
			SnapshotReceived?.Invoke(this, null);
		}
	}

	protected override void OnParentSet()
	{
		base.OnParentSet();

		// Unhook from the previous parent first, so size changes of a parent this view has left no
		// longer resize it.
		UnsubscribeFromParentSizeChanged();

		_currentParent = Parent as VisualElement;

		if (_currentParent != null)
		{
			_currentParent.SizeChanged += OnParentSizeChanged;
		}
	}

	private void OnDecodingSurfaceReady(object? sender, INativeVideoRenderer? surface)
	{
		var oldVideoRenderer = VideoRenderer;
		VideoRenderer = surface;

		RenderingViewReady?.Invoke(this, new ValueChangedEventArgs<INativeVideoRenderer?>
		{
			OldValue = oldVideoRenderer,
			NewValue = surface
		});
	}

	private void OnDecoderResolutionChanged(object? sender, Size renderedSize)
	{
		if (!Resolution.Equals(renderedSize))
		{
			Resolution = renderedSize;

			ResolutionChanged?.Invoke(this, renderedSize);

			// A zero size leaves the previous ratio in place; otherwise 1920×1080, for example,
			// gives a ratio of about 1.78.
			if (!renderedSize.IsZero)
			{
				_aspectRatio = renderedSize.Width / renderedSize.Height;
				AdjustAspectRatio();
			}
		}
	}

	private void OnParentSizeChanged(object? sender, EventArgs e)
	{
		AdjustAspectRatio();
	}

	private void AdjustAspectRatio()
	{
		_threadService.InvokeOnMainThread(() =>
		{
			// The work is queued to the main thread and can run after Destroy, and this check
			// makes it a no-op then.
			if (IsDestroyed)
				return;

			if (Parent is not VisualElement parent)
				return;

			// Only AspectFit and AspectFill are handled; any other Aspect value throws when the
			// size is computed.
			var size = Aspect switch
			{
				Aspect.AspectFit => AspectCalculator.AspectFit(parent.Width, parent.Height, _aspectRatio),
				Aspect.AspectFill => AspectCalculator.AspectFill(parent.Width, parent.Height, _aspectRatio),
				_ => throw new NotImplementedException(),
			};

			HeightRequest = size.Height;
			WidthRequest = size.Width;
		});
	}

	private void UnsubscribeFromParentSizeChanged()
	{
		if (_currentParent != null)
		{
			_currentParent.SizeChanged -= OnParentSizeChanged;
		}
	}
}
