namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Strength rating of a password, from none (nothing typed) to very strong.
    /// </summary>
    public enum PasswordStrengthMeter
    {
        None,
        Very_Weak,
        Weak,
        Fair,
        Strong,
        Very_Strong
    }
}
