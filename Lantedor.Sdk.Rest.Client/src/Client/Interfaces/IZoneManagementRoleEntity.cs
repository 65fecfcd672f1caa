using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Zone management role settings. KeepHistory controls whether activity logs are stored, and
	/// LogRetentionDays sets how long they are kept.
	/// </summary>
	public interface IZoneManagementRoleEntity : IRoleEntity
	{
		/// <summary>
		/// Gets or sets a value indicating whether the role stores the logs in the access control database.
		/// </summary>
		[Field("KeepHistory")]
		bool KeepHistory { get; set; }

		/// <summary>
		/// Gets or sets the number of days to keep the access control activities in the database.
		/// </summary>
		[Field("LogRetentionDays")]
		long LogRetentionDays { get; set; }

	}
}
