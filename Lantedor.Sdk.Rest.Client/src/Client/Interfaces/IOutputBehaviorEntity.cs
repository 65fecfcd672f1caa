namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an output behavior entity: the pulse, state or periodic pattern that an output
    /// device applies when it is triggered.
    /// </summary>
    public interface IOutputBehaviorEntity : IEntity
    {
    }
}
