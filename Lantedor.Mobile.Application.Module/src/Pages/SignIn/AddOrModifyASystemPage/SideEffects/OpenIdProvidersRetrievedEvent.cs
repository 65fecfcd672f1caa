/*
 * Event reporting the OpenID sign-in options found for a directory; its text form lists their
 * display names.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Workspace.Services.SignIn.Options.Methods;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    public sealed record OpenIdProvidersRetrievedEvent(IEnumerable<OpenIdSignInOption> Options) : IEvent
    {
        public override string ToString()
        {
            // Enumerates Options on every call, and an empty sequence prints as [].
            return $"{nameof(OpenIdProvidersRetrievedEvent)} {{ {nameof(Options)}: [{string.Join(',', Options.Select(option => option.DisplayName))}] }}";
        }
    }
}
