/*
 * Entity query for cardholders: activation and expiration time windows, name and phone text
 * filters with order settings, group, escort and status lists, and a comparison mode string.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderQuery : IEntityQuery
    {
        List<string> AccessStatus { get; }
        /// <summary>
        /// Each window has a nullable start and end, so either bound may be left without a value.
        /// </summary>
        DateTime? ActivationTimeEnd { get; set; }
        DateTime? ActivationTimeStart { get; set; }
        bool? CanEscort { get; set; }
        List<Guid> CardholderGroups { get; }
        List<Guid> Escorts { get; }
        DateTime? ExpirationTimeEnd { get; set; }
        DateTime? ExpirationTimeStart { get; set; }
        string FirstName { get; set; }
        string FirstNameOrder { get; set; }
        string FullName { get; set; }
        string LastName { get; set; }
        string LastNameOrder { get; set; }
        string MobilePhoneNumber { get; set; }
        string QueryClauseComparisonMode { get; set; }
    }
} // namespace
