using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;

/// <summary>
/// Defines a contract for handling API responses and deserializing them into the expected model.
/// </summary>
public interface IApiResponseService
{
    /// <summary>
    /// Handles the API response and deserializes its content into the specified type.
    /// </summary>
    /// <typeparam name="T">The type to which the response content should be deserialized.</typeparam>
    /// <param name="response">The API response received from the backend service.</param>
    /// <returns>An instance of <typeparamref name="T"/> representing the deserialized response content.</returns>
    T HandleApiResponse<T>(IRestResponse response) where T : class;
}
