/*
 * Field object with row and column counts, per-row and per-column span lists, and a Name.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System.Collections.Generic;

    public interface ITilePattern : IFieldObject
    {
        int Columns { get; set; }

        IList<int> ColumnSpans { get; set; }

        string Name { get; set; }

        int Rows { get; set; }

        IList<int> RowSpans { get; set; }
    }
}
