/*
 * Receives a new token string through a single Update call.
 */
namespace Lantedor.SecurityCenterMobile.Common.Services.TokenProviders;

public interface ITokenUpdater
{
    void Update(string token);
}
