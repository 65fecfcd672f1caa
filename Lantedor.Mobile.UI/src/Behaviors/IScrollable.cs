/*
 * Declares a contract for views that raise scroll-to requests with event arguments.
 */
namespace Lantedor.Mobile.UI.Behaviors;

#pragma warning disable CA1716

public interface IScrollable
{
    event EventHandler<ScrollToRequestedEventArgs> ScrollToRequested;
}
