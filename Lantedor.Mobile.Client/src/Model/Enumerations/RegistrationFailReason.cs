/*
 * String constants naming registration failure reasons. Each value matches its member name, which
 * lets received text be compared with them directly.
 */
namespace Lantedor.Mobile.Client.Model.Enumerations
{
    public class RegistrationFailReason
    {
        public const string LicenseError = "LicenseError";
        public const string BlackListError = "BlackListError";
        public const string UnknownError = "UnknownError";
        public const string ClientCountError = "ClientCountError";
        public const string InvalidCredentials = "InvalidCredentials";
        public const string PasswordExpired = "PasswordExpired";
    }
}
