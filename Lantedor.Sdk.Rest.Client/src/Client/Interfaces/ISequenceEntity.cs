using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface definition of rest Sequence entity.
    /// </summary>
    public interface ISequenceEntity : IEntity
    {
        
        #region Methods
        /// <summary>
        /// Retrieve the camera sequence's member list.
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<ISequenceMember>> GetSequenceMembersAsync();

        #endregion

    }
}
