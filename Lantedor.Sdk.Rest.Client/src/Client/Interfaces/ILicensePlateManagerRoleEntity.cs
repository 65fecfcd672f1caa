using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// License Plate Manager (LPM) Role instances
    /// </summary>
    public interface ILicensePlateManagerRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Indicates the GUID of the archiver configured for iso-archive.
        /// </summary>
        [Field("ArchiverId")]
        Guid ArchiverId { get; set; }

        /// <summary>
        /// Indicates the number of days to keep the events in the LPM's database
        /// for iso-archive.
        /// </summary>
        [Field("EventRetentionInDays")]
        int EventRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep hit reference images that are
        /// matching against the hot-lists cached on the Client.
        /// </summary>
        [Field("HitImageRetentionInDays")]
        int HitImageRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the number of days to keep the hits in the LPM's database
        /// for iso-archive.
        /// </summary>
        [Field("HitRetentionInDays")]
        int HitRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the number of days to keep the occupancies in the LPM's
        /// database for iso-archive.
        /// </summary>
        [Field("OccupancyRetentionInDays")]
        int OccupancyRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the number of days to keep the LPR occupancy sessions
        /// in the License Plate Manager database.
        /// </summary>
        [Field("ParkingZoneDataRetentionInDays")]
        int ParkingZoneDataRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the number of days to keep the positions in the LPM's
        /// database for iso-archive.
        /// </summary>
        [Field("PositionRetentionInDays")]
        int PositionRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep read images.
        /// </summary>
        [Field("ReadImageRetentionInDays")]
        int ReadImageRetentionInDays { get; set; }

        /// <summary>
        /// Indicates the duration in days the engine hosted by the
        /// License Plate Manager will keep LPR reads.
        /// </summary>
        [Field("ReadRetentionInDays")]
        int ReadRetentionInDays { get; set; }

        /// <summary>
        /// Gets the association entities.
        /// </summary>
        /// <returns>ObservableCollection&lt;IEntity&gt;.</returns>
        Task<ObservableCollection<IEntity>> GetAssociationAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets the modules.
        /// </summary>
        /// <returns>ObservableCollection&lt;IModuleConfig&gt;.</returns>
        Task<ObservableCollection<IModuleConfig>> GetModulesAsync();
    }
}
