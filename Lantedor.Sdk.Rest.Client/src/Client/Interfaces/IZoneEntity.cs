using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties and methods available to a zone entity.
	/// </summary>
	public interface IZoneEntity : IEntity
	{
		/// <summary>
		/// Gets or sets the unique identifier of the access control unit to which the zone belongs.
		/// Writing requires one of the following AddZone or EditZone Operational Rights.
		/// </summary>
		[Field("AccessControlUnit")]
		[FieldValidFlags(2u)]
		System.Guid AccessControlUnit { get; set; }

		/// <summary>
		/// Gets or sets the delay before the zone is armed, in seconds.
		/// Writing requires the "EditZone" Operational Right.
		/// </summary>
		[Field("ArmingDelay")]
		[FieldValidFlags(2u)]
		System.TimeSpan ArmingDelay { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the arming delay is enabled.
		/// </summary>
		[Field("ArmingDelayOn")]
		[FieldValidFlags(2u)]
		bool ArmingDelayOn { get; set; }

		/// <summary>
		/// Gets the arming state of the zone.
		/// Arming state values include Disarmed, Armed, WaitingForSystemReady, WaitingForSensorsReady, Arming, Liveness or Unknown.
		/// </summary>
		[Field("ArmingState")]
		[FieldValidFlags(1024u)]
		string ArmingState { get; }

		/// <summary>
		/// Gets the state of the zone.
		/// Possible values are Normal or InAlarm.
		/// </summary>
		[Field("ZoneState")]
		[FieldValidFlags(1024u)]
		string ZoneState { get; }

		/// <summary>
		/// Gets or sets the type of the zone.
		/// Zone types include Burglary, Fire, EmergencyOperations, Environmental, Medical, TwentyFourHour, AC, Auxiliary or NotUsed.
		/// Writing requires the "EditZone" Operational Right.
		/// </summary>
		[Field("ZoneType")]
		[FieldValidFlags(1u)]
		string ZoneType { get; set; }


		/// <summary>
		/// Activates the arm state of a zone. (Requires the "ArmZone" operational right)
		/// </summary>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to stop the request.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		/// <exception cref="T:System.Threading.Tasks.TaskCanceledException">Thrown when the request is stopped by the token.</exception>
		/// <returns>A <see cref="Task">Task</see> containing <see cref="IRestResponse">IRestResponse</see> type.</returns>
		Task<IRestResponse> ArmZoneAsync(CancellationToken? token = null);

		/// <summary>
		/// Gets a list containing all sensors in a zone.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the device request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(4u)]
		Task<ObservableCollection<Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity>> GetDevicesAsync(Lantedor.Sdk.Rest.Client.Client.Interfaces.IQueryFilter query = null);

		/// <summary>
		/// Deactivates the arm state of a zone. (Requires the "DisarmZone" operational right)
		/// </summary>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to stop the request.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		/// <exception cref="T:System.Threading.Tasks.TaskCanceledException">Thrown when the request is stopped by the token.</exception>
		/// <returns>A <see cref="Task">Task</see> containing <see cref="IRestResponse">IRestResponse</see> type.</returns>
		Task<IRestResponse> DisarmZoneAsync(CancellationToken? token = null);

		/// <summary>
		/// Gets a list of all members of the given custom zone.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the members request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(524288u)]
		Task<ObservableCollection<Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity>> GetMembersAsync(Lantedor.Sdk.Rest.Client.Client.Interfaces.IQueryFilter query = null);
	}
}
