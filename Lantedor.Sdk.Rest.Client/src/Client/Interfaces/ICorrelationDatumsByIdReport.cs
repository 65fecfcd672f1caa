/*
 * Correlation query naming the datums to fetch by key, as a get-only list.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationDatumsByIdReport : ICorrelationQueryBaseReport, IBaseReport
    {
        List<IDatumKey> Keys { get; }
    }
}
