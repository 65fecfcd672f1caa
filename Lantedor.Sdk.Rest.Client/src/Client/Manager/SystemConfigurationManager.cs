using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Manager;

/// <summary>
/// Manager for the system configuration entity.
/// </summary>
public class SystemConfigurationManager : EntityManager, ISystemConfigurationManager
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SystemConfigurationManager"/> class.
    /// </summary>
    public SystemConfigurationManager()
        : base("v2/entities/SystemConfigurations")
    {
    }

    /// <inheritdoc />
    public Task<IRestResponse> SendActionAsync(ISendActionBase value, CancellationToken? token = null)
    {
        // The cast to IFieldObject assumes every ISendActionBase implementation is also a field
        // object; any other implementation fails with InvalidCastException before a request is
        // sent.
        return ExecuteRequestTransactionAsync("sendaction", "POST", value.ToJson(), async response => await Task.FromResult(response), token);
    }

    /// <inheritdoc />
    public Task<IRestResponse> DisplayEntityAsync(IDisplayEntity value, CancellationToken? token = null)
    {
        // The same cast rule applies: an IDisplayEntity that is not an IFieldObject throws here.
        return ExecuteRequestTransactionAsync("displayentity", "POST", value.ToJson(), async response => await Task.FromResult(response), token);
    }

    /// <inheritdoc />
    public Task<System.Guid> AddIncidentAsync(IIncidentData value, CancellationToken? token = null)
    {
        // Unlike the other calls, this one maps the response to the new incident's id instead of
        // handing the raw response back, so status and body are not visible to the caller.
        return ExecuteRequestTransactionAsync(
            "incident",
            "POST",
            value.ToJson(),
            async response =>
            {
                // Only 201 Created and 200 OK are read as success; any other status yields
                // Guid.Empty rather than an exception, so callers must treat Guid.Empty as "no
                // incident created".
                if (response.StatusCode is System.Net.HttpStatusCode.Created or System.Net.HttpStatusCode.OK)
                {
                    var resp = JObject.Parse(response.Body);
                    // The body must be a JSON object with an "id" token holding a GUID; the
                    // null-forgiving operator means a success response without one throws here
                    // instead of returning Guid.Empty.
                    return await Task.FromResult(resp.SelectGuidToken("id")!.Value);
                }

                // Guid.Empty is the failure marker for this method; it is also the value
                // InitializeAllFields gives to IncidentData.Guid, so a caller cannot tell a failed
                // add from an unset id by the value alone.
                return await Task.FromResult(System.Guid.Empty);
            },
            token);
    }

    /// <inheritdoc />
    public Task<IRestResponse> SetIncidentAsync(IIncidentData value, CancellationToken? token = null)
    {
        // Update goes to the same "incident" route as creation, told apart only by the PUT verb;
        // the incident to change is taken from the serialized body, not from the path.
        return ExecuteRequestTransactionAsync("incident", "PUT", value.ToJson(), async response => await Task.FromResult(response), token);
    }

    /// <inheritdoc />
    public Task<IRestResponse> DeleteIncidentAsync(System.Guid guid, CancellationToken? token = null)
    {
        // The id travels in the path, so no body is sent; Guid.Empty is not rejected here and is
        // passed through as is.
        return ExecuteRequestTransactionAsync($"incident/{guid}", "DELETE", null, async response => await Task.FromResult(response), token);
    }

    /// <inheritdoc />
    public Task<IRestResponse> ThrowCustomEventAsync(int id, string message, System.Guid entitySourceId, CancellationToken? token = null)
    {
        // The custom event is built ad hoc as a FieldObject, so its field names "Id", "Message"
        // and "EntitySourceId" must match the names the service expects exactly.
        var customEvent = new FieldObject();
        customEvent.SetField("Id", id);
        customEvent.SetField("Message", message);
        customEvent.SetField("EntitySourceId", entitySourceId);
        return ExecuteRequestTransactionAsync(
            "throwcustomevent",
            "POST",
            customEvent.ToJson(),
            async response => await Task.FromResult(response), token);
    }

    /// <summary>
    /// Attached Data Entry for incident
    /// </summary>
    public class IncidentAttachedDataEntry : FieldObject, IIncidentAttachedDataEntry
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [Field("Id")]
        public string? Id
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Field("Data")]
        public string? Data
        {
            get => GetField();
            set => SetField(value);
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // Empty strings rather than null are the defaults, so a fully initialized entry
            // serializes every field.
            SetField("Id", "");
            SetField("Data", "");
        }
    }

    /// <summary>
    /// Attached Kind for incident.
    /// </summary>
    public class IncidentAttachedKind : FieldObject, IIncidentAttachedKind
    {
        /// <summary>
        /// Attached Data Entry For Incident.
        /// </summary>
        /// <value>
        /// The attached data entry for incident.
        /// </value>
        [Field("Kind")]
        public string? Kind
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the attached data.
        /// </summary>
        /// <value>
        /// The attached data.
        /// </value>
        [Field("AttachedData")]
        public IList<IIncidentAttachedDataEntry>? AttachedData
        {
            // The getter materializes the concrete IncidentAttachedDataEntry type so the stored
            // array can be read back as interface items; the type argument must stay a FieldObject
            // implementing IIncidentAttachedDataEntry.
            get => GetFieldObjectArray<SystemConfigurationManager.IncidentAttachedDataEntry, IIncidentAttachedDataEntry>();
            set => SetFieldArray(value);
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            SetField("Kind", "");
            // An empty list, not null, is the default, so AttachedData reads as an empty
            // collection after initialization.
            SetFieldArray("AttachedData", new List<IIncidentAttachedDataEntry>());
        }
    }

    /// <summary>
    /// Entity for incident data
    /// </summary>
    public class IncidentData : FieldObject, IIncidentData
    {
        /// <summary>
        /// Guid of the incident. If specified, the incident will be updated, otherwise a new one will be created.
        /// </summary>
        /// <value>
        /// The GUID.
        /// </value>
        [Field("Guid")]
        public System.Guid? Guid
        {
            get => GetField<System.Guid?>();
            set => SetField(value);
        }

        /// <summary>
        /// Alarm instance linked to this incident (if any, otherwise 0).
        /// </summary>
        /// <value>
        /// The alarm instance.
        /// </value>
        [Field("AlarmInstance")]
        public int? AlarmInstance
        {
            get => GetField<int?>();
            set => SetField(value);
        }

        /// <summary>
        /// Category of the incident.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        [Field("Category")]
        public string? Category
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Additional data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Field("Data")]
        public string? Data
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Event type.
        /// </summary>
        /// <value>
        /// The event.
        /// </value>
        [Field("Event")]
        public string? Event
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the event entities.
        /// </summary>
        /// <value>
        /// The event entities.
        /// </value>
        [Field("EventEntities")]
        public IList<System.Guid>? EventEntities
        {
            get => GetFieldArray<System.Guid>();
            set => SetFieldArray(value);
        }

        /// <summary>
        /// Formatted incident description.
        /// </summary>
        /// <value>
        /// The formatted text.
        /// </value>
        [Field("FormattedText")]
        public string? FormattedText
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Notes about what happened and description of what was done to handle it.
        /// </summary>
        /// <value>
        /// The notes.
        /// </value>
        [Field("Notes")]
        public string? Notes
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Entities to which the incident report is sent. The users configured to receive incident reports for those entities will be notified.
        /// </summary>
        /// <value>
        /// The references.
        /// </value>
        [Field("References")]
        public IList<System.Guid>? References
        {
            get => GetFieldArray<System.Guid>();
            set => SetFieldArray(value);
        }

        /// <summary>
        /// The Security Desk user creating the incident. If not specified, the API user will be used, if this fails as well, the {host}$ default user will be used.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        [Field("Source")]
        public System.Guid? Source
        {
            get => GetField<System.Guid?>();
            set => SetField(value);
        }

        /// <summary>
        /// Allows an incident to inherit the FormattedText field from the source report template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        [Field("Template")]
        public System.Guid? Template
        {
            get => GetField<System.Guid?>();
            set => SetField(value);
        }

        /// <summary>
        /// Creation time of the incident. If not specified, the time of the creation is used.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [Field("Timestamp")]
        public DateTime? Timestamp
        {
            get => GetField<DateTime?>();
            set => SetField(value);
        }

        /// <summary>
        /// Title of the incident.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [Field("Title")]
        public string? Title
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Latitude from where the incident originated.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        [Field("Latitude")]
        public double? Latitude
        {
            get => GetField<double?>();
            set => SetField(value);
        }

        /// <summary>
        /// Longitude from where the incident originated.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        [Field("Longitude")]
        public double? Longitude
        {
            get => GetField<double?>();
            set => SetField(value);
        }

        /// <summary>
        /// Additional data attached to the Incident
        /// </summary>
        [Field("AttachedData")]
        public IList<IIncidentAttachedKind>? AttachedData
        {
            // IncidentAttachedKind is the concrete type used to rebuild each item; changing it
            // breaks reading back attached data.
            get => GetFieldObjectArray<SystemConfigurationManager.IncidentAttachedKind, IIncidentAttachedKind>();
            set => SetFieldArray(value);
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // Guid.Empty, 0, empty strings, empty lists, DateTime.MinValue and 0.0 act as "not
            // set" defaults; note that 0.0 latitude and longitude is also a real position, so a
            // caller that wants no location must not rely on the defaults to mean "absent".
            SetField("Guid", System.Guid.Empty);
            SetField("AlarmInstance", 0);
            SetField("Category", "");
            SetField("Data", "");
            SetField("Event", "");
            SetFieldArray("EventEntities", new List<System.Guid>());
            SetField("FormattedText", "");
            SetField("Notes", "");
            SetFieldArray("References", new List<System.Guid>());
            SetField("Source", System.Guid.Empty);
            SetField("Template", System.Guid.Empty);
            // DateTime.MinValue stands for "no timestamp"; a caller that initializes all fields
            // and forgets to set Timestamp sends this value instead of leaving the field out.
            SetField("Timestamp", DateTime.MinValue);
            SetField("Title", "");
            SetField("Latitude", 0.0);
            SetField("Longitude", 0.0);
            // The list type is IIncidentAttachedKind so it matches what the AttachedData getter
            // reconstructs.
            SetFieldArray("AttachedData", new List<IIncidentAttachedKind>());
        }
    }

    /// <summary>
    /// Entity for display entity
    /// </summary>
    public class DisplayEntity : FieldObject, IDisplayEntity
    {
        /// <summary>
        /// Gets or sets the Guids of the Security Desk users that will view the display incident command. If not specified, all logged in users will receive it.
        /// </summary>
        /// <value>
        /// The recipients.
        /// </value>
        [Field("Recipients")]
        public IList<System.Guid>? Recipients
        {
            get => GetFieldArray<System.Guid>();
            set => SetFieldArray(value);
        }

        /// <summary>
        /// Gets or sets Guids of the entities to show on the Maps Task.
        /// </summary>
        /// <value>
        /// The entities.
        /// </value>
        [Field("Entities")]
        public IList<System.Guid>? Entities
        {
            get => GetFieldArray<System.Guid>();
            set => SetFieldArray(value);
        }

        /// <summary>
        /// Gets or sets the Allows to immediately show an alert on the user workspace.
        /// </summary>
        /// <value>
        /// The force display.
        /// </value>
        [Field("ForceDisplay")]
        public bool ForceDisplay
        {
            // ForceDisplay is a non-nullable bool, so an absent field reads as false rather than
            // null, unlike the nullable fields of IncidentData.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the annotation message.
        /// </summary>
        /// <value>
        /// The annotation message.
        /// </value>
        [Field("AnnotationMessage")]
        public string? AnnotationMessage
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the show camera video without sound or not.
        /// </summary>
        /// <value>
        ///   The enable audio.
        /// </value>
        [Field("EnableAudio")]
        public bool EnableAudio
        {
            // EnableAudio likewise reads as false when absent.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the playback time of the camera associated to the alarm.
        /// </summary>
        /// <value>
        /// The playback time.
        /// </value>
        [Field("PlaybackTime")]
        public DateTime? PlaybackTime
        {
            get => GetField<DateTime?>();
            set => SetField(value);
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // Empty Recipients after initialization are sent as an empty list, not omitted.
            SetFieldArray("Recipients", new List<System.Guid>());
            SetFieldArray("Entities", new List<System.Guid>());
            SetField("ForceDisplay", false);
            SetField("AnnotationMessage", "");
            SetField("EnableAudio", false);
            // DateTime.MinValue is the "not set" value for playback time after initialization.
            SetField("PlaybackTime", DateTime.MinValue);
        }
    }

    /// <summary>
    /// Entity for SendAction base class
    /// </summary>
    public class SendActionBase : FieldObject, ISendActionBase
    {
        /// <summary>
        /// Gets or sets the GUID of the action.
        /// </summary>
        /// <value>
        /// The action type.
        /// </value>
        [Field("ActionType")]
        public string? ActionType
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the destination of the action, in general a camera.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        [Field("Destination")]
        public Guid Destination
        {
            // Destination is a non-nullable Guid, so an unset destination reads and serializes as
            // Guid.Empty.
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the action is serialize only
        /// </summary>
        /// <value><c>true</c> if [serialize only]; otherwise, <c>false</c>.</value>
        [Field("SerializeOnly")]
        public bool? SerializeOnly
        {
            get => GetField<bool?>();
            set => SetField(value);
        }

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            SetField("ActionType", "");
            SetField("Destination", Guid.Empty);
            // SerializeOnly starts as false after initialization although the property itself is
            // nullable; null appears only when the field was never initialized or was cleared.
            SetField("SerializeOnly", false);
        }
    }
}
