/*
 * Contract to save a byte array with a title and message to the photos album, returning a bool.
 */
namespace Lantedor.Mobile.Interfaces.Services;
public interface IPhotosService
{
    Task<bool> SaveToPhotosAlbumAsync(byte[] bytes, string contentTitle, string contentMessage);
}
