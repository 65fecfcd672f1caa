using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Contracts
{
    /// <summary>
    /// Entity lookups and extended queries are asynchronous. Entity and EntityIcon fields hold only
    /// a GUID until these calls resolve them.
    /// </summary>
    public interface ISecurityCenterSdk
    {
        bool IsConnected { get; }

        /// <summary>
        /// Returns the value of the particular field
        /// </summary>
        /// <param name="id">The id of the entity</param>
        /// <param name="field">The field from the entity from which to get the value</param>
        /// <returns>The value of the field in a string</returns>
        Task<string> GetEntityFieldAsync(Guid id, EntityField field);

        /// <summary>
        /// Returns the entity icon as a Base64 encoded string
        /// </summary>
        /// <param name="id">The id of the entity</param>
        /// <returns></returns>
        Task<string> GetEntityIconInBase64Async(Guid id);

        /// <summary>
        /// Query extended information regarding whatever terms are sent
        /// </summary>
        /// <param name="terms">The terms being asked about datasources</param>
        /// <returns></returns>
        Task<List<ExtendedInformationQueryResponse>> QueryExtendedDatumInformation(List<ExtendedInformationQueryTerm> terms);
    }
}
