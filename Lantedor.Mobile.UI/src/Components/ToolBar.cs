#if ANDROID
using Android.Content.Res;
using Google.Android.Material.AppBar;
using Microsoft.Maui.Platform;
#endif

namespace Lantedor.Mobile.UI.Components
{
	public static class Toolbar
	{
		/// <summary>
		/// Holds the tint in place before the first recolour, so ResetColor can return to it.
		/// </summary>
#if ANDROID
		static ColorStateList _defaultColorStateList;
		static bool _defaultColorStateListSet;
#endif

		/// <summary>
		/// Sets the toolbar background color on the current platform.<br/>
		/// </summary>
		/// <param name="color">A <see cref="Color"/> for the toolbar background color on the current platform.</param>
		public static void SetColor(Color color)
		{
			PlatformSetColor(color);
		}

		/// <summary>
		/// Resets the toolbar background color on the current platform.<br/>
		/// </summary>
		/// <remarks>
		/// Sets the toolbar background color to the previously registered color.
		/// </remarks>
		public static void ResetColor()
		{
			PlatformResetColor();
		}

		static void PlatformSetColor(Color color)
		{
#if ANDROID
			// Resolves only when the main page exposes a toolbar backed by a Material toolbar;
			// otherwise nothing changes.
			var toolbar = (Application.Current?.MainPage as IToolbarElement)?.Toolbar
							?.Handler?
							.PlatformView as MaterialToolbar;
			if (toolbar is not null)
			{
				// Only the first successful recolour records the tint; later calls keep that first
				// value.
				if (!_defaultColorStateListSet)
				{
					_defaultColorStateList = toolbar.BackgroundTintList;
					_defaultColorStateListSet = true;
				}
				toolbar.BackgroundTintList = ColorStateList.ValueOf(color.ToPlatform());
			}
#endif
		}

		static void PlatformResetColor()
		{
#if ANDROID
			// if _defaultColorStateList not set, it's a no-op to avoid crash
			if (_defaultColorStateListSet)
			{
				var toolbar = (Application.Current?.MainPage as IToolbarElement)?.Toolbar
								?.Handler?
								.PlatformView as MaterialToolbar;
				if (toolbar is not null)
				{
					// Restores the recorded tint on whatever toolbar is current now, which can
					// differ from the one recorded.
					toolbar.BackgroundTintList = _defaultColorStateList;
				}
			}
#endif
		}
	}
}
