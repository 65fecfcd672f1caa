using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access permit rules.
    /// </summary>
    [EntityType("PermitRules", typeof(IPermitRuleEntity), typeof(PermitRuleEntity))]
    public class PermitRuleEntity : Entity, IPermitRuleEntity
    {
        #region Properties

        /// <summary>
        /// The color coding for carpool permits.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("Color")]
        public string Color
        {
            get { return GetField("Color"); }
            set { SetField(value, "Color"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="PermitRuleEntity"/> class.
        /// </summary>
        public PermitRuleEntity() : base("PermitRules") { }

        /// <summary>
        /// Creates a new instance of the<see cref="PermitRuleEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public PermitRuleEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the list of polygons using the <see cref="FieldObject"/> for the specified PermitRuleEntity.
        /// </summary>
        /// <returns>A List of FieldObject.</returns>
        public Task<List<IFieldObject>> GetPolygonsAsync()
        {
            return this.ExecuteRequestTransactionAsync("Polygons", "GET", null,
                response =>
                {
                    // Any status other than 200 OK throws, so callers get either a complete list
                    // or an exception, never a partial result.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var json = response.GetList();
                        var polygons = new List<IFieldObject>();
                        // Polygons stay generic FieldObjects with whatever fields the server sent;
                        // nothing here checks their shape.
                        json.ForEach(x =>
                        {
                            var polygon = new FieldObject();
                            polygon.LoadFields(x);
                            polygons.Add(polygon);
                        });
                        return Task.FromResult(polygons);
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                });
        }

        /// <summary>
        /// Gets the collection of restrictions for current permit rule.
        /// </summary>
        /// <returns>An <see cref="ObservableCollection{IPermitRestriction}"/> or null if there is nothing related</returns>
        public Task<ObservableCollection<IPermitRestriction>> GetRestrictionsAsync()
        {
            // Restrictions come back as PermitRestriction objects exposed through
            // IPermitRestriction, using "Id" as the key; the false and true flags go straight to
            // GetFieldObjectRelationAsync.
            return GetFieldObjectRelationAsync<PermitRestriction, IPermitRestriction>("Restrictions", "Id", false, true);
        }

        #endregion

        #region Subclass

        /// <summary>
        /// Subclass of Lpr Permit Rule Entity (Field Object).
        /// </summary>
        public class PermitRestriction : FieldObject, IPermitRestriction
        {
            #region Properties

            /// <summary>
            /// The days of the restriction.
            /// </summary>
            [Field("Days")]
            public string Days
            {
                get { return GetField("Days"); }
                set { SetField(value, "Days"); }
            }

            /// <summary>
            /// The hours of the restriction.
            /// </summary>
            [Field("Hours")]
            public string Hours
            {
                get { return GetField("Hours"); }
                set { SetField(value, "Hours"); }
            }

            /// <summary>
            /// The Id of the restriction.
            /// </summary>
            [Field("Id")]
            public int Id
            {
                // An Id of 0 is also the value InitializeAllFields assigns, so 0 cannot tell a
                // restriction not yet saved apart from one loaded with Id 0.
                get { return this.GetField<int>("Id"); }
                set { SetField(value, "Id"); }
            }

            /// <summary>
            /// The Guids of the permits of the restriction.
            /// </summary>
            [Field("Permits")]
            public IList<Guid> Permits
            {
                // The list comes from GetFieldArray, so edits to it are stored only when it is
                // assigned back through the setter.
                get { return GetFieldArray<Guid>("Permits"); }
                set { SetFieldArray(value, "Permits"); }
            }

            /// <summary>
            /// The validity range of the restriction.
            /// </summary>
            [Field("ValidityRange")]
            public string ValidityRange
            {
                get { return GetField("ValidityRange"); }
                set { SetField(value, "ValidityRange"); }
            }
            #endregion

            #region Abstract Methods
            /// <summary>
            /// Initializes all the field to default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Every field gets an explicit value so a fresh restriction serializes with all
                // keys present: empty strings, Id 0 and an empty Permits array rather than null.
                SetField("Days", "");
                SetField("Hours", "");
                SetField("Id", 0);
                // The argument order here is name first, then value, which is the reverse of
                // SetField(value, name) used elsewhere in this file.
                SetFieldArray("Permits", new List<Guid>());
                SetField("ValidityRange", "");
            }
            #endregion
        }
        #endregion
    }
}
