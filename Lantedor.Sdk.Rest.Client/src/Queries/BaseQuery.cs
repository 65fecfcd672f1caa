namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System.Text;

    /// <summary>
    /// Base class for querying entities.
    /// </summary>
    public class BaseQuery
    {
        #region Public Properties

        /// <summary>
        /// The query this query inherits from.
        /// </summary>        
        public string BaseQueryString { get; private set; }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Base Constructor.
        /// </summary>
        /// <param name="baseQuery">This query's REST counterpart</param>
        public BaseQuery(string baseQuery)
        {
            BaseQueryString = baseQuery;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public virtual void BuildQuery(ref StringBuilder query)
        {
            // Writes the route and a trailing '?'; derived classes append their parameters after
            // it, so this must come first.
            query.Append($"{BaseQueryString}?");
        }

        /// <summary>
        /// Does operations required to be executed before the query is built.
        /// </summary>
        public virtual void PrepareQuery()
        {
        }

        /// <summary>
        /// Builds the query string from this object
        /// </summary>
        /// <param name="fields">The fields to query for.</param>
        /// <returns>The built query from this object</returns>
        public string BuildQueryString(FieldList fields)
        {
            StringBuilder query = new StringBuilder();
            // A null field list means all fields, "*".
            if (fields == null)
            {
                fields = new FieldList("*");
            }            

            // Writes the route and filter properties through BuildQuery, then appends Fields.
            BuildQuery(ref query);
            if (query[query.Length - 1] != '?')
            {
                query.Append('&');
            }
            query.Append($"Fields={fields.ToString()}");            
            return query.ToString();
        }

        #endregion Public Methods
    }
}
