/*
 * Contract that supplies the REST base URI and a nullable authorization token, with an event
 * raised with user token data.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IRestConnectionDetailsProvider
{
    event EventHandler<UserTokenData> TokenApplied;

    string? AuthorizationToken { get; }

    string GetBaseUri();
}
