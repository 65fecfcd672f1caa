/*
 * Clips the attached container to a rounded rectangle whose corner radius comes from the element,
 * converted from device-independent units to pixels. Attaching turns on outline clipping and
 * installs the rounded outline provider. A radius property change installs a new provider, and
 * detaching restores the background-based outline. Below API level 21 every handler returns at
 * once.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using System;
using System.ComponentModel;

namespace Lantedor.Mobile.UI.Effects;

public sealed class RoundCornersPlatformEffect : PlatformEffect
{
    private IApplicationContextProvider _applicationContextProvider;

    protected override void OnAttached()
    {
        // View outlines and ClipToOutline exist only from API level 21, so older devices skip the
        // whole effect.
        if ((int)Android.OS.Build.VERSION.SdkInt < 21)
            return;

        if (_applicationContextProvider == null)
            _applicationContextProvider = InstanceResolver.Resolve<IApplicationContextProvider>();

        try
        {
            PrepareContainer();
            SetCornerRadius();
        }
        catch (Exception exc)
        {
            System.Console.WriteLine(exc.Message);
        }
    }

    protected override void OnDetached()
    {
        if ((int)Android.OS.Build.VERSION.SdkInt < 21)
            return;

        try
        {
            Container.OutlineProvider = ViewOutlineProvider.Background;
        }
        catch (Exception exc)
        {
            System.Console.WriteLine(exc.Message);
        }
    }

    protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
    {
        if ((int)Android.OS.Build.VERSION.SdkInt < 21)
            return;

        if (args.PropertyName == RoundCornersEffect.CornerRadiusProperty.PropertyName)
            SetCornerRadius();
    }

    private void PrepareContainer()
    {
        Container.ClipToOutline = true;
    }

    private void SetCornerRadius()
    {
        // The radius is scaled by screen density; e.g. a radius of 8 at density 2.5 gives 20
        // pixels.
        var radius = RoundCornersEffect.GetCornerRadius(Element) * GetDensity();
        // A new provider is installed rather than changing the old one, because its radius is
        // readonly.
        Container.OutlineProvider = new RoundedOutlineProvider(radius);
    }

    /// <summary>
    /// Density is read from the current activity's resources, obtained through the resolved context
    /// provider.
    /// </summary>
    private float GetDensity() => _applicationContextProvider.Activity.Resources.DisplayMetrics.Density;


    private class RoundedOutlineProvider : ViewOutlineProvider
    {
        private readonly float _radius;

        public RoundedOutlineProvider(float radius)
        {
            _radius = radius;
        }

        public override void GetOutline(Android.Views.View view, Outline outline)
        {
            if (view == null)
            {
                return;
            }

            // The outline spans the view's full width and height as read at each call, with the
            // stored radius at every corner.
            outline?.SetRoundRect(0, 0, view.Width, view.Height, _radius);
        }
    }
}
