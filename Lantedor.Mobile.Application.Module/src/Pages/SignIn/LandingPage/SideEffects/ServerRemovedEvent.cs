/*
 * Data-free event that RemoveServerSideEffect returns once its remover delegate completes.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record ServerRemovedEvent : IEvent;
