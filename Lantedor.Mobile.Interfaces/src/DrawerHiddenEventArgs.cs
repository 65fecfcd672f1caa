/*
 * Carries the items of a drawer that was hidden, plus a flag saying whether an update was
 * requested.
 */
namespace Lantedor.Mobile.Interfaces;

public class DrawerHiddenEventArgs : EventArgs
{
	public IList<object> Items { get; set; }
	public bool UpdateRequested { get; set; }
}
