using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Cardholder group entity. Unlike ICardholderEntity, its properties carry no FieldValidFlags.
    /// </summary>
    public interface ICardholderGroupEntity : IEntity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the access permission level.
        /// </summary>
        /// <value>The access permission level.</value>
        [Field("AccessPermissionLevel")]
        int AccessPermissionLevel { get; set; }

        /// <summary>
        /// Gets or sets the property that informs that the cardholders that belongs to this group are exempt from the anti-passback condition.
        /// </summary>
        /// <value><c>true</c> if the exemption is set for anti-passback; otherwise, <c>false</c>.</value>
        [Field("AntipassbackExemption")]
        bool AntipassbackExemption { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the antipassback exemption is inherited.
        /// </summary>
        /// <value><c>true</c> if the antipassback exemption is inherited; otherwise, <c>false</c>.</value>
        [Field("AntipassbackExemptionIsInherited")]
        bool AntipassbackExemptionIsInherited { get; set; }

        /// <summary>
        /// Gets or sets the cardholder group's email address.
        /// </summary>
        /// <value>The email address.</value>
        [Field("EmailAddress")]
        string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the property that informs if a cardholder group is using the access permission level from the parent.
        /// </summary>
        /// <value><c>true</c> if <see cref="Client.Interfaces.ICardholderGroupEntity"/> is inherits the access permission level from the parent group; otherwise, <c>false</c>.</value>
        [Field("InheritAccessPermissionLevelFromParentGroup")]
        bool InheritAccessPermissionLevelFromParentGroup { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the cardholders of this group are visitors.
        /// </summary>
        /// <value><c>true</c> if the visitors; otherwise, <c>false</c>.</value>
        [Field("IsVisitorGroup")]
        bool IsVisitorGroup { get; set; }

        #endregion Properties

        #region Reverse Query

        /// <summary>
        /// Carries no FieldValidFlags, unlike the cardholder version of this method.
        /// </summary>
        Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets a list of the cardholder groups that contains this cardholder group.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns>A task that represents the asynchronous get operation. The task result contains a list of the cardholder groups.</returns>
        [FieldValidFlags(Entity.EntityValidFlags.Listing)]
        Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets a list of the cardholders that are members of this cardholder group.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns>A task that represents the asynchronous get operation. The task result contains a list of the cardholders.</returns>
        Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

        #endregion Reverse Query
    }
}
