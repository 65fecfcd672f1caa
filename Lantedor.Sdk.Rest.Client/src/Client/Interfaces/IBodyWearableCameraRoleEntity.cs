/*
 * A body wearable camera role with four settable properties, each tagged with a same-named Field
 * attribute, plus asynchronous reads of its associated archivers, camera stations and wearable
 * cameras. Only the archiver lookup takes an optional query filter.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.ObjectModel;
using System.Security.AccessControl;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IBodyWearableCameraRoleEntity : IRoleEntity
	{
		[Field("EnableMultiAgents")]
		bool EnableMultiAgents { get; set; }

		[Field("RestServerPort")]
		ushort RestServerPort { get; set; }

		[Field("UseHttps")]
		bool UseHttps { get; set; }

		[Field("UsePublicAddress")]
		bool UsePublicAddress { get; set; }

		Task<ObservableCollection<IEntity>> GetAssociatedArchiversAsync(IQueryFilter query = null);

		Task<ObservableCollection<IStation>> GetCameraStationsAsync();

		Task<ObservableCollection<IWearableCamera>> GetWearableCamerasAsync();
	}
}
