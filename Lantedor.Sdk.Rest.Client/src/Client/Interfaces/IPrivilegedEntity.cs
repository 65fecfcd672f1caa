using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// A user is a generic term that covers all types of users in Security Center including security personnel and non-operator visitors and contractors.
	/// </summary>
	public interface IPrivilegedEntity : IEntity
	{
		/// <summary>
		/// Max Archive Viewing Limitation(Alarms, Video)
		/// </summary>
		[Field("ArchiveViewingLimitation")]
		[FieldValidFlags(FieldPermission.Create)]
		TimeSpan ArchiveViewingLimitation { get; set; }
		/// <summary>
		/// Auto logoff duration
		/// </summary>
		[Field("AutoLogOffDuration")]
		[FieldValidFlags(FieldPermission.Update)]
		TimeSpan AutoLogOffDuration { get; set; }
		/// <summary>
		/// Auto logoff duration in minutes
		/// </summary>
		[Field("AutoLogOffDurationInMinutes")]
		[FieldValidFlags(FieldPermission.Update)]
		int AutoLogOffDurationInMinutes { get; set; }
		/// <summary>
		/// Domain Entity
		/// </summary>
		[Field("Domain")]
		string Domain { get; set; }
		/// <summary>
		/// Email Address
		/// </summary>
		[Field("EmailAddress")]
		[FieldValidFlags(FieldPermission.Update)]
		string EmailAddress { get; set; }
		/// <summary>
		/// Inherit archive viewing limitation from user group
		/// </summary>
		[Field("InheritArchiveViewingLimitationFromUserGroup")]
		[FieldValidFlags(FieldPermission.Create)]
		bool InheritArchiveViewingLimitationFromUserGroup { get; set; }
		/// <summary>
		/// Inherit burning configuration from user group
		/// </summary>
		[Field("InheritUserBurningConfigurationFromUserGroup")]
		[FieldValidFlags(FieldPermission.Create)]
		bool InheritUserBurningConfigurationFromUserGroup { get; set; }
		/// <summary>
		/// Is the user an administrator
		/// </summary>
		[Field("IsAdministrator")]
		bool IsAdministrator { get; }


		/// <summary>
		/// Is auto logoff inherited
		/// </summary>
		[Field("IsAutoLogOffInherited")]
		[FieldValidFlags(FieldPermission.Update)]
		bool IsAutoLogOffInherited { get; set; }


		/// <summary>
		/// Is security level inherited
		/// </summary>
		[Field("IsSecurityLevelInherited")]
		[FieldValidFlags(FieldPermission.Update)]
		bool IsSecurityLevelInherited { get; set; }
		/// <summary>
		/// Qualified name
		/// </summary>
		[Field("QualifiedName")]
		string QualifiedName { get; }
		/// <summary>
		/// Security level
		/// </summary>
		[Field("SecurityLevel")]
		[FieldValidFlags(FieldPermission.Update)]
		byte SecurityLevel { get; set; }
		/// <summary>
		/// Checks if the user has licensed privilege
		/// </summary>
		Task<bool> IsLicenseSupportPrivilegeAsync(Guid privilege, CancellationToken? token = null);
		/// <summary>
		/// Is Privilege Granted
		/// </summary>
		Task<bool> IsPrivilegeGrantedAsync(Guid privilege, Guid entity, CancellationToken? token = null);
		/// <summary>
		/// Get the partition administrators
		/// </summary>
		[FieldValidFlags(FieldPermission.Update)]
		Task<ObservableCollection<IEntity>> GetPartitionAdminsAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the partition exceptions
		/// </summary>
		[FieldValidFlags(FieldPermission.Update)]
		Task<ObservableCollection<IEntity>> GetPartitionExceptionsAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the partition user access
		/// </summary>
		[FieldValidFlags(FieldPermission.ReadAccess)]
		Task<ObservableCollection<IEntity>> GetPartitionUserAccessAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the privileges
		/// </summary>
		[FieldValidFlags(FieldPermission.Update)]
		Task<ObservableCollection<IPrivilege>> GetPrivilegesAsync();
		/// <summary>
		/// Get the PTZ priorities for the user
		/// </summary>
		[FieldValidFlags(FieldPermission.Create)]
		Task<ObservableCollection<IPtzPriority>> GetPtzPrioritiesAsync();
		/// <summary>
		/// Get the PTZ priorities for the user including the PTZ priorities of his usergroups
		/// </summary>
		[FieldValidFlags(FieldPermission.Create)]
		Task<ObservableCollection<IPtzPriority>> GetPtzPrioritiesRecursiveAsync();
		/// <summary>
		/// Get the related alarms
		/// </summary>
		[FieldValidFlags(FieldPermission.RelatedDeletion)]
		Task<ObservableCollection<IEntity>> GetRelatedAlarmsAsync(IQueryFilter query = null);
		/// <summary>
		/// Get the entities that can control the camera
		/// </summary>
		[FieldValidFlags(FieldPermission.Create)]
		Task<ObservableCollection<IEntity>> GetRemoteControllableAsync(IQueryFilter query = null);
		/// <summary>
		/// SendMessageAsync
		/// </summary>
		Task<IRestResponse> SendMessageAsync(string message, int? timeoutDuration, CancellationToken? token = null);
		/// <summary>
		/// Get the user burning configuration
		/// </summary>
		[FieldValidFlags(FieldPermission.Create)]
		Task<IUserBurningConfiguration> GetUserBurningConfigurationAsync();
		/// <summary>
		/// Get the parent user groups
		/// </summary>
		[FieldValidFlags(FieldPermission.Read)]
		Task<ObservableCollection<IEntity>> GetUsergroupsAsync(IQueryFilter query = null);
		/// <summary>
		/// Return all the parents of this user in up to 3-4 calls rather than 2^N recursive parentUsergroups calls.
		///
		///	Note: this will return the same users many times (once per usergroup it is
		/// in, appropriately filtered if the query is).
		///
		///	If you plan to use this method, it is preferable to use relative query syntax
		///	instead of absolute since the absolute may lead to issues when lantedor tree structure will changes.
		/// </summary>
		Task<ObservableCollection<IEntity>> GetUsergroupsRecursiveAsync(IQueryFilter query = null);
	}
}
