/*
 * Field object that holds a single integer Count.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface ISlotInfo : IFieldObject
    {
        int Count { get; set; }
    }
}
