namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// Why a picture or video could not be obtained.
    /// </summary>
    public enum DeviceMediaFailureReason
    {
        Unknown,
        UserCancelled,
        CameraInaccessible,
        InaccessibleCamera = CameraInaccessible,
        CameraPermissionDenied,
        NoCameraPerms = CameraPermissionDenied,
        UnableToUpdatePicture,
    }
}
