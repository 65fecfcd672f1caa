/*
 * Drives a VideoRenderingEffect on Image views: IsRendering turning true adds the effect, and
 * turning false removes it. CurrentFrame and OnFrameSizeChangedCommand are plain attached values
 * with no callback. CurrentFrame is typed as object, so any frame representation can be stored.
 */
using System.Linq;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Effects
{
	public class VideoRenderingEffect : RoutingEffect
	{
		#region Attached properties

		public static readonly BindableProperty IsRenderingProperty = BindableProperty.CreateAttached("IsRendering", typeof(bool), typeof(VideoRenderingEffect), default(bool), BindingMode.OneWay, null, OnIsRenderingChanged);

		public static readonly BindableProperty CurrentFrameProperty = BindableProperty.CreateAttached("CurrentFrame", typeof(object), typeof(VideoRenderingEffect), default, BindingMode.OneWay);

		public static readonly BindableProperty OnFrameSizeChangedCommandProperty = BindableProperty.CreateAttached("OnFrameSizeChangedCommand", typeof(ICommand), typeof(VideoRenderingEffect), default, BindingMode.OneWay);

		public static object GetCurrentFrame(BindableObject view) => view.GetValue(CurrentFrameProperty);

		public static void SetCurrentFrame(BindableObject view, object value) => view.SetValue(CurrentFrameProperty, value);

		public static bool GetIsRendering(BindableObject view) => (bool)view.GetValue(IsRenderingProperty);

		public static void SetIsRendering(BindableObject view, bool value) => view.SetValue(IsRenderingProperty, value);

		public static ICommand GetOnFrameSizeChangedCommand(BindableObject view) => (ICommand)view.GetValue(OnFrameSizeChangedCommandProperty);

		public static void SetOnFrameSizeChangedCommand(BindableObject view, ICommand value) => view.SetValue(OnFrameSizeChangedCommandProperty, value);

		#endregion Attached properties

		#region Event handlers

		private static void OnIsRenderingChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// Only Image targets are handled, and setting IsRendering on any other bindable stores
			// the flag without adding an effect.
			if (bindable is not Image view) return;
			var boolValue = (bool)newValue;
			var changedEventEffect = view.Effects.OfType<VideoRenderingEffect>().FirstOrDefault();
			// The null check keeps one VideoRenderingEffect per Image, even if one was already
			// added elsewhere.
			if (boolValue && changedEventEffect is null)
			{
				// The view is marked opaque just before the effect is added, and only on this
				// path, so removing the effect leaves IsOpaque as it is.
				view.IsOpaque = true;
				view.Effects.Add(new VideoRenderingEffect());
			}
			if (!boolValue && changedEventEffect is not null) view.Effects.Remove(changedEventEffect);
		}

		#endregion Event handlers
	}
}
