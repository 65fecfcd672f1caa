/*
 * Android flyout handler that makes the flyout's gesture flag control whether the drawer can be
 * swiped. Its mapper copies the stock flyout mapper and replaces only the IsGestureEnabled entry,
 * so the stock handling of every other property is kept.
 */
using Android.Views;
using AndroidX.DrawerLayout.Widget;

using Microsoft.Maui.Handlers;

namespace Lantedor.Mobile.UI.Platforms.Android.Handlers;

public sealed class FlyoutPageHandler : FlyoutViewHandler
{
    #region Properties

    public static IPropertyMapper<IFlyoutView, IFlyoutViewHandler> FlyoutPageMapper =
        new PropertyMapper<IFlyoutView, IFlyoutViewHandler>(FlyoutViewHandler.Mapper)
        {
            [nameof(IFlyoutView.IsGestureEnabled)] = MapIsGestureEnabled
        };

    #endregion

    #region Constructor

    public FlyoutPageHandler()
        : base(FlyoutPageMapper) { }

    #endregion

    #region Methods

    private static void MapIsGestureEnabled(IFlyoutViewHandler handler, IFlyoutView view)
    {
        if (handler is FlyoutPageHandler flyoutPageHandler)
        {
            flyoutPageHandler.UpdateGestureEnabled();
        }
    }

    /// <summary>
    /// When gestures are disabled, the drawer is locked closed against swipes. The cast assumes the
    /// platform view is a DrawerLayout and throws otherwise.
    /// </summary>
    private void UpdateGestureEnabled()
    {
        ((DrawerLayout)PlatformView).SetDrawerLockMode(
            VirtualView.IsGestureEnabled ? DrawerLayout.LockModeUnlocked : DrawerLayout.LockModeLockedClosed
        );
    }

    #endregion
}
