using System;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines what entity and field defines the action plan's execution.
    /// </summary>
    public interface IActionPlanCoverage : IFieldObject
    {
        /// <summary>
        /// Gets the entity that has a field whose value could be scheduled for action plan execution.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// True if schedule being used is an exception schedule.
        /// </summary>
        bool IsExceptionSchedule { get; set; }
    }
}
