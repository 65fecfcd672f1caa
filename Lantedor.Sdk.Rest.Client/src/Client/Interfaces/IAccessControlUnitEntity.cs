using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an access control unit entity interface
    /// </summary>
    /// <seealso cref="IUnitEntity"/>
    public interface IAccessControlUnitEntity : IUnitEntity, ILocatableEntity, IFieldObject
    {
        /// <summary>
        /// Gets or sets the type of unit extension
        /// </summary>
        [Field("ExtensionType")]
        string ExtensionType { get; set; }

        /// <summary>
        /// Asynchronously gets the unit's doors
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        Task<ObservableCollection<IEntity>> GetDoorsAsync(IQueryFilter query = default);

        /// <summary>
        /// Asynchronously gets the unit's elevators
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        Task<ObservableCollection<IEntity>> GetElevatorsAsync(IQueryFilter query = default);

        /// <summary>
        /// Asynchronously gets the unit's interface modules
        /// </summary>
        /// <param name="query">Optional query criteria</param>
        /// <returns>Returns a collection of entities</returns>
        [FieldValidFlags(FieldValidFlag.Administration)]
        Task<ObservableCollection<IEntity>> GetInterfaceModulesAsync(IQueryFilter query = default);
    }
}
