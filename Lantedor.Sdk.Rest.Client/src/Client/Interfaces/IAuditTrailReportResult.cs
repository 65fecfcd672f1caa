/*
 * A report result that exposes its audit trail rows as a getter-only list.
 */
using System.Collections.Generic;
using System.Security.AccessControl;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuditTrailReportResult : IReportResult
	{
		List<IAuditTrail> AuditTrails { get; }
	}
}
