namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;

    using System.Threading;
    using System.Threading.Tasks;
    
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    using Newtonsoft.Json.Linq;
    
    /// <summary>
    /// Class that represents a ThreatLevel entity.
    /// </summary>
    [EntityType("ThreatLevels", typeof(IThreatLevelEntity), typeof(ThreatLevelEntity))]
    public class ThreatLevelEntity : Entity, IThreatLevelEntity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Color of the <see cref="IThreatLevelEntity"/>.
        /// </summary>
        [Field("Color")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string Color
        {
            // Marked read-only through FieldValidFlags, yet the setter still writes the field
            // locally.
            get => GetField<string>(nameof(Color));
            set => SetField(newValue: value, propertyName: nameof(Color));
        }

        /// <summary>
        /// Gets or sets the Level of the <see cref="IThreatLevelEntity"/>.
        /// </summary>
        [Field("Level")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public int Level
        {
            // Read from the stored field as an int.
            get => GetField<int>(nameof(Level));
            set => SetField(value, nameof(Level));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ThreatLevelEntity"/>.
        /// </summary>
        public ThreatLevelEntity() : base("ThreatLevels") { }

        /// <summary>
        /// Initializes a new instance of <see cref="ThreatLevelEntity"/> from a source <paramref name="source"/>.
        /// </summary>
        /// <param name="source">The source <see cref="IEntity"/> to build from.</param>
        public ThreatLevelEntity(IEntity source) : base(source) { }

        #endregion

        #region CustomMethods

        /// <summary>
        /// Activates the Threat Level on an entity ID.
        /// </summary>
        public Task<IRestResponse> ActivateAsync(Guid target, bool recursive, CancellationToken? token = null)
        {
            // Both values go into one request body, so the server receives the target and the
            // recursive flag together in a single call.
            FieldObject fields = new FieldObject();
            fields.SetField("Target", target);
            fields.SetField("Recursive", recursive);
            // The response handler passes the response through unchanged; any failure status
            // reaches the caller inside the returned response.
            return ExecuteRequestTransactionAsync("Activate", "POST", fields.ToJson(false), response => Task.FromResult(response), token);
        }
        /// <summary>
        /// Deactivates any Threat Level on an entity ID
        /// </summary>
        public Task<IRestResponse> DeactivateAsync(Guid target, bool recursive, CancellationToken? token = null)
        {
            FieldObject fields = new FieldObject();
            fields.SetField("Target", target);
            fields.SetField("Recursive", recursive);
            // Uses the same body shape as activation and differs only in the "Deactivate" action
            // name, so changes to the body keys apply to both methods.
            return ExecuteRequestTransactionAsync("Deactivate", "POST", fields.ToJson(false), response => Task.FromResult(response), token);
        }

        #endregion

    }
}
