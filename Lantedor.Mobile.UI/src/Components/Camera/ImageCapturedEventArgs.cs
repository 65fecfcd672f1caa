namespace Lantedor.Mobile.UI.Components.Camera;

/// <summary>
/// A picture taken by a <see cref="CameraPreview"/>: its encoded bytes and the rotation, in
/// degrees, to apply to show it upright.
/// </summary>
public sealed class ImageCapturedEventArgs : EventArgs
{
    public ImageCapturedEventArgs(byte[] imageData, float? rotation)
    {
        ImageData = imageData;
        Rotation = rotation;
    }

    public byte[] ImageData { get; }

    public float? Rotation { get; }
}
