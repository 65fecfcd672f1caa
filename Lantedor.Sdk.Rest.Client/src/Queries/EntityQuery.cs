/*
 * Holds the filters for an entity search and writes them into a query string, with a default path
 * of v2/Entities that derived queries replace through the string constructor. BuildQuery first
 * normalizes Fields through PrepareQuery, lets BaseQuery write its part, then appends each filter
 * through QueryHelper in a fixed order. Derived queries call base.BuildQuery before appending
 * their own filters, so their parameters follow these. Collection properties start empty and have
 * protected setters, so callers fill the existing instances rather than replacing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class EntityQuery : BaseQuery, IEntityQuery
    {
        #region Interface IEntityQuery

        #region Properties

        public string CustomFieldValues { get; set; }

        public List<Guid> CustomEntityTypes { get; protected set; } = new List<Guid>();

        public bool? DisplayHiddenFromUI { get; set; }

        public List<Guid> EntityOwnerTypes { get; protected set; } = new List<Guid>();

        public Dictionary<string, IList<string>> EntitySubTypes { get; protected set; } = new Dictionary<string, IList<string>>();

        public List<string> EntityTypes { get; protected set; } = new List<string>();

        public List<Guid> ExcludedGuids { get; protected set; } = new List<Guid>();

        public string FederatedState { get; set; }

        public List<string> Fields { get; protected set; } = new List<string>();

        public List<Guid> Guids { get; protected set; } = new List<Guid>();

        public List<Guid> IncludedGuids { get; protected set; } = new List<Guid>();

        public int? LogicalId { get; set; }

        public string Name { get; set; }

        public string NameOrder { get; set; }

        public int? Page { get; set; }

        public int? PageSize { get; set; }

        public Guid? Role { get; set; }

        public List<Guid> RoleTypeIds { get; protected set; } = new List<Guid>();

        public List<string> RunningStates { get; protected set; } = new List<string>();

        public string ValidFlags { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public EntityQuery() : base("v2/Entities") { }

        /// <summary>
        /// Lets a derived query send the same filter set to another endpoint path, e.g.
        /// v2/Entities/Users.
        /// </summary>
        public EntityQuery(string baseQuery) : base(baseQuery) { }

        public override void BuildQuery(ref StringBuilder query)
        {
            // Normalizing before base.BuildQuery means the Fields written below is the rebuilt
            // list; when a derived class already called PrepareQuery, this runs it again on the
            // normalized list.
            PrepareQuery();
            base.BuildQuery(ref query);

            // The order of these calls sets the order of the parameters in the string.
            QueryHelper.BuildElem(ref query, nameof(ValidFlags), ValidFlags);
            QueryHelper.BuildElemList(ref query, nameof(Fields), Fields);
            QueryHelper.BuildElem(ref query, nameof(Name), Name);
            QueryHelper.BuildElem(ref query, nameof(NameOrder), NameOrder);
            QueryHelper.BuildElemList(ref query, nameof(Guids), Guids);
            QueryHelper.BuildElemList(ref query, nameof(EntityTypes), EntityTypes);
            // EntitySubTypes maps one key to several values, so it goes through the dictionary
            // builder rather than the list builder.
            QueryHelper.BuildElemDictionary(ref query, nameof(EntitySubTypes), EntitySubTypes);
            QueryHelper.BuildElemList(ref query, nameof(RoleTypeIds), RoleTypeIds);
            QueryHelper.BuildElemList(ref query, nameof(CustomEntityTypes), CustomEntityTypes);
            QueryHelper.BuildNullableElem(ref query, nameof(Page), Page);
            QueryHelper.BuildNullableElem(ref query, nameof(PageSize), PageSize);
            QueryHelper.BuildNullableElem(ref query, nameof(LogicalId), LogicalId);
            QueryHelper.BuildNullableElem(ref query, nameof(DisplayHiddenFromUI), DisplayHiddenFromUI);
            QueryHelper.BuildElem(ref query, nameof(FederatedState), FederatedState);
            QueryHelper.BuildNullableElem(ref query, nameof(Role), Role);
            QueryHelper.BuildElem(ref query, nameof(CustomFieldValues), CustomFieldValues);
            QueryHelper.BuildElemList(ref query, nameof(RunningStates), RunningStates);
            QueryHelper.BuildElemList(ref query, nameof(ExcludedGuids), ExcludedGuids);
            QueryHelper.BuildElemList(ref query, nameof(IncludedGuids), IncludedGuids);
            QueryHelper.BuildElemList(ref query, nameof(EntityOwnerTypes), EntityOwnerTypes);
        }

        /// <summary>
        /// Rebuilds Fields from a FieldList, replacing the list instance, so references to the old
        /// Fields list held elsewhere are no longer updated. A missing list, like an empty one,
        /// becomes every field.
        /// </summary>
        public override void PrepareQuery()
        {
            // The null-conditional lets a Fields set to null through the protected setter reach
            // FieldList as a null array.
            var lst = new FieldList(Fields?.ToArray());
            Fields = new List<string>(lst.Fields);
        }

        /// <summary>
        /// Copies the FieldList's entries into the existing Fields instance, so outside references
        /// to it stay current; the next BuildQuery still rebuilds the list from these values
        /// through PrepareQuery.
        /// </summary>
        public void SetFields(FieldList lst)
        {
            Fields.Clear();
            lst.Fields.ForEach(x => Fields.Add(x));
        }
    }
}
