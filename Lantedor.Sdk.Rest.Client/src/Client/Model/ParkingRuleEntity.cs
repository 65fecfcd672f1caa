using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access parking rules.
    /// </summary>
    [EntityType("ParkingRules", typeof(IParkingRuleEntity), typeof(ParkingRuleEntity))]
    public class ParkingRuleEntity : Entity, IParkingRuleEntity
    {
        #region Properties
        /// <summary>
        /// Period of time right after the expiration of the parking time during which vehicles are not considered to be violating.
        /// If the parking time plus this time is missed, then the vehicle is in violation, unless it has an active grace period.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("ConvenienceTime")]
        public TimeSpan ConvenienceTime
        {
            // The setter only stores the value locally through SetField; nothing in this class
            // sends it to the server.
            get { return GetField<TimeSpan>("ConvenienceTime"); }
            set { SetField(value, "ConvenienceTime"); }
        }

        /// <summary>
        /// Default parking expiration delay. Once the delay is exceeded, the violation condition is met according to the selected enforcement type.
        /// If the time exceeded is less than the predefined convenience time, then the violation is considered as a warning.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("DefaultExpirationDelay")]
        public TimeSpan DefaultExpirationDelay
        {
            // Per the summary, an overrun of DefaultExpirationDelay that stays below
            // ConvenienceTime counts as a warning, so the two values are read together and
            // changing one shifts where a warning becomes a violation.
            get { return GetField<TimeSpan>("DefaultExpirationDelay"); }
            set { SetField(value, "DefaultExpirationDelay"); }
        }

        /// <summary>
        /// The grace time of the parking rule is defined as a time zone to indicate how long vehicles could be idle in a parking zone.
        /// Once these idling limits are reached, vehicles are considered as parking violations.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("GracePeriod")]
        public TimeSpan GracePeriod
        {
            get { return GetField<TimeSpan>("GracePeriod"); }
            set { SetField(value, "GracePeriod"); }
        }

        /// <summary>
        /// Indicates whether the rule applies on zones that are integrated with a PayByPlate lot. It is set to false by default.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("PayByPlateSyncSupport")]
        public bool PayByPlateSyncSupport
        {
            // The summary gives false as the default; GetField<bool> on a field that was never
            // loaded may also come back false, so false alone cannot tell "unset" apart from
            // "disabled".
            get { return GetField<bool>("PayByPlateSyncSupport"); }
            set { SetField(value, "PayByPlateSyncSupport"); }
        }

        /// <summary>
        /// The Guid of the permit associated with the parking rule.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("Permit")]
        public Guid Permit
        {
            // Guid.Empty here can mean either that no permit is linked or that the field was never
            // loaded.
            get { return GetField<Guid>("Permit"); }
            set { SetField(value, "Permit"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="ParkingRuleEntity"/> class.
        /// </summary>
        public ParkingRuleEntity() : base("ParkingRules") { }

        /// <summary>
        /// Creates a new instance of the <see cref="ParkingRuleEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public ParkingRuleEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the collection of parking zones.
        /// </summary>
        /// <param name="query">The <see cref="IQueryFilter"/>.</param>
        /// <returns>An <see cref="ObservableCollection{IEntity}"/> or null if there is nothing related</returns>
        public Task<ObservableCollection<IEntity>> GetParkingZonesAsync(IQueryFilter query = null)
        {
            // The true argument and the "Id" key are passed unchanged to GetGuidRelationAsync; per
            // the summary the result is null, not empty, when nothing is related.
            return GetGuidRelationAsync("ParkingZones", "Id", true, query);
        }

        #endregion
    }
}
