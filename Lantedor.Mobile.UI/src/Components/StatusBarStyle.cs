/*
 * Two status bar styles, light and dark, for choosing its appearance.
 */
namespace Lantedor.Mobile.UI.Components;

public enum StatusBarStyle
{
    Light,
    Dark
}
