/*
 * Draws a drop shadow beneath an Android view by raising its elevation and giving it a custom
 * outline, shifted by the distances and radius from the ShadowEffect attached properties.
 * OnAttached converts those values from device-independent units to pixels, using the display
 * density of the activity from the resolved application context provider. OnDetached sets the
 * elevation back to zero. The _attached flag stops either method from repeating its work, and an
 * exception in either is written to the console rather than thrown.
 */
using System;
using Android.Graphics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Effects;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using System.ComponentModel;
using View = Android.Views.View;

namespace Lantedor.Mobile.UI.Effects
{
    public sealed class ShadowPlatformEffect : PlatformEffect
    {
        /// <summary>
        /// Resolved on first attach and kept for the density lookups in GetDensity.
        /// </summary>
        private IApplicationContextProvider _applicationContextProvider;

        private bool _attached;

        private View _view;

        protected override void OnAttached()
        {
            if (!_attached)
            {
                // API21+
                if ((int)Android.OS.Build.VERSION.SdkInt < (int)Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }

                if (_applicationContextProvider == null)
                {
                    _applicationContextProvider = InstanceResolver.Resolve<IApplicationContextProvider>();
                }

                try
                {
                    // Uses the container when there is one, otherwise the native control.
                    _view = Container ?? Control;

                    _view.Elevation = 5;

                    int offsetX = (int)(ShadowEffect.GetDistanceX(Element) * GetDensity());
                    int offsetY = (int)(ShadowEffect.GetDistanceY(Element) * GetDensity());
                    int radius = (int)(ShadowEffect.GetRadius(Element) * GetDensity());

                    _view.OutlineProvider = new ShadowOutlineProvider(offsetX, offsetY, radius);
                    ((Android.Views.ViewGroup)_view?.Parent)?.SetClipToPadding(false);
                    // Set only after every step succeeded, so a failed attach can be retried and
                    // OnDetached skips it.
                    _attached = true;
                }
                catch (Exception exception)
                {
                    System.Console.WriteLine("Exception while ShadowEffect.OnAttached: " + exception.Message);
                }
            }
        }

        protected override void OnDetached()
        {
            if (_attached)
            {
                // API21+
                if ((int)Android.OS.Build.VERSION.SdkInt < (int)Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }

                try
                {
                    _view.Elevation = 0;
                    _attached = false;
                }
                catch (Exception exception)
                {
                    System.Console.WriteLine("Exception while ShadowEffect.OnDetached: " + exception.Message);
                }
            }
        }

        private float GetDensity()
        {
            return _applicationContextProvider.Activity.Resources.DisplayMetrics.Density;
        }

        private class ShadowOutlineProvider : Android.Views.ViewOutlineProvider
        {
            private int _offsetX;

            private int _offsetY;

            private int _radius;

            public ShadowOutlineProvider(int offsetX, int offsetY, int radius)
            {
                _offsetX = offsetX;
                _offsetY = offsetY;
                _radius = radius;
            }

            public override void GetOutline(View view, Outline outline)
            {
                // Example: height 100, offsetY 6 and radius 10 give a band from 96 to 106
                // vertically, just below the view's bottom edge, shifted sideways by offsetX.
                outline?.SetRect(_offsetX, view.Height + (_offsetY - _radius), view.Width + _offsetX, view.Height + _offsetY);
            }
        }
    }
}
