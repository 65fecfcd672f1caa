/*
 * State and event records for the add-or-modify-system feedback loop; as records they compare by
 * value and hold no logic.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;

internal sealed record TrapState : IState;
/// <summary>
/// The defaults give no data, an Unknown status and no cancellation.
/// </summary>
internal sealed record ModifyServerState(ModifyServerData? ModifyServerData = null, ServerStatus ServerStatus = ServerStatus.Unknown, bool WasServerValidationCancelled = false) : IState;
internal sealed record InputEnteredEvent: IEvent;
internal sealed record InputDebouncedEvent(string Directory) : IEvent;
