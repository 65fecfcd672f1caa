namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// A request to sign in through an OpenID Connect provider.
    /// </summary>
    public class OidcSignInRequest
    {
    }
}
