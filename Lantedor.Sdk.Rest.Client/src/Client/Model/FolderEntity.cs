namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;

    /// <summary>
    /// Represents a Folder <see cref="Entity" /> of relations.
    /// </summary>
    /// <seealso cref="Entity" />
    [EntityType("Folder", typeof(IFolderEntity), typeof(FolderEntity))]
    public class FolderEntity : Entity, IFolderEntity
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderEntity" /> class.
        /// </summary>
        public FolderEntity() : base("Folder")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderEntity" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public FolderEntity(IEntity source) : base(source)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            // Members are resolved as Guid relations keyed by this folder's Id, with the flag
            // passed as false and the optional filter forwarded.
            return GetGuidRelationAsync("Members", nameof(Id), false, query);
        }

        #endregion
    }
}
