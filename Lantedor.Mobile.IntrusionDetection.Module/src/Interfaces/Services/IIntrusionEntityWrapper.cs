/*
 * Internal contract that takes entities, singly or as a sequence, and returns them wrapped as
 * IEntity values.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.RestWrappers.Entities;
using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    internal interface IIntrusionEntityWrapper
    {
        IEnumerable<IEntity> Wrap(IEnumerable<IEntity> entities);

        IEntity Wrap(IEntity entity);
    }
}
