using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Content file entity, with credentials and path used to open the file.
    /// </summary>
    public interface IContentFileEntity : IEntity
    {
        /// <summary>
        /// The password of the file.
        /// </summary>
        [Field("Password")]
        string Password { get; set; }

        /// <summary>
        /// Gets or sets the path of the file.
        /// </summary>
        [Field("Path")]
        string Path { get; set; }

        /// <summary>
        /// Gets the schema of the file.
        /// </summary>
        [Field("Schema")]
        string Schema { get; }

        /// <summary>
        /// Indicates if the viewer supports the editor.
        /// </summary>
        [Field("SupportsEditor")]
        bool SupportsEditor { get; set; }

        /// <summary>
        /// The name of the user.
        /// </summary>
        [Field("UserName")]
        string UserName { get; set; }

        /// <summary>
        /// Returns rule attributes that the caller may observe.
        /// </summary>
        Task<ObservableCollection<IRuleAttribute>> GetAttributesAsync();
        /// <summary>
        /// Adds a plate given as a field object. A null token means no cancellation.
        /// </summary>
        Task<IRestResponse> AddPlateAsync(IFieldObject value, CancellationToken? token = null);
        /// <summary>
        /// Gets the roles using this instance of the content file.
        /// </summary>
        /// <returns>A list of roles.</returns>
        Task<List<Guid>> GetRolesAsync();
    }
}
