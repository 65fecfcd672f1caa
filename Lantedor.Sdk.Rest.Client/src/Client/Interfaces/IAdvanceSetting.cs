/*
 * Defines a settable string name and value pair as a field object.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IAdvanceSetting : IFieldObject
    {
        string Name { get; set; }
        string Value { get; set; }
    }
}
