namespace Lantedor.Mobile.Core.OpenID
{
    /// <summary>
    /// How a browser sign-in flow ended.
    /// </summary>
    public enum OidcBrowserResultType
    {
        Success,
        UserCancel,
        UserDefined_Error,
    }
}
