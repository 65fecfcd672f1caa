using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access overtime rules.
    /// </summary>
    [EntityType("OvertimeRules", typeof(IOvertimeRuleEntity), typeof(OvertimeRuleEntity))]
    public class OvertimeRuleEntity : Entity, IOvertimeRuleEntity
    {

        #region Properties

        /// <summary>
        /// The position of the cars.
        /// Access restriction: Queried user
        /// </summary>
        [Field("CarPosition")]
        public string CarPosition
        {
            get { return GetField("CarPosition"); }
            set { SetField(value, "CarPosition"); }
        }

        /// <summary>
        /// The overtime rule color.
        /// Access restriction: Queried user
        /// </summary>
        [Field("Color")]
        public string Color
        {
            get { return GetField("Color"); }
            set { SetField(value, "Color"); }
        }

        /// <summary>
        /// The overtime license plates recognition (LPR) enforcement type.
        /// Access restriction: Queried user
        /// </summary>
        [Field("EnforcementType")]
        public string EnforcementType
        {
            // The enforcement type is free text here; the setter accepts any string without
            // checking it against the server's allowed values.
            get { return GetField("EnforcementType"); }
            set { SetField(value, "EnforcementType"); }
        }

        /// <summary>
        /// The number of days allowed in the same parking spot before being considered in violation.
        /// Access restriction: Queried user
        /// </summary>
        [Field("NumberOfDays")]
        public int NumberOfDays
        {
            // Per the summary this counts days in the same spot before a violation; the setter
            // does no range check, so zero or negative values are passed on as they are.
            get { return GetField<int>("NumberOfDays"); }
            set { SetField(value, "NumberOfDays"); }
        }

        /// <summary>
        /// The overtime type.
        /// Access restriction: Queried user
        /// </summary>
        [Field("OvertimeType")]
        public string OvertimeType
        {
            get { return GetField("OvertimeType"); }
            set { SetField(value, "OvertimeType"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="OvertimeRuleEntity"/> class.
        /// </summary>
        public OvertimeRuleEntity() : base("OvertimeRules") { }

        /// <summary>
        /// Creates a new instance of the <see cref="OvertimeRuleEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public OvertimeRuleEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the polygons using the <see cref="FieldObject"/> for the specified OvertimeRuleEntity.
        /// </summary>
        /// <returns>A List of polygons.</returns>
        public Task<List<IFieldObject>> GetPolygonsAsync()
        {
            return this.ExecuteRequestTransactionAsync("Polygons", "GET", null,
                response =>
                {
                    // Any status other than 200 OK throws a RestResponseException with only that
                    // status code, even when the body holds an error message.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var json = response.GetList();
                        var polygons = new List<IFieldObject>();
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
        /// Gets all the overtimes using the <see cref="FieldObject"/> for the specified OvertimeRuleEntity.
        /// </summary>
        /// <returns>A List of Overtime.</returns>
        public Task<List<IFieldObject>> GetOvertimesAsync()
        {
            // The route is "Violations" even though the method and its results use the word
            // "overtimes".
            return ExecuteRequestTransactionAsync("Violations", "GET", null,
                response =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var json = response.GetList();
                        var overtimes = new List<IFieldObject>();
                        // The server order is kept, and an empty array gives an empty list.
                        json.ForEach(x =>
                        {
                            var overtime = new FieldObject();
                            overtime.LoadFields(x);
                            overtimes.Add(overtime);
                        });
                        return Task.FromResult(overtimes);
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                });
        }

        #endregion
    }
}
