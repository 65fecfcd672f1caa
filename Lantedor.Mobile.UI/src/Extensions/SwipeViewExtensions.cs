/*
 * Shared integer constants for swipe handling: a threshold and an item width.
 */
namespace Lantedor.Mobile.UI.Extensions;

internal static class SwipeViewExtensions
{
    internal const int SwipeThreshold = 250;
    internal const int SwipeItemWidth = 100;
}
