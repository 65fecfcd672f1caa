/*
 * Exposes a cardholder group as a typed wrapper over the base Entity's field storage. Each
 * property reads and writes through GetField and SetField under the same key as its Field
 * attribute, so the two strings must stay identical. The three async methods fetch related
 * entities by calling GetGuidRelationAsync with a relation name, the key "Id", a flag and an
 * optional query filter. They return the results as an observable collection of IEntity.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System.Net.Http;
    using System.Web;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;

    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

    /// <summary>
    /// The "CardholderGroups" name here matches the one the parameterless constructor hands to the
    /// base class, which keeps the registered type and the entity's own type name in step.
    /// </summary>
    [EntityType("CardholderGroups", typeof(ICardholderGroupEntity), typeof(CardholderGroupEntity))]
    public class CardholderGroupEntity : Entity, ICardholderGroupEntity
    {
        [Field("AccessPermissionLevel")]
        public int AccessPermissionLevel { get { return GetField<int>("AccessPermissionLevel"); } set { SetField(value, "AccessPermissionLevel"); } }

        [Field("AntipassbackExemption")]
        public bool AntipassbackExemption { get { return GetField<bool>("AntipassbackExemption"); } set { SetField(value, "AntipassbackExemption"); } }

        [Field("AntipassbackExemptionIsInherited")]
        public bool AntipassbackExemptionIsInherited { get { return GetField<bool>("AntipassbackExemptionIsInherited"); } set { SetField(value, "AntipassbackExemptionIsInherited"); } }

        [Field("EmailAddress")]
        public string EmailAddress { get { return GetField("EmailAddress"); } set { SetField(value, "EmailAddress"); } }

        [Field("InheritAccessPermissionLevelFromParentGroup")]
        public bool InheritAccessPermissionLevelFromParentGroup { get { return GetField<bool>("InheritAccessPermissionLevelFromParentGroup"); } set { SetField(value, "InheritAccessPermissionLevelFromParentGroup"); } }

        [Field("IsVisitorGroup")]
        public bool IsVisitorGroup { get { return GetField<bool>("IsVisitorGroup"); } set { SetField(value, "IsVisitorGroup"); } }

        public CardholderGroupEntity() : base("CardholderGroups")
        {
        }

        /// <summary>
        /// Builds the wrapper around an existing entity instead of starting from a type name; the
        /// base constructor decides how the source's data is carried over.
        /// </summary>
        public CardholderGroupEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Gets the list of Access Point Rules this CardholderGroup contains using GUID.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null)
        {
            // This is the only one of the three relation calls that passes true as the third
            // argument; a null query is forwarded unchanged when the caller gives no filter.
            return this.GetGuidRelationAsync("AccessPointRules", "Id", true, query);
        }

        /// <summary>
        /// Gets the list of Card Holder Groups (Subgroups) this CardholderGroup contains using GUID.
        /// </summary>
        [FieldValidFlags(EntityFlags.FullSubItems)]
        public Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null)
        {
            // Alone among the relation methods, this one carries the FullSubItems valid flag, and
            // it reads the "Cardholdergroups" relation spelled exactly as written here.
            return this.GetGuidRelationAsync("Cardholdergroups", "Id", false, query);
        }

        /// <summary>
        /// Gets the list of Cardholders this CardholderGroup contains using GUID.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
            return this.GetGuidRelationAsync("Members", "Id", false, query);
        }
    }
}
