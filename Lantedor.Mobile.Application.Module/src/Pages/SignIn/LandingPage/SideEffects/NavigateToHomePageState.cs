/*
 * Data-free state record whose meaning comes from its type alone.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record NavigateToHomePageState : IState;
