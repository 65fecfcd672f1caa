/*
 * Entity contract with a Color string and an integer Level, both flagged 2u, plus asynchronous
 * activate and deactivate calls.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IThreatLevelEntity : IEntity, IRestObject
    {
        [Field("Color")]
        [FieldValidFlags(2u)]
        string Color { get; set; }

        [Field("Level")]
        [FieldValidFlags(2u)]
        int Level { get; set; }

        /// <summary>
        /// Both calls take a target Guid, a recursive flag and an optional token defaulting to
        /// null, and return an IRestResponse.
        /// </summary>
        Task<IRestResponse> ActivateAsync(Guid target, bool recursive, CancellationToken? token = null);

        Task<IRestResponse> DeactivateAsync(Guid target, bool recursive, CancellationToken? token = null);
    }
}
