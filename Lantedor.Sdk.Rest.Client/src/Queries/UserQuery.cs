/*
 * Extends the entity search for v2/Entities/Users with first-name and last-name filters and their
 * ordering values, appended after every EntityQuery parameter.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class UserQuery : EntityQuery, IUserQuery
    {
        #region Interface IUserQuery

        #region Properties

        public string FirstName { get; set; }

        public string FirstNameOrder { get; set; }

        public string LastName { get; set; }

        public string LastNameOrder { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public UserQuery() : base("v2/Entities/Users") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
            // Each name is followed by its ordering value, so the string ends FirstName,
            // FirstNameOrder, LastName, LastNameOrder, after EntityQuery's Name and NameOrder.
            QueryHelper.BuildElem(ref query, nameof(FirstName), FirstName);
            QueryHelper.BuildElem(ref query, nameof(FirstNameOrder), FirstNameOrder);
            QueryHelper.BuildElem(ref query, nameof(LastName), LastName);
            QueryHelper.BuildElem(ref query, nameof(LastNameOrder), LastNameOrder);
        }
    }
}
