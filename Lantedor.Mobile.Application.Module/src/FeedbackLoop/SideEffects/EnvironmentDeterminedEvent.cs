using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Pages.Startup;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

/// <summary>
/// Event representing the environment that was determined during the common application startup steps.
/// </summary>
/// <param name="Environment">The determined <see cref="EnvironmentType"/>.</param>
internal sealed record EnvironmentDeterminedEvent(EnvironmentType Environment) : IEvent;
