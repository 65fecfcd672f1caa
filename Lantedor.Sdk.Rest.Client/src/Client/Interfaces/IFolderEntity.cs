/*
 * Extends IEntity with async member retrieval, where the IQueryFilter argument defaults to null.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IFolderEntity : IEntity
    {
        Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);
    }
}
