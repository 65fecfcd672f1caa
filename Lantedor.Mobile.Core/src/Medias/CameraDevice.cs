namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// The camera a picture or video is taken with.
    /// </summary>
    public enum CameraDevice
    {
        /// <summary>
        /// The camera the phone's camera screen opens with.
        /// </summary>
        Default,

        /// <summary>
        /// The back camera.
        /// </summary>
        Rear,

        /// <summary>
        /// The front camera.
        /// </summary>
        Front,
    }
}
