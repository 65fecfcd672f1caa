namespace Lantedor.Mobile.Core.Enums
{
    /// <summary>
    /// An action the user took on a call from the phone's own call screen.
    /// </summary>
    public enum NativeCallAction
    {
        Hold,
        Unhold,
        HangUp,

        /// <summary>
        /// Same as <see cref="HangUp"/>.
        /// </summary>
        Hangup = HangUp,
    }
}
