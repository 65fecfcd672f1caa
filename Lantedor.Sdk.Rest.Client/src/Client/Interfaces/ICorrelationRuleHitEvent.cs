/*
 * Routable event naming a rule, with the triggering datum and the list of datums correlated with
 * it.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationRuleHitEvent : IRoutableEvent, IEventBase
    {
        System.Collections.Generic.IList<IDatum> CorrelatedDatums { get; set; }
        string RuleName { get; set; }
        IDatum TriggeringDatum { get; set; }
    }
}
