/*
 * Joins one tile pattern with a list of entity Guids as a field object.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;

    public interface ITileLayoutContent : IFieldObject
    {
        ITilePattern Pattern { get; set; }

        IList<Guid> Entities { get; set; }
    }
}
