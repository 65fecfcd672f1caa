/*
 * Image bytes plus a rotation value, both stored as given without checks.
 */
namespace Lantedor.Mobile.AlprImageManager.Data.Domain;

public sealed class ImageData
{
    public ImageData(byte[] content, float rotation)
    {
        Content = content;
        Rotation = rotation;
    }

    public byte[] Content { get; }
    public float Rotation { get; }
}
