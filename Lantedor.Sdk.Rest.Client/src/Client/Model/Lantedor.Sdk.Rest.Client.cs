/*
 * Defines a federation role entity with four settable fields and two async lookups. The fields are
 * read and written through the base class's GetField and SetField, keyed by the names in their
 * Field attributes. Events are loaded as a field-object relation. Redirectors are fetched with a
 * GET request transaction, and its list response is turned into FieldObject instances.
 */
#nullable enable
using System;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute pairs the IOmnicastFederationRoleEntity interface with this concrete class.
    /// </summary>
    [Lantedor.Sdk.Rest.Client.Attributes.EntityType(typeof(Lantedor.Sdk.Rest.Client.Client.Interfaces.IOmnicastFederationRoleEntity), typeof(OmnicastFederationRoleEntity))]
    public class OmnicastFederationRoleEntity : FederationBaseRoleEntity, Lantedor.Sdk.Rest.Client.Client.Interfaces.IOmnicastFederationRoleEntity
    {
        [Lantedor.Sdk.Rest.Client.Attributes.Field("DefaultStreamUsage")]
        public string? DefaultStreamUsage
        {
            get => GetField();
            set => SetField(value);
        }
        [Lantedor.Sdk.Rest.Client.Attributes.Field("FederateAlarms")]
        public bool FederateAlarms
        {
            // The bool flags use the typed GetField<bool> overload, while the string fields use
            // the untyped one.
            get => GetField<bool>();
            set => SetField(value);
        }
        [Lantedor.Sdk.Rest.Client.Attributes.Field("Version")]
        public string? Version
        {
            get => GetField();
            set => SetField(value);
        }
        [Lantedor.Sdk.Rest.Client.Attributes.Field("VideoRedirectionMode")]
        public bool VideoRedirectionMode
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public OmnicastFederationRoleEntity() : base() { }
        /// <summary>
        /// The source parameter is nullable, and it goes straight to the base constructor.
        /// </summary>
        public OmnicastFederationRoleEntity(Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity? source)
            : base(source)
        { }


        public System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<Lantedor.Sdk.Rest.Client.Client.Interfaces.IFederationEvent>> GetEventsAsync()
        {
            // Events are built as the FederationEvent type nested in
            // SecurityCenterFederationRoleEntity but exposed as IFederationEvent, so this role
            // shares that event model.
            return GetFieldObjectRelationAsync<SecurityCenterFederationRoleEntity.FederationEvent, Lantedor.Sdk.Rest.Client.Client.Interfaces.IFederationEvent>("Events", "Id", true, true);
        }
        public System.Threading.Tasks.Task<System.Collections.Generic.List<Lantedor.Sdk.Rest.Client.Helpers.IFieldObject>> GetRedirectorsAsync()
        {
            return ExecuteRequestTransactionAsync<System.Collections.Generic.List<Lantedor.Sdk.Rest.Client.Helpers.IFieldObject>>("Redirectors", "GET", null, response =>
            {
                // Only 200 OK yields a result; any other status, including other 2xx codes,
                // reaches the throw below.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var results = response.GetList();
                    var result = new System.Collections.Generic.List<Lantedor.Sdk.Rest.Client.Helpers.IFieldObject>();
                    // Each response item becomes a new FieldObject in response order; an empty
                    // response gives an empty list, not null.
                    results.ForEach(x =>
                    {
                        var fieldObject = new Lantedor.Sdk.Rest.Client.Helpers.FieldObject();
                        fieldObject.LoadFields(x);
                        result.Add(fieldObject);
                    });

                    // The callback must return a Task, so the list, built synchronously, is
                    // wrapped with Task.FromResult.
                    return System.Threading.Tasks.Task.FromResult(result);
                }
                // The thrown exception carries only the status code, not the response body.
                throw new Lantedor.Sdk.Rest.Client.Connection.RestResponseException(new Lantedor.Sdk.Rest.Client.Connection.RestResponse(response.StatusCode, false), null);
            });
        }
    }
}
