/*
 * Routable event extended with a string SourceTimeZoneId.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;

    public interface ITimezoneEvent : IRoutableEvent
    {
        string SourceTimeZoneId { get; set; }
    }
}
