using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Action plans are executed whenever a trigger is fired.
    /// </summary>
    public interface IActionPlanEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the serialized action plan definition.
        /// </summary>
        [Field("ActionPlanDefinition")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string ActionPlanDefinition { get; set; }

        /// <summary>
        /// Gets or sets the version of serialization.
        /// </summary>
        [Field("ActionPlanDefinitionVersion")]
        [FieldValidFlags(FieldValidFlag.Available)]
        int? ActionPlanDefinitionVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [plan logs enabled].
        /// </summary>
        [Field("AreActivityLogsEnabled")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool AreActivityLogsEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this plan is enabled or not.
        /// </summary>
        [Field("IsEnabled")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool IsEnabled { get; set; }

        /// <summary>
        /// Deterimnes whether this plan has a "not after" or not.
        /// </summary>
        [Field("IsNotAfterSet")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool IsNotAfterSet { get; set; }

        /// <summary>
        /// Determines whether this plan has a "not before" or not.
        /// </summary>
        [Field("IsNotBeforeSet")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool IsNotBeforeSet { get; set; }

        /// <summary>
        /// Determines whether this plan has a reactivation threshold or not.
        /// </summary>
        [Field("IsReactivationThresholdEnabled")]
        [FieldValidFlags(FieldValidFlag.Available)]
        bool IsReactivationThresholdEnabled { get; set; }

        /// <summary>
        /// Gets or sets the DateTime after which the plan is not longer executable. 
        /// </summary>
        [Field("NotAfter")]
        [FieldValidFlags(FieldValidFlag.Available)]
        DateTime? NotAfter { get; set; }

        /// <summary>
        /// Get or sets the DateTime after which the plan will be executable.
        /// </summary>
        [Field("NotBefore")]
        [FieldValidFlags(FieldValidFlag.Available)]
        DateTime? NotBefore { get; set; }

        /// <summary>
        /// Gets or sets the interval during which the action plan will be held until firing.
        /// </summary>
        [Field("ReactivationThreshold")]
        [FieldValidFlags(FieldValidFlag.Available)]
        TimeSpan ReactivationThreshold { get; set; }

        /// <summary>
        /// Specifies to which extend a reactivating action plan should continue execution or start over.
        /// </summary>
        [Field("ReactivationThresholdType")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string ReactivationThresholdType { get; set; }

        /// <summary>
        /// Gets or sets the user that will execute all the actions. If empty then the current logged-in user is used.
        /// </summary>
        [Field("RunAsUserId")]
        [FieldValidFlags(FieldValidFlag.Available)]
        Guid RunAsUserId { get; set; }

        /// <summary>
        /// Gets or sets the parent template identifier.
        /// </summary>
        [Field("TemplateId")]
        [FieldValidFlags(FieldValidFlag.Available)]
        Guid TemplateId { get; set; }

        /// <summary>
        /// Gets or sets the serialized version of the trigger.
        /// </summary>
        [Field("TriggerDefinition")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string TriggerDefinition { get; set; }

        /// <summary>
        /// Gets or sets the version of the current serialized trigger.
        /// </summary>
        [Field("TriggerDefinitionVersion")]
        [FieldValidFlags(FieldValidFlag.Available)]
        int? TriggerDefinitionVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the trigger.
        /// </summary>
        [Field("TriggerType")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string TriggerType { get; set; }

        /// <summary>
        /// Gets or sets any xml defining custom data.
        /// </summary>
        [Field("XmlInfo")]
        [FieldValidFlags(FieldValidFlag.Available)]
        string XmlInfo { get; set; }

        /// <summary>
        /// Asynchronously gets the list of entities and data causing action plan the get executed.
        /// </summary>
        /// <returns>Return a collection of action plan coverage.</returns>
        [FieldValidFlags(FieldValidFlag.Administration)]
        Task<ObservableCollection<IActionPlanCoverage>> GetCoveragesAsync();

        /// <summary>
        /// This method throws an event to ask all subscribed extensions to interrupt current execution.
        /// </summary>
        /// <param name="token">Optional cancellation token</param>
        Task<int> ThrowResponseAbortedEventAsync(CancellationToken? token = default);

        /// <summary>
        /// This method throws an event to ask all subscribed extensions to complete all the queues actions.
        /// </summary>
        /// <param name="token">Optional cancellation token</param>
        Task<int> ThrowResponseCompletedEventAsync(CancellationToken? token = default);

        /// <summary>
        /// This method throws an event to ask all subscribed extensions to start executing all the queues actions.
        /// </summary>
        /// <param name="token">Optional cancellation token</param>
        Task<int> ThrowResponseStartedEventAsync(CancellationToken? token = default);

        /// <summary>
        /// This method fakes the triggering of this action plan by throwing a custom event and providing an optional collection of activity events which will be passed as arguments os multiple actions.
        /// </summary>
        /// <param name="sourceEvents">Optional.</param>
        /// <param name="token">Optional cancellation token</param>
        Task<int> ThrowTriggeredEventAsync(IList<string> sourceEvents, CancellationToken? token = default);
    }
}
