using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    /// <summary>
    /// The manager for Threat Levels.
    /// </summary>
    public class ThreatLevelManager : EntityManager, IThreatLevelManager
    {
        /// <summary>
        /// Constructor with a base URI
        /// </summary>
        public ThreatLevelManager()
            : base("v2/entities/ThreatLevels")
        {
        }

        /// <summary>
        /// Get the collection of active threat levels.
        /// </summary>
        /// <returns>The collection of active threat levels</returns>
        [FieldValidFlags(ValidFlags.ActiveThreatLevels)]
        public Task<ObservableCollection<IActiveThreatLevel>> GetActiveThreatLevelsAsync()
        {
            // The relation is read from the "activethreatlevels" field and keyed by "Id"; each
            // item is built as ActiveThreatLevel and handed out through IActiveThreatLevel. The
            // FieldValidFlags attribute above ties this call to the ActiveThreatLevels flag.
            return GetFieldObjectRelationAsync<ActiveThreatLevel, IActiveThreatLevel>("activethreatlevels", "Id", true);
        }


        /// <summary>
        /// An active threat level.
        /// </summary>
        public class ActiveThreatLevel : FieldObject, IActiveThreatLevel
        {           
            #region Properties

            /// <summary>
            /// Gets or sets the Id field for active threat level.
            /// </summary>
            [Field("Id")]
            public Guid Id
            {
                // The field name string must match the name in the Field attribute, since both
                // name the same stored value.
                get => GetField<Guid>("Id");
                set => SetField(value, "Id");
            }

            /// <summary>
            /// Gets or sets the target id.
            /// </summary>
            [Field("TargetId")]
            public Guid TargetId
            {
                get => GetField<Guid>("TargetId");
                set => SetField(value, "TargetId");
            }

            #endregion

            /// <summary>
            /// Initialize all fields to a default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Both ids start as Guid.Empty, so an unloaded item reads as empty ids rather than
                // failing on a missing field.
                SetField("Id", Guid.Empty);
                SetField("TargetId", Guid.Empty);
            }
        }
    }
}
