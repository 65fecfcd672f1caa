using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models.Events
{
    public partial class IncidentEventConverter
    {
        /// <summary>
        /// Events are only read from the server; <see cref="CanWrite"/> is false, so the serializer
        /// never calls this.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("Incident events are never written.");
        }
    }
}
