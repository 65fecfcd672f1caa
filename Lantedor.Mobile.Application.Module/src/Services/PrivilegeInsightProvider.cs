/*
 * Lists the signed-in identity's granted privileges for an insight report, naming each one by the
 * public string constant of Privileges whose GUID value it matches, and falling back to numbered
 * placeholders when none match.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Standard.Client.Enumerations;
using Microsoft.Extensions.Logging;
using System.Reflection;

namespace Lantedor.Mobile.Application.Services
{
	internal sealed class PrivilegeInsightProvider : IInsightProvider
	{
		#region Fields

		private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
		private readonly ILogger _logger;

		#endregion Fields

		#region IInsight implementation

		public string Category => "Privileges";

		#endregion IInsight implementation

		#region Constructor

		public PrivilegeInsightProvider(
			IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
			ILogger<PrivilegeInsightProvider> logger)
		{
			_workspaceSecurityCenterClient = workspaceSecurityCenterClient;
			_logger = logger;
		}

		#endregion Constructor

		#region IInsight implementation

		public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
		{
			IEnumerable<Guid> privileges = _workspaceSecurityCenterClient.IdentityClaims?.GrantedPrivileges;

			Dictionary<string, string> insights = new Dictionary<string, string>();

			if (privileges != null)
			{
				try
				{
					// Only const string fields are taken; IsInitOnly excludes static readonly
					// fields.
					IEnumerable<FieldInfo> fields = typeof(Privileges).GetFields(
						BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.Static).Where(
						fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(string));

					foreach (FieldInfo fi in fields)
					{
						// A constant that does not parse as a GUID throws and ends the scan, but
						// matches already added are kept.
						if (privileges.Contains(Guid.Parse(fi.GetRawConstantValue().ToString())))
						{
							insights.Add(fi.Name, fi.GetRawConstantValue().ToString());
						}
					}
				}
				catch (Exception e)
				{
					_logger.LogError(e, "An error has occurred while listing privileges");
				}

				// Unmatched privileges are listed only when nothing matched; two such GUIDs give
				// keys Privilege1NameNotFound and Privilege2NameNotFound, with values wrapped in
				// braces.
				if (insights.Count == 0)
				{
					int i = 1;
					foreach (Guid privilege in privileges)
					{
						insights.Add($"Privilege{i}NameNotFound", $"{{{privilege}}}");
						++i;
					}
				}
			}

			return Task.FromResult<IReadOnlyDictionary<string, string>>(insights);
		}

		#endregion IInsight implementation
	}
}
