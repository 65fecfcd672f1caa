/*
 * Contract for reading role advanced settings by key as typed values, or as one string.
 */
namespace Lantedor.Mobile.Interfaces.Services.Role;
public interface IRoleAdvancedSettingsService
{
    bool ContainsKeyWithValue<T>(string key, T value);

    string GetAllAdvancedSettingsAsString();

    bool TryGetValue<T>(string key, out T value);
}
