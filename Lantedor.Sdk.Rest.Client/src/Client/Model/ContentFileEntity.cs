namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Connection;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Content file entities
    /// </summary>
    [EntityType(typeof(IContentFileEntity), typeof(ContentFileEntity))]
    public class ContentFileEntity : Entity, IContentFileEntity
    {
        /// <summary>
        /// Indicates the password to connect to the data source.
        /// </summary>
        [Field("Password")]
        public string Password { get => this.GetField(); set => this.SetField(value); }
        /// <summary>
        /// Gets indicates the network file path.
        /// </summary>
        [Field("Path")]
        public string Path { get => this.GetField(); set => this.SetField(value); }
        /// <summary>
        /// Gets associated schema information.
        /// </summary>
        [Field("Schema")]
        public string Schema { get => this.GetField(); }
        /// <summary>
        /// Gets whether this data source can be used by the data source editor.
        /// </summary>
        [Field("SupportsEditor")]
        public bool SupportsEditor { get => this.GetField<bool>(); set => this.SetField(value); }
        /// <summary>
        /// Indicates the user name to connect to the data source.
        /// </summary>
        [Field("UserName")]
        public string UserName { get => this.GetField(); set => this.SetField(value); }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentFileEntity"/> class.
        /// </summary>
        public ContentFileEntity(string entityType) : base(entityType) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentFileEntity"/> class from another entity
        /// </summary>
        public ContentFileEntity(IEntity source) : base(source) { }

        /// <summary>
        /// Gets the rule attributes
        /// </summary>
        public Task<ObservableCollection<IRuleAttribute>> GetAttributesAsync()
        {
            // The two boolean flags are passed positionally to the shared relation helper;
            // GetModulesAsync passes true, true where this passes true, false, so the second flag
            // is the only difference between the two relation reads.
            return this.GetFieldObjectRelationAsync<RuleAttribute, IRuleAttribute>("Attributes", "Id", true, false);
        }

        /// <summary>
        /// Adds a plate to hotlist
        /// </summary>
        public Task<IRestResponse> AddPlateAsync(IFieldObject value, CancellationToken? token = null)
        {
            // The value is serialized with ToJson(false) and sent as the POST body to the "Plate"
            // relation. A null value throws before any request is made. The response is handed
            // back unchanged, so status checking is left to the caller.
            return this.ExecuteRequestTransactionAsync("Plate", "POST", value.ToJson(false), response => Task.FromResult(response), token);
        }

        /// <summary>
        /// Gets roles referencing this hotlist
        /// </summary>
        public Task<List<Guid>> GetRolesAsync()
        {
            // The request has no body and passes no cancellation token, so it cannot be cancelled
            // from here.
            return this.ExecuteRequestTransactionAsync<List<Guid>>("Roles", "GET", null, response =>
            {
                switch (response.StatusCode)
                {
                    // Only a 200 response is parsed; every other status, including other success
                    // codes, is turned into an exception.
                    case HttpStatusCode.OK:
                      // The body is read as a list of role identifiers for the roles that
                      // reference this hotlist.
                      return Task.FromResult(response.Get<List<Guid>>());
                    // Only the status code is kept in the thrown exception; the response body is
                    // dropped.
                    default: throw new RestResponseException(new RestResponse(response.StatusCode));
                }
            });
        }

        /// <summary>
        /// Class RuleTranslation.
        /// </summary>
        public class RuleTranslation : FieldObject, IRuleTranslation
        {
            /// <summary>
            /// Gets or sets the original value of the field before translation.
            /// </summary>
            /// <value>The original value of the field before translation.</value>
            [Field("From")]
            public string From { get => this.GetField(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the value of the field after translation.
            /// </summary>
            /// <value>The value of the field after translation.</value>
            [Field("To")]
            public string To { get => this.GetField(); set => this.SetField(value); }

            /// <summary>
            /// Initializes all fields to their default values.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Empty strings rather than null give a freshly initialized translation a defined
                // From and To value when it is serialized.
                this.SetField("From", "");
                this.SetField("To", "");
            }
        }

        /// <summary>
        /// Class RuleAttribute.
        /// </summary>
        public class RuleAttribute : FieldObject, IRuleAttribute
        {
            /// <summary>
            /// Returns True if a value is required
            /// </summary>
            [Field("IsMandatory")]
            public bool IsMandatory { get => this.GetField<bool>(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the attribute name.
            /// </summary>
            /// <value>The attribute name.</value>
            [Field("Key")]
            public string Key { get => this.GetField(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the default value.
            /// </summary>
            /// <value>The default value.</value>
            [Field("DefaultValue")]
            public string DefaultValue { get => this.GetField(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the value length.
            /// </summary>
            [Field("Length")]
            public int Length { get => this.GetField<int>(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the minimum value.
            /// </summary>
            [Field("Start")]
            public int Start { get => this.GetField<int>(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets the DateFormat value.
            /// </summary>
            [Field("DateFormat")]
            public string DateFormat { get => this.GetField(); set => this.SetField(value); }
            /// <summary>
            /// Gets or sets a list of translations to apply to values when the attribute is translated.
            /// </summary>
            /// <value>The translations.</value>
            [Field("Translations")]
            public IList<IRuleTranslation> Translations { get => this.GetFieldObjectArray<RuleTranslation, IRuleTranslation>(); set => this.SetFieldArray(value); }

            /// <summary>
            /// Initializes all fields to their default values.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Every field is written here so that a new attribute carries a value for each
                // key, not only for the ones a caller sets later.
                this.SetField("IsMandatory", false);
                this.SetField("Key", "");
                this.SetField("DefaultValue", "");
                // Length and Start both start at zero, so a zero length or zero minimum cannot be
                // told apart from "never set" by value alone.
                this.SetField("Length", default(int));
                this.SetField("Start", default(int));
                this.SetField("DateFormat", "");
                // An empty list rather than null lets callers read and add to Translations without
                // a null check.
                this.SetFieldArray("Translations", new List<IRuleTranslation>());
            }
        }
    }
}
