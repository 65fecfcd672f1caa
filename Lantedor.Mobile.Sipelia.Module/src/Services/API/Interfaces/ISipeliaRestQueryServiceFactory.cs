/*
 * Produces IRestQueryService instances through a single parameterless Create method.
 */
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface ISipeliaRestQueryServiceFactory
{
    IRestQueryService Create();
}
