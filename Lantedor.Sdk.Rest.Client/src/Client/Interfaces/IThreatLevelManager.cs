/*
 * Entity manager whose only declared call, flagged 4194304u, fetches active threat levels as an
 * ObservableCollection.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    public interface IThreatLevelManager : IEntityManager
    {
        [FieldValidFlags(4194304u)]
        Task<ObservableCollection<IActiveThreatLevel>> GetActiveThreatLevelsAsync();
    }
}
