using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers this class under the "Schedules" entity type, matching the name passed to the base
    /// by the default constructor.
    /// </summary>
    [EntityType("Schedules", typeof(IScheduleEntity), typeof(ScheduleEntity))]
    public class ScheduleEntity : Entity, IScheduleEntity
    {
        #region Fields
        [Field("CoverageType")]
        public string CoverageType
        {
            get { return GetField<string>("CoverageType"); }
            set { SetField(value, "CoverageType"); }
        }

        [Field("Data")]
        public string Data
        {
            get { return GetField<string>("Data"); }
            set { SetField(value, "Data"); }
        }

        [Field("IsArchiverFriendly")]
        public bool IsArchiverFriendly
        {
            // Read-only; the value is set by the server.
            get { return GetField<bool>("IsArchiverFriendly"); }
        }

        [Field("ScheduleType")]
        public string ScheduleType
        {
            get { return GetField<string>("ScheduleType"); }
            set { SetField(value, "ScheduleType"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new ScheduleEntity
        /// </summary>
        public ScheduleEntity()
            : base("Schedules")
        {}

        /// <summary>
        /// Copy a new ScheduleEntity from another IEntity
        /// </summary>
        /// <param name="source">The entity to copy</param>
        public ScheduleEntity(IEntity source)
            : base(source)
        {}
        #endregion

        #region Methods
        /// <summary>
        /// This relation is requested under valid flag 16; the optional query filter is passed
        /// through to narrow the rule entities returned.
        /// </summary>
        [FieldValidFlags(16u)]
        public Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null)
        {
            // Rules come back as plain IEntity items gathered by their "Id" values, not as typed
            // rule objects.
            return GetGuidRelationAsync("AccessPointRules", "Id", true, query);
        }

        /// <summary>
        /// Check whether a time is covered by this schedule.
        /// </summary>
        /// <param name="time">The time to check.</param>
        /// <param name="token">A CancellationToken for task cancellation.</param>
        /// <returns>A task with the ScheduleEntity.IsTimeCover result.</returns>
        public Task<bool> IsTimeCoverAsync(DateTime time, CancellationToken? token = null)
        {
            // Maps the server response to the result of the check; both 200 and 201 count as
            // success.
            Func<IRestResponse, Task<bool>> codes = delegate(IRestResponse response)
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    JObject resp = JObject.Parse(response.Body);
                    // Calls .Value on the token result, so a success body without "isTimeCover"
                    // fails here rather than returning false.
                    return Task.FromResult(resp.SelectBoolToken("isTimeCover").Value);
                }

                // Any other status throws; only the status code is kept in the thrown exception.
                throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
            };

            var parameters = new FieldObject();
            // The time is sent in a FieldObject under "Time" and serialized as the POST body.
            parameters.SetField("Time", time);
            return ExecuteRequestTransactionAsync("IsTimeCover", "POST", parameters.ToJson(false), codes, token);
        }

        /// <summary>
        /// Get the normalized flattened dates of this schedule.
        /// </summary>
        /// <param name="time">The time sent with the request.</param>
        /// <param name="token">A CancellationToken for task cancellation.</param>
        /// <returns>A task with the ScheduleEntity.NormalizeFlattenedDates result.</returns>
        public Task<List<IDateRange>> NormalizeFlattenedDatesAsync(DateTime time, CancellationToken? token = null)
        {
            // Success returns the parsed ranges; any status other than 200 or 201 throws.
            Func<IRestResponse, Task<List<IDateRange>>> codes = delegate(IRestResponse response)
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var results = new List<IDateRange>();
                    // Reads the "Range" array from the body; each element must be a JSON object,
                    // or the cast in the loop throws.
                    var jArray = response.GetFieldFromResponse<JArray>("Range");
                    foreach (JToken jToken in jArray)
                    {
                        // Each range is a new DateRange filled only with the fields present in
                        // that element.
                        var item = new DateRange();
                        item.LoadFields((JObject)jToken);
                        results.Add(item);
                    }

                    return Task.FromResult(results);
                }

                // Only the status code is kept in the thrown exception; the response body is not
                // passed on.
                throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
            };

            var parameters = new FieldObject();
            parameters.SetField("Time", time);
            return ExecuteRequestTransactionAsync("NormalizeFlattenedDates", "POST", parameters.ToJson(false), codes, token);
        }

        /// <summary>
        /// One start/end pair returned by NormalizeFlattenedDatesAsync.
        /// </summary>
        public class DateRange: FieldObject, IDateRange
        {
            #region Fields
            /// <summary>
            /// Gets or sets the start date.
            /// </summary>
            [Field("Start")]
            public DateTime Start
            {
                get { return GetField<DateTime>("Start"); }
                set { SetField(value, "Start"); }
            }

            /// <summary>
            /// Gets or sets the end date.
            /// </summary>
            [Field("End")]
            public DateTime End
            {
                get { return GetField<DateTime>("End"); }
                set { SetField(value, "End"); }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Does not call the base initializer, unlike the other field objects in these models.
            /// </summary>
            public override void InitializeAllFields()
            {
                // DateTime.MinValue marks a field the server did not send, so a range missing
                // Start or End reads as MinValue.
                SetField("Start", DateTime.MinValue);
                SetField("End", DateTime.MinValue);
            }
            #endregion
        }
        #endregion
    }
}
