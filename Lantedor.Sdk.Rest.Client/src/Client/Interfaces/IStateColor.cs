/*
 * Pairs an integer State with a string Color and a Visible flag.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface IStateColor : IFieldObject
    {
        int State { get; set; }

        string Color { get; set; }

        bool Visible { get; set; }
    }
}
