/*
 * Holds a field selection for a query and renders it as query-string text. Both constructors fill
 * Fields from a FieldList and fall back to just "Id" when given nothing. ToString runs the
 * inherited BuildQuery and keeps only the text after the first '?'.
 */
using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;

namespace Lantedor.Sdk.Rest.Client.Client.Queries;

public class QueryFilter : EntityQuery, IQueryFilter
{
    public QueryFilter(string columns)
    {
        if (!string.IsNullOrEmpty(columns))
        {
            this.Fields = new List<string>(new FieldList(columns)
                .Fields);
        }
        else
        {
            // A null or empty column string selects only "Id", so Fields is never left empty.
            this.Fields = new List<string>(new FieldList("Id").Fields);
        }
    }

    public QueryFilter(params string[] columns)
    {
        if (columns.Length > 0)
        {
            this.Fields = new List<string>(new FieldList(columns)
                .Fields);
        }
        else
        {
            this.Fields = new List<string>(new FieldList("Id").Fields);
        }
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        BuildQuery(ref sb);

        string query = sb.ToString();
        // Drops everything before the first '?'. For example, "x?a=1" becomes "?a=1" here, and
        // then "a=1" after the trim below.
        query = query.Substring(query.IndexOf('?'));
        query = query.TrimStart('?');
        return query;
    }
}
