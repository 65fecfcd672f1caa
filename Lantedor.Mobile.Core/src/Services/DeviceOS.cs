namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The operating system family the application runs on.
    /// </summary>
    public enum DeviceOS
    {
        Unknown,
        Android,
        iOS,
        iPad,
        mOS,
        Windows,
        Desktop,
    }
}
