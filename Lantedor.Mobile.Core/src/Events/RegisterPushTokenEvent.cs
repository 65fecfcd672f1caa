namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Token of <see cref="RegisterPushTokenEvent"/>: a device token that must be registered with the
    /// server.
    /// </summary>
    public sealed class RegisterPushTokenArgs
    {
        public RegisterPushTokenArgs(TokenContext tokenContext, string token)
        {
            TokenContext = tokenContext;
            Token = token;
        }

        public TokenContext TokenContext { get; }

        public string Token { get; }
    }

    /// <summary>
    /// Published when a new or changed device token has to be registered.
    /// </summary>
    public sealed class RegisterPushTokenEvent : BroadcastEvent<RegisterPushTokenArgs>
    {
    }
}
