using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// AccessPointSide, AccessPointType and Parent have no setter, so they are only filled from
    /// loaded data.
    /// </summary>
    [EntityType("AccessPoints", typeof(IAccessPointEntity), typeof(AccessPointEntity))]
    public class AccessPointEntity : Entity, IAccessPointEntity
    {
        /// <summary>
        /// The access point side.
        /// </summary>
        [Field(Constants.AccessPointSide), FieldValidFlags(FieldValidFlags.ExtendedInfoLoaded)]
        public string AccessPointSide
        {
            get => GetField();
        }

        /// <summary>
        /// The access point type.
        /// </summary>
        [Field(Constants.AccessPointType)]
        public string AccessPointType
        {
            get => GetField();
        }

        /// <summary>
        /// The access point device state.
        /// </summary>
        [Field(Constants.DeviceState), FieldValidFlags(FieldValidFlags.ExtendedInfoLoaded)]
        public string DeviceState
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// The parent of the access point.
        /// </summary>
        [Field(Constants.Parent), FieldValidFlags(FieldValidFlags.NotGettable)]
        public Guid Parent
        {
            get => GetField<Guid>();
        }

        /// <summary>
        /// Indicates if two-man rule is enabled.
        /// </summary>
        [Field(Constants.TwoManRuleEnabled), FieldValidFlags(FieldValidFlags.ExtendedInfoLoaded)]
        public bool TwoManRuleEnabled
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public AccessPointEntity() : base("AccessPoints")
        {
        }

        public AccessPointEntity(IEntity source) : base(source)
        {
        }

        #region Relations

        /// <summary>
        /// Retrieve the data for the property <c>Cameras</c>.
        /// </summary>
        [FieldValidFlags(FieldValidFlags.ExtendedInfoLoaded)]
        public Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync(Constants.Cameras, "Id", false, query);
        }

        #endregion
    }
}
