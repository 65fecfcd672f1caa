/*
 * Intrusion area event that adds the Guid of the input involved, bound to the "Input" field.
 */
using System;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionAreaInputEvent : IIntrusionAreaEvent
    {
        /// <inheritdoc />
        [Field("Input")]
        Guid Input { get; set; }
    }
}
