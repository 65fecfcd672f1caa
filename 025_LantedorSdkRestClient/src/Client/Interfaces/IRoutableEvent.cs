namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// RoutableEvent class.
    /// </summary>
    public interface IRoutableEvent : IEventBase
    {
    }
}
