namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Published with the URL the app was opened with through its custom URL scheme (for example the
    /// redirect at the end of a browser sign-in), or "UserCancel" when the user closed the browser.
    /// </summary>
    public sealed class CustomUrlSchemeCallbackEvent : BroadcastEvent<string>
    {
    }
}
