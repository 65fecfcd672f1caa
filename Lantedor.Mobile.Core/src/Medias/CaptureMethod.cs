namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// How a picture or video is obtained (or removed).
    /// </summary>
    public enum CaptureMethod
    {
        /// <summary>
        /// Taken with the camera.
        /// </summary>
        Take,
        TakePhoto = Take,
        Camera = Take,

        /// <summary>
        /// Chosen from the device's gallery.
        /// </summary>
        Choose,
        ChoosePhoto = Choose,
        Select = Choose,
        Gallery = Choose,
        PhotoGallery = Choose,

        /// <summary>
        /// The user chooses between taking and choosing.
        /// </summary>
        TakeOrChoose,
        SelectOrTakePhoto = TakeOrChoose,

        /// <summary>
        /// The current picture is removed.
        /// </summary>
        Delete,
    }
}
