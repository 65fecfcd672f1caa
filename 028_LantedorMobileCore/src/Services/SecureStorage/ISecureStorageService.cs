namespace Lantedor.Mobile.Core.Services.SecureStorage
{
    public interface ISecureStorageService<T>
    {
    }
}
