using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    /// <summary>
    /// This class is used to wrap all event messages.<br />
    /// </summary>
    public class EventBase
        : FieldObject
        , IEventBase
    {
        #region Methods

        /// <summary>
        /// The base of every event type here; subclasses add their own fields in
        /// InitializeAllFields after calling this one.
        /// </summary>
        public EventBase()
        { }

        #region IEventBase

        /// <summary>
        /// Gets a particular attribute from the Event.
        /// </summary>
        /// <param name="fieldId">The field name of the wanted field.</param>
        /// <returns>The value of the field.</returns>
        public string GetSafeField(string fieldId)
        {
            // Any exception from the lookup, whatever its cause, is swallowed here.
            try
            {
                return base.GetField(fieldId);
            }
            catch
            {
                // A missing or unreadable field gives an empty string, so an empty string cannot
                // be told apart from a failure.
                return "";
            }
            
        }

        /// <summary>
        /// Method to get fields Safely.
        /// </summary>
        /// <typeparam name="T">Reference Object</typeparam>
        /// <param name="fieldId">Field of reference object</param>
        /// <returns>The value of the field. Default value, if not found</returns>
        public virtual T GetSafeField<T>(string fieldId) where T : new()
        {
            try
            {
                // Same as the string version, but for a typed value.
                return base.GetField<T>(fieldId);
            }
            catch
            {
                // On failure this returns default(T), not new T(): null for reference types, and 0
                // or Guid.Empty for value types.
                return default;
            }

        }
        #endregion

        #region Object

        /// <summary>
        /// Converts the event to a json object string representing it. 
        /// </summary>
        /// <returns>JSon object string.</returns>
        public override string ToString()
        {
            // The base keeps the JSON text and clears it on every change, so a field set later
            // shows in the string.
            return base.ToString();
        }
        #endregion

        /// <inheritdoc />
        public override void InitializeAllFields()
        {
            // These are the defaults every event shares; derived classes must call this before
            // setting their own fields.
            SetField("ContextId", Guid.Empty);

            // Coordinate is filled with its own defaults so that CoordinateValue never comes back
            // as an empty object.
            var coordinate = new Model.MapEntity.Coordinate();
            coordinate.InitializeAllFields();
            SetFieldObject("Coordinate", coordinate);

            SetField("EventSubType", 0);
            SetField("EventType", "");
            SetField("SourceEntity", Guid.Empty);
            SetField("SourceEntityDesc", "");
            SetField("SourceEntityType", "");
            // An empty list rather than null, so Sources can be walked through straight away.
            SetFieldArray("Sources", new List<Guid>());
            SetField("Timestamp", DateTime.MinValue);
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        [Field("ContextId")]
        public Guid ContextId 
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
        [Field("Coordinate")]
        public ICoordinate CoordinateValue
        {
            get 
            {
                return GetFieldObject<Model.MapEntity.Coordinate, ICoordinate>();
            }
            set 
            {
                SetFieldObject(value);
            }
        }

        /// <inheritdoc />
        [Field("EventSubType")]
        public int EventSubType
        {
            get 
            { 
                return GetField<int>(); 
            }
            set 
            { 
                SetField(value); 
            }
        }

        /// <inheritdoc />
        [Field("EventType")]
        public string EventType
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
        [Field("SourceEntity")]
        public Guid SourceEntity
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
        [Field("SourceEntityDesc")]
        public string SourceEntityDesc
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
        [Field("SourceEntityType")]
        public string SourceEntityType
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
        [Field("Sources")]
        public IList<Guid> Sources
        {
            get 
            {
                return GetFieldArray<Guid>();
            }
            set 
            {
                SetFieldArray(value);
            }
        }

        /// <inheritdoc />
        [Field("Timestamp")]
        public DateTime Timestamp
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
        #endregion
    }
}
