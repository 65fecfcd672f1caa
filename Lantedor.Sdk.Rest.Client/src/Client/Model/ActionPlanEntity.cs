/*
 * Wraps the ActionPlan resource as an entity whose properties read and write named JSON fields
 * through the base Entity's GetField and SetField, each flagged as valid in updates. Coverages are
 * fetched on demand as a relation and turned into nested ActionPlanCoverage field objects. Four
 * event methods each POST to a named action through ExecuteRequestTransactionAsync and handle the
 * response the same way: on 200 or 201 they parse the body and return its integer Id, and on any
 * other status they return -1. Only ThrowTriggeredEventAsync sends a body, which carries the
 * source event names.
 */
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
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents an ActionPlan Entity <see cref="Entity" />. Implements the <see cref="Lantedor.Sdk.Rest.Client.Client.Interfaces.IActionPlanEntity" />.
    /// </summary>
    [EntityType("ActionPlan", typeof(IActionPlanEntity), typeof(ActionPlanEntity))]
    public class ActionPlanEntity : Entity, IActionPlanEntity
    {
        #region Properties. CRUD/Query 

        /// <inheritdoc />
        [Field(nameof(ActionPlanDefinition))]
        [FieldValidFlags(QueryFilterField.Update)]
        public string ActionPlanDefinition
        {
            // String fields hand the value straight to SetField and read with the untyped
            // GetField. The value-type fields below read with GetField<T> and cast the value to
            // JToken before storing it.
            get { return GetField(); }
            set { SetField(value); }
        }

        /// <inheritdoc />
        [Field(nameof(ActionPlanDefinitionVersion))]
        [FieldValidFlags(QueryFilterField.Update)]
        public int? ActionPlanDefinitionVersion
        {
            // The nullable type lets the getter return null when the field holds no number. The
            // setter casts the int? to a JToken so that SetField receives a JSON value.
            get { return GetField<int?>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(AreActivityLogsEnabled))]
        [FieldValidFlags(QueryFilterField.Update)]
        public bool AreActivityLogsEnabled
        {
            // This flag is read as a non-nullable bool, unlike the nullable version fields.
            get { return GetField<bool>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(IsEnabled))]
        [FieldValidFlags(QueryFilterField.Update)]
        public bool IsEnabled
        {
            get { return GetField<bool>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(IsNotAfterSet))]
        [FieldValidFlags(QueryFilterField.Update)]
        public bool IsNotAfterSet
        {
            get { return GetField<bool>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(IsNotBeforeSet))]
        [FieldValidFlags(QueryFilterField.Update)]
        public bool IsNotBeforeSet
        {
            get { return GetField<bool>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(IsReactivationThresholdEnabled))]
        [FieldValidFlags(QueryFilterField.Update)]
        public bool IsReactivationThresholdEnabled
        {
            get { return GetField<bool>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(NotAfter))]
        [FieldValidFlags(QueryFilterField.Update)]
        public DateTime? NotAfter
        {
            // NotAfter and IsNotAfterSet are separate fields. Assigning a date here does not touch
            // the flag, so each must be set on its own.
            get { return GetField<DateTime?>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(NotBefore))]
        [FieldValidFlags(QueryFilterField.Update)]
        public DateTime? NotBefore
        {
            // NotBefore and IsNotBeforeSet behave the same way: the flag is a separate field that
            // this setter leaves alone.
            get { return GetField<DateTime?>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(ReactivationThreshold))]
        [FieldValidFlags(QueryFilterField.Update)]
        public TimeSpan ReactivationThreshold
        {
            // The TimeSpan goes through Newtonsoft's JToken conversion, so it is stored as a JSON
            // token and not as a raw TimeSpan.
            get { return GetField<TimeSpan>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(ReactivationThresholdType))]
        [FieldValidFlags(QueryFilterField.Update)]
        public string ReactivationThresholdType
        {
            get { return GetField(); }
            set { SetField(value); }
        }

        /// <inheritdoc />
        [Field(nameof(RunAsUserId))]
        [FieldValidFlags(QueryFilterField.Update)]
        public Guid RunAsUserId
        {
            // Guid fields follow the same pattern: they are read with GetField<Guid> and cast to
            // JToken on write.
            get { return GetField<Guid>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(TemplateId))]
        [FieldValidFlags(QueryFilterField.Update)]
        public Guid TemplateId
        {
            get { return GetField<Guid>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(TriggerDefinition))]
        [FieldValidFlags(QueryFilterField.Update)]
        public string TriggerDefinition
        {
            get { return GetField(); }
            set { SetField(value); }
        }

        /// <inheritdoc />
        [Field(nameof(TriggerDefinitionVersion))]
        [FieldValidFlags(QueryFilterField.Update)]
        public int? TriggerDefinitionVersion
        {
            get { return GetField<int?>(); }
            set { SetField((JToken)value); }
        }

        /// <inheritdoc />
        [Field(nameof(TriggerType))]
        [FieldValidFlags(QueryFilterField.Update)]
        public string TriggerType
        {
            get { return GetField(); }
            set { SetField(value); }
        }

        /// <inheritdoc />
        [Field(nameof(XmlInfo))]
        [FieldValidFlags(QueryFilterField.Update)]
        public string XmlInfo
        {
            get { return GetField(); }
            set { SetField(value); }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionPlanEntity"/> class.
        /// </summary>
        public ActionPlanEntity() : base("ActionPlan")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionPlanEntity" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ActionPlanEntity(IEntity source) : base(source)
        {
        }
        #endregion

        #region Methods

        #region Field Objects
        /// <inheritdoc />
        [FieldValidFlags(QueryFilterField.Query)]
        public Task<ObservableCollection<IActionPlanCoverage>> GetCoveragesAsync()
        {
            // Loads the Coverages relation keyed by the string "Id". Each item becomes a nested
            // ActionPlanCoverage, exposed through IActionPlanCoverage in an ObservableCollection.
            // Unlike the properties, this method is flagged for queries, not updates.
            return GetFieldObjectRelationAsync<ActionPlanCoverage, IActionPlanCoverage>("Coverages", nameof(Id), false, false);
        }

        /// <summary>
        /// Represents <see cref="ActionPlanCoverage" />. Implements the <see cref="FieldObject" />
        /// Implements the <see cref="IActionPlanCoverage" />.
        /// </summary>
        /// <seealso cref="Helpers.FieldObject" />
        /// <seealso cref="IActionPlanCoverage" />
        public class ActionPlanCoverage : FieldObject, IActionPlanCoverage
        {
            #region Properties
            /// <inheritdoc />
            [Field(nameof(Id))]
            public Guid Id
            {
                // Coverage fields use the FieldObject store of the nested object, not the store of
                // the owning entity.
                get { return GetField<Guid>(); }
                set { SetField((JToken)value); }
            }

            /// <inheritdoc />
            [Field(nameof(IsExceptionSchedule))]
            public bool IsExceptionSchedule
            {
                get { return GetField<bool>(); }
                set { SetField((JToken)value); }
            }
            #endregion

            #region Methods

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Seeds both fields so that a freshly initialised coverage already holds an Id key
                // and IsExceptionSchedule set to false.
                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(IsExceptionSchedule), false);
            }
            #endregion
        }
        #endregion

        #region Events

        /// <inheritdoc />
        public Task<int> ThrowResponseAbortedEventAsync(CancellationToken? token = null)
        {
            // The handler maps a 201 or 200 response to the integer Id parsed from the JSON body.
            // For example, a 200 with body {"Id": 17} yields 17. Any other status, such as 404,
            // yields -1 without the body being read.
            Func<IRestResponse, Task<int>> fp = response =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(response.Body);
                    return Task.FromResult(obj.SelectIntToken(nameof(Id)).Value);
                }

                return Task.FromResult(-1);
            };

            // No request body is sent. The action name and the POST verb select the call, and the
            // optional token is passed through as given.
            return ExecuteRequestTransactionAsync("ThrowResponseAbortedEvent", "POST", null, fp, token);
        }

        /// <inheritdoc />
        public Task<int> ThrowResponseCompletedEventAsync(CancellationToken? token = null)
        {
            // This handler matches the aborted event's: a 200 or 201 yields the body's Id, and
            // anything else yields -1.
            Func<IRestResponse, Task<int>> fp = response =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(response.Body);
                    return Task.FromResult(obj.SelectIntToken(nameof(Id)).Value);
                }

                return Task.FromResult(-1);
            };

            // Same call shape as the aborted event, with a different action name and no body.
            return ExecuteRequestTransactionAsync("ThrowResponseCompletedEvent", "POST", null, fp, token);
        }

        /// <inheritdoc />
        public Task<int> ThrowResponseStartedEventAsync(CancellationToken? token = null)
        {
            // The same status-to-Id mapping is used here, so a caller can test for -1 the same way
            // for every event method.
            Func<IRestResponse, Task<int>> fp = response =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(response.Body);
                    return Task.FromResult(obj.SelectIntToken(nameof(Id)).Value);
                }

                return Task.FromResult(-1);
            };

            // POSTs the started-event action with a null body and passes the token through.
            return ExecuteRequestTransactionAsync("ThrowResponseStartedEvent", "POST", null, fp, token);
        }

        /// <inheritdoc />
        public Task<int> ThrowTriggeredEventAsync(IList<string> sourceEvents, CancellationToken? token = null)
        {
            // The response is handled exactly as in the other event methods: Id on 200 or 201,
            // otherwise -1.
            Func<IRestResponse, Task<int>> fp = response =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(response.Body);
                    return Task.FromResult(obj.SelectIntToken(nameof(Id)).Value);
                }

                return Task.FromResult(-1);
            };

            // The source event names go into a fresh FieldObject as the SourceEvents array. A list
            // such as ["Door", "Alarm"] becomes a body whose SourceEvents holds those two strings.
            var body = new FieldObject();
            body.SetFieldArray("SourceEvents", sourceEvents);
            // This is the only event method that sends a payload; ToJson(false) serialises the
            // FieldObject into the body before the POST.
            return ExecuteRequestTransactionAsync("ThrowTriggeredEvent", "POST", body.ToJson(false), fp, token);
        }

        #endregion
        #endregion
    }
}
