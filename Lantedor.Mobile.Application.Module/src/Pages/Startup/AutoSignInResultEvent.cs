/*
 * Reports an auto sign-in outcome; false sends the reducer to ErrorState.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.Startup
{
    internal sealed record AutoSignInResultEvent(bool Succeeded) : IEvent;
}
