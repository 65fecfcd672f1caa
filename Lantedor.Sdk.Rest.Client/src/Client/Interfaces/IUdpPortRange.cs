/*
 * Integer LowerBound and UpperBound; this interface declares no ordering between them.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface IUdpPortRange : IFieldObject
    {
        int LowerBound { get; set; }

        int UpperBound { get; set; }
    }
}
