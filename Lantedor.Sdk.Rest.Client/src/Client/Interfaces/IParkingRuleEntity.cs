using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a parking rule entity.
    /// </summary>
    public interface IParkingRuleEntity : IEntity
    {
        /// <summary>
        /// How long after expiry should the officer wait before proceeding with enforcement
        /// </summary>
        [Field(nameof(ConvenienceTime))]
        TimeSpan ConvenienceTime { get; set; }

        /// <summary>
        /// All parking spaces will use this as their default expiration delay
        /// </summary>
        [Field(nameof(DefaultExpirationDelay))]
        TimeSpan DefaultExpirationDelay { get; set; }

        /// <summary>
        /// Amount of time after which no more new parking sessions are allowed
        /// </summary>
        [Field(nameof(GracePeriod))]
        TimeSpan GracePeriod { get; set; }

        /// <summary>
        /// Establishes whether syncing should be enabled for parking zones on this rule
        /// </summary>
        [Field(nameof(PayByPlateSyncSupport))]
        bool PayByPlateSyncSupport { get; set; }

        /// <summary>
        /// Permit associated with the parking rule
        /// </summary>
        [Field(nameof(Permit))]
        Guid Permit { get; set; }

        /// <summary>
        /// Returns the parking zones associated to this parking rule. The query is optional and
        /// defaults to null, so callers may leave it out; when given, it filters the result. The
        /// awaited collection is nullable, so callers must check for null before enumerating the
        /// zones.
        /// </summary>
        Task<ObservableCollection<IEntity>?> GetParkingZonesAsync(IQueryFilter? query = null);
    }
}
