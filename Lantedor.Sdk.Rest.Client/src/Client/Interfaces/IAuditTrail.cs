/*
 * One audit trail row as a report instance result, with its id, Guid, modification time, and the
 * user and application behind it. Several Guids come with a string form alongside, such as
 * ModifiedBy with ModifiedByString and SourceApp with SourceAppString.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuditTrail : IReportInstanceResult
	{
		int ID { get; set; }

		Guid Guid { get; set; }

		DateTime ModificationTimestamp { get; set; }

		Guid ModifiedBy { get; set; }

		Guid SourceApp { get; set; }

		string Name { get; set; }

		string ModifiedByString { get; set; }

		string SourceAppString { get; set; }

		string Machine { get; set; }

		string SourceAppVersion { get; set; }

		Guid PropertyId { get; set; }

		string Value { get; set; }

		Guid TransactionId { get; set; }

		string FederationMachineName { get; set; }

		Guid FederationUserId { get; set; }

		string FederationUsername { get; set; }

		string ApplicationType { get; set; }

		string Type { get; set; }
	}
}
