/*
 * Field object carrying a single string UniqueId.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface IUndecodedWeigandInfo : IFieldObject
    {
        string UniqueId { get; set; }
    }
}
