/*
 * Audit trail report query whose list filters are getter-only, so callers add to them in place,
 * while nullable options stay null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuditTrailsReport : IBaseReport
	{
		List<string> Applications { get; }

		bool? DeleteEntitiesOnly { get; set; }

		List<Guid> Entities { get; }

		int? TopResult { get; set; }

		List<Guid> Users { get; }
	}
}
