namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// The result of an OpenID Connect sign-in.
    /// </summary>
    public interface IOidcLoginResult
    {
    }
}
