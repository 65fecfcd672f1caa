/*
 * Models a unit of entity type "Units" that adds one read/write string field, ExtensionType, to
 * UnitEntity and exposes three async getters for related entities. Each getter hands the
 * relation's field name, the "Id" key, a flag and an optional query filter to the inherited
 * GetGuidRelationAsync, then returns its collection unchanged.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Queries;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("Units", typeof(IAccessControlUnitEntity), typeof(AccessControlUnitEntity))]
    public class AccessControlUnitEntity : UnitEntity, IAccessControlUnitEntity
    {
        /// <summary>
        /// Type of extension used for communication.
        /// </summary>
        [Field(Constants.ExtensionType)]
        public string ExtensionType
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Passes the "Units" type name to the base. The copy constructor below takes its data from
        /// an existing entity instead.
        /// </summary>
        public AccessControlUnitEntity() : base("Units")
        {
        }

        public AccessControlUnitEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Retrieve the data for the property <c>Doors</c>.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetDoorsAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync(Constants.Doors, "Id", true, query);
        }

        /// <summary>
        /// Retrieve the data for the property <c>Elevators</c>.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetElevatorsAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync(Constants.Elevators, "Id", true, query);
        }

        /// <summary>
        /// Retrieve the data for the property <c>InterfaceModules</c>.
        /// </summary>
        [FieldValidFlags(FieldValidFlags.AccessControlUnitOnly)]
        public Task<ObservableCollection<IEntity>> GetInterfaceModulesAsync(IQueryFilter? query = null)
        {
            // Unlike the door and elevator getters, this one passes false as the flag and names
            // the field with a literal rather than a constant.
            return GetGuidRelationAsync("InterfaceModules", "Id", false, query);
        }
    }
}
