/*
 * String constants naming camera activation failure reasons. Each value equals its member name, so
 * a received reason string can be compared directly against them.
 */
namespace Lantedor.Mobile.Client.Model.Enumerations
{
    public class CameraActivationErrors
    {
        public const string PortUnavailable = "PortUnavailable";
        public const string ArchiverUnavailable = "ArchiverUnavailable";
        public const string CameraHttpServerFailure = "CameraHttpServerFailure";
        public const string CameraEnrollFailed = "CameraEnrollFailed";
        public const string LicenseError = "LicenseError";
        public const string FeatureNotEnabled = "FeatureNotEnabled";
        public const string PrivilegeError = "PrivilegeError";
        public const string CameraStreamingFromAnotherDevice = "CameraStreamingFromAnotherDevice";
    }
}
