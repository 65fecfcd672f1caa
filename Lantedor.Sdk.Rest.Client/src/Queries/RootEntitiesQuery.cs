/*
 * Holds the paging, visibility, partition and field filters shared by the root-entities endpoints,
 * and writes them into a query string after BaseQuery's part. The parameterless constructor
 * targets v2/RootEntities. Derived queries pass their own path and append their filters after
 * calling base.BuildQuery.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class RootEntitiesQuery : BaseQuery, IRootEntitiesQuery
    {
        #region Interface IRootEntitiesQuery

        #region Properties

        public bool? DisplayHiddenFromUI { get; set; }

        public string FederatedState { get; set; }

        public List<string> Fields { get; protected set; } = new List<string>();

        public int? Page { get; set; }

        public int? PageSize { get; set; }

        public Guid? SpecificPartition { get; set; }

        public string ValidFlags { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public RootEntitiesQuery() : base("v2/RootEntities") { }

        public RootEntitiesQuery(string baseQuery) : base(baseQuery) { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();

            base.BuildQuery(ref query);
            // Unlike in EntityQuery, Fields goes last here, after the paging and partition
            // parameters.
            QueryHelper.BuildElem(ref query, nameof(ValidFlags), ValidFlags);
            QueryHelper.BuildNullableElem(ref query, nameof(Page), Page);
            QueryHelper.BuildNullableElem(ref query, nameof(SpecificPartition), SpecificPartition);
            QueryHelper.BuildNullableElem(ref query, nameof(PageSize), PageSize);
            QueryHelper.BuildNullableElem(ref query, nameof(DisplayHiddenFromUI), DisplayHiddenFromUI);
            QueryHelper.BuildElem(ref query, nameof(FederatedState), FederatedState);
            QueryHelper.BuildElemList(ref query, nameof(Fields), Fields);
        }

        public override void PrepareQuery()
        {
            // Fields is read without a null check and then replaced by a new list built from the
            // FieldList, so any reference to the earlier list no longer follows it.
            var lst = new FieldList(Fields.ToArray());
            Fields = new List<string>(lst.Fields);
        }

        /// <summary>
        /// Keeps the Fields instance and refills it in place; the values still pass through
        /// PrepareQuery on the next build.
        /// </summary>
        public void SetFields(FieldList lst)
        {
            Fields.Clear();
            lst.Fields.ForEach(x => Fields.Add(x));
        }
    }
}
