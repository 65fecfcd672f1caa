/*
 * Entity whose tile content is obtained by awaiting GetContentAsync.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using System.Threading.Tasks;

    public interface ITileLayoutEntity : IEntity, IRestObject
    {
        Task<ITileLayoutContent> GetContentAsync();
    }
}
