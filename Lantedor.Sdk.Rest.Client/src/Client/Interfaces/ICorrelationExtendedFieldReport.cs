/*
 * Correlation query for extended fields, given as a get-only list of routed field requests.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationExtendedFieldReport : ICorrelationQueryBaseReport, IBaseReport
    {
        List<ICorrelationRoutedExtendedField> Fields { get; }
    }
}
