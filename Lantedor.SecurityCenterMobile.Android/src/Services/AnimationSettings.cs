using System;
using Android.Animation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Helpers;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
	/// <summary>
	/// Android animation settings.
	/// </summary>
	sealed class AnimationSettings : IAnimationSettings
	{
		/// <summary>
		/// Gets a value indicating whether the animation scale is larger than 0.
		/// </summary>
		public bool AnimationsEnabled
		{
			// The check is wrapped because the call can throw on devices that don't support it. In
			// that case animations are assumed to be on.
			get
			{
                try
                {
					return ValueAnimator.AreAnimatorsEnabled();
				}
				catch
				{
					System.Console.WriteLine(@"ValueAnimator.AreAnimatorsEnabled: Not supported call on this device");
				}
               
				return true;
			}
		}
	}
}
