/*
 * Wraps an incident-modified event registered as ModifiedIncident: the incident's id, title, note,
 * timestamp, deleted flag, optional latitude and longitude, and the Guids of entities it
 * references. Each property reads and writes its field through the FieldObject accessors under its
 * Field attribute name. InitializeAllFields gives each of these fields a default after the
 * routable base fields are set.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{

    /// <summary>
    /// Incident modified event.
    /// This class is used to wrap all IncidentModified events.
    /// </summary>
    [Event("ModifiedIncident")]
    public class ModifiedIncidentEvent 
        : RoutableEvent
        , IModifiedIncidentEvent
    {
        #region Properties

        /// <inheritdoc />
        [Field("IncidentId")]
        public Guid IncidentId
        {
            get 
            {
                return GetField<Guid>();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("IncidentNote")]
        public string IncidentNote
        {
            get 
            {
                return GetField();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("IncidentTimestamp")]
        public DateTime IncidentTimestamp
        {
            get 
            {
                return GetField<DateTime>();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("IncidentTitle")]
        public string IncidentTitle
        {
            get 
            {
                return GetField();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("IsDeleted")]
        public bool IsDeleted
        {
            get 
            {
                return GetField<bool>();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("Latitude")]
        public double? Latitude
        {
            // Read as a nullable double, so the property type allows null even though
            // initialization stores a number.
            get 
            {
                return GetField<double?>();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("Longitude")]
        public double? Longitude
        {
            get 
            {
                return GetField<double?>();
            }
            set 
            {
                SetField(value);
            }
        }

        /// <inheritdoc />
        [Field("ReferencedEntities")]
        public IList<Guid> ReferencedEntities
        {
            get 
            {
                // Read as a list of Guids; it starts empty after InitializeAllFields.
                return GetFieldArray<Guid>();
            }
            set 
            {
                SetFieldArray(value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// No setup here; defaults come only from InitializeAllFields.
        /// </summary>
        public ModifiedIncidentEvent()
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override void InitializeAllFields()
        {
            // Base runs first so the inherited routable fields exist before the incident fields
            // are added.
            base.InitializeAllFields();

            SetField("IncidentId", Guid.Empty);
            SetField("IncidentNote", "");
            // An untouched incident has a DateTime.MinValue timestamp, an empty title and note,
            // and IsDeleted false.
            SetField("IncidentTimestamp", DateTime.MinValue);
            SetField("IncidentTitle", "");
            SetField("IsDeleted", false);
            // Latitude and Longitude are nullable but start at 0.0, not null, so a freshly
            // initialized event reports a position of 0, 0.
            SetField("Latitude", 0.0);
            SetField("Longitude", 0.0);
            SetFieldArray("ReferencedEntities", new List<Guid>());
        }
        #endregion
    }
}
