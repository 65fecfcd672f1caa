/*
 * Display behaviors per state; default value zero is Visible, not Removed.
 */
namespace Lantedor.Plugins.Correlation.Enums
{
    public enum StateBehavior
    {
        Removed = -1,
        Visible = 0,
        Blinking = 1
    }
}
