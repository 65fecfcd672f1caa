/*
 * Declares a report for one hit by nullable id, with a getter-only list of source Guids and an
 * image retrieval option string.
 */
using Lantedor.Sdk.Rest.Client.Client.Reports;

using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IHitByIdReport" />
    /// </summary>
    public interface IHitByIdReport : IBaseReport
    {
        Guid? HitId { get; set; }

        string RetrieveImagesOptions { get; set; }

        List<Guid> Sources { get; }
    }
}
