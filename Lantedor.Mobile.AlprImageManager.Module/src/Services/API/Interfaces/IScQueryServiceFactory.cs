using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;

/// <summary>
/// Factory responsible for creating instances of IRestQueryService for make SC API requests.
/// </summary>
public interface IScQueryServiceFactory
{
    /// <summary>
    /// Creates and returns an instance of IRestQueryService for make SC API requests.
    /// </summary>
    /// <returns>An instance of IRestQueryService configured for Security Center communication.</returns>
    IRestQueryService Create();
}
