/*
 * Field object of optional trigger data: a nullable source entity Guid, coordinates and priority,
 * plus Guid and URL lists.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;

    public interface ITriggerInfo : IFieldObject
    {
        Guid? SourceEntity { get; set; }

        double? Latitude { get; set; }

        double? Longitude { get; set; }

        IList<Guid> AttachedEntities { get; set; }

        string Context { get; set; }

        IList<Guid> ForwardedRecipients { get; set; }

        /// <summary>
        /// A nullable byte, so a priority, when set, ranges from 0 to 255.
        /// </summary>
        byte? Priority { get; set; }

        IList<string> Urls { get; set; }
    }
}
