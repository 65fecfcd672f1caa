/*
 * Base report filters naming areas and cameras, as get-only Guid lists filled in place.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraReport : IBaseReport
    {
        List<Guid> Areas { get; }
        List<Guid> Cameras { get; }
    }
}
