/*
 * Models a correlation event as a tree of named fields: the event holds one Datum, and each Datum
 * holds a coordinate, a DatumKey and its own scalar and dictionary fields. Every property reads
 * and writes through the FieldObject field accessors under the name in its Field attribute, and
 * nested types are passed as a concrete class plus the interface handed back. InitializeAllFields
 * cascades downward: each level creates a child, initializes it and only then stores it, so every
 * nested field at these levels is set after one call on the event. The Datum class is also reused
 * by the rule-hit event for its triggering and correlated datums.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    /// <summary>
    /// Correlation event.
    /// This class is used to wrap all onGoingCorrelation events.
    /// </summary>
    [Event("CorrelationEvent")]
    public class CorrelationEvent 
        :  RoutableEvent
        , ICorrelationEvent
    {
        #region Methods

        /// <summary>
        /// Does no setup of its own; the default values for every field, including the nested
        /// Datum, come only from InitializeAllFields.
        /// </summary>
        public CorrelationEvent()
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override void InitializeAllFields()
        {
            // Runs first so the inherited event fields get their defaults before the Datum field
            // is added on top of them.
            base.InitializeAllFields();

            var datum = new Datum();
            // Initialized before it is stored so its Location, DatumKey and scalar fields already
            // hold defaults instead of being unset inside the event.
            datum.InitializeAllFields();
            SetFieldObject("Datum", datum);
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        [Field("Datum")]
        public IDatum DatumValue
        {
            get 
            {
                // Datum is named as the concrete class of the stored object and IDatum as the type
                // handed back; the setter accepts any IDatum.
                return GetFieldObject<Datum, IDatum>();
            }
            set 
            {
                SetFieldObject(value);
            }
        }
        #endregion

        #region Embedded classes

        /// <summary>
        /// Key part of a datum: a source string plus two Guid identifiers, with the same field
        /// names as on Datum itself but stored as a separate nested object under the DatumKey
        /// field.
        /// </summary>
        public class DatumKey
            :  FieldObject
            ,  IDatumKey
        {
            /// <inheritdoc />
            [Field("SourceId")]
            public string SourceId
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
            [Field("SourceRole")]
            public Guid SourceRole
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
            [Field("DataType")]
            public Guid DataType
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
            public override void InitializeAllFields()
            {
                // Defaults are an empty string and Guid.Empty, so an initialized key has all three
                // fields present rather than missing.
                SetField("SourceId", "");
                SetField("SourceRole", Guid.Empty);
                SetField("DataType", Guid.Empty);
            }
        }
        #endregion

        #region Embedded classes

        /// <summary>
        /// One correlated data point: data type, source, UTC timestamp, location, key and free-form
        /// string parameters.
        /// </summary>
        public class Datum 
            : FieldObject
            , IDatum
        {
            /// <inheritdoc />
            [Field("AdditionalParameters")]
            public IDictionary<string, string> AdditionalParameters
            {
                get 
                {
                    // Exposed as a string-to-string dictionary; after InitializeAllFields it
                    // starts as an empty dictionary, not null.
                    return GetFieldDictionary<string, string>();
                }
                set 
                {
                    SetFieldDictionary(value);
                }
            }

            /// <inheritdoc />
            [Field("DataType")]
            public Guid DataType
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
            [Field("Location")]
            public ICoordinate Location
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
            [Field("DatumKey")]
            public IDatumKey DatumKeyValue
            {
                get 
                {
                    return GetFieldObject<DatumKey, IDatumKey>();
                }
                set 
                {
                    SetFieldObject(value);
                }
            }

            /// <inheritdoc />
            [Field("SourceId")]
            public string SourceId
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
            [Field("SourceRole")]
            public Guid SourceRole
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
            [Field("TimestampUtc")]
            public DateTime TimestampUtc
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
            public override void InitializeAllFields()
            {
                // An untouched datum carries DateTime.MinValue as its timestamp and Guid.Empty or
                // an empty string elsewhere.
                SetField("DataType", Guid.Empty);
                SetField("SourceId", "");
                SetField("SourceRole", Guid.Empty);
                SetField("TimestampUtc", DateTime.MinValue);
                SetFieldDictionary("AdditionalParameters", new Dictionary<string, string>());

                // Each child is created, initialized and then stored, the same pattern the event
                // uses one level up, so the defaults reach the coordinate and the key.
                var coordinate = new Model.MapEntity.Coordinate();
                coordinate.InitializeAllFields();
                SetFieldObject("Location", coordinate);
                
                var datumKey = new DatumKey();
                datumKey.InitializeAllFields();
                SetFieldObject("DatumKey", datumKey);
            }

        }
        #endregion
    }
}
