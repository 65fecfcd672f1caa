/*
 * Maps an access rule entity of type "AccessRules" onto typed properties. Each property reads and
 * writes a named field through the Entity base's GetField and SetField, using the same name its
 * Field attribute declares. Three methods fetch related entity collections by Id through
 * GetGuidRelationAsync, and each takes an optional query filter.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("AccessRules", typeof(IAccessPointRuleEntity), typeof(AccessPointRuleEntity))]
    public class AccessPointRuleEntity : Entity, IAccessPointRuleEntity
    {
        /// <summary>
        /// A new rule gets the entity type name "AccessRules", which matches the name in the
        /// EntityType attribute; the second constructor builds the rule from an existing IEntity
        /// instead.
        /// </summary>
        public AccessPointRuleEntity()
            : base("AccessRules")
        { }

        public AccessPointRuleEntity(IEntity source)
            : base(source)
        { }

        [Field(nameof(AccessPointRuleType))]
        public string AccessPointRuleType
        {
            get { return GetField(); }
            // String fields pass named arguments to SetField, while the value-typed fields below
            // pass value and name positionally.
            set { SetField(newValue: value, propertyName: nameof(AccessPointRuleType)); }
        }

        [Field(nameof(DefaultRule))]
        public bool DefaultRule
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(DefaultRule)); }
        }

        [Field(nameof(EndTime))]
        public DateTime EndTime
        {
            get { return GetField<DateTime>(); }
            set { SetField(value, nameof(EndTime)); }
        }

        [Field(nameof(Positive))]
        public bool Positive
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(Positive)); }
        }

        [Field(nameof(Schedule))]
        public Guid Schedule
        {
            get { return GetField<Guid>(); }
            set { SetField(value, nameof(Schedule)); }
        }

        [Field(nameof(StartTime))]
        public DateTime StartTime
        {
            get { return GetField<DateTime>(); }
            set { SetField(value, nameof(StartTime)); }
        }
        
        /// <summary>
        /// The two access point lookups pass true as the third argument to GetGuidRelationAsync,
        /// while GetCardholdersAsync passes false; the query defaults to null when omitted.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetAccessPointGroupsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("AccessPointGroups", nameof(Id), true, query);
        
        public Task<ObservableCollection<IEntity>> GetAccessPointsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("AccessPoints", nameof(Id), true, query);
        
        public Task<ObservableCollection<IEntity>> GetCardholdersAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("Cardholders", nameof(Id), false, query);
    }
}
