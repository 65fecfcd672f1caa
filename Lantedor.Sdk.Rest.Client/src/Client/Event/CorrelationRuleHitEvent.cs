/*
 * Wraps a correlation rule hit: the rule's name, the datum that triggered it and the list of
 * datums correlated with it, all using CorrelationEvent.Datum as the concrete datum type.
 * InitializeAllFields adds defaults for these three fields after the inherited ones, and the
 * triggering datum is built and initialized before it is stored, so its nested fields are set too.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Event
{
    /// <summary>
    /// Correlation rule hit event.
    /// This class is used to wrap all correlationRuleHit events.
    /// </summary>
    [Event("CorrelationRuleHitEvent")]
    public class CorrelationRuleHitEvent 
        :  RoutableEvent
        , ICorrelationRuleHitEvent
    {
        #region Methods

        public CorrelationRuleHitEvent()
        { }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override void InitializeAllFields()
        {
            base.InitializeAllFields();

            // Starts with an empty list and an empty name, so a fresh event has no correlated
            // datums rather than missing fields.
            SetFieldArray("CorrelatedDatums", new List<IDatum>());
            SetField("RuleName", "");

            var datum = new CorrelationEvent.Datum();
            datum.InitializeAllFields();
            SetFieldObject("TriggeringDatum", datum);
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        [Field("CorrelatedDatums")]
        public IList<IDatum> CorrelatedDatums
        {
            get 
            {
                // Each element is read with CorrelationEvent.Datum as its concrete type and handed
                // back as IDatum.
                return GetFieldObjectArray<CorrelationEvent.Datum, IDatum>();
            }
            set 
            {
                SetFieldArray(value);
            }
        }

        /// <inheritdoc />
        [Field("RuleName")]
        public string RuleName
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
        [Field("TriggeringDatum")]
        public IDatum TriggeringDatum
        {
            get 
            {
                return GetFieldObject<CorrelationEvent.Datum, IDatum>();
            }
            set 
            {
                SetFieldObject(value);
            }
        }
        #endregion
    }
}
