/*
 * Public immutable record pairing a directory string with its ServerStatus value.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

public sealed record ResolvedServerStatus( string Directory, ServerStatus ServerStatus );
