using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Provides the query settings to find visitors.
	/// </summary>
	public interface IVisitorQuery : IEntityQuery
	{
		/// <summary>
		/// Gets the current access status of the visitors to be retrieved with the query. 
		/// Visitors statuses include Valid, Invalid, Expired, Lost, MarkedForDeletion, NoCredentialAssigned or Unknown.
		/// </summary>
		System.Collections.Generic.List<string> AccessStatus { get; }

		/// <summary>
		/// Gets or sets activation date of the visitors to be retrieved with the query.
		/// </summary>
		System.Nullable<System.DateTime> ActivationTimeEnd { get; set; }

		/// <summary>
		/// Gets or sets activation date of the visitors to be retrieved with the query.
		/// </summary>
		System.Nullable<System.DateTime> ActivationTimeStart { get; set; }

		/// <summary>
		/// Gets the card holder groups of the visitors to be retrieved with the query.
		/// </summary>
		System.Collections.Generic.List<System.Guid> CardholderGroups { get; }

		/// <summary>
		/// Gets the GUIDs of the escorts of the visitors to be retrieved with the query.
		/// </summary>
		System.Collections.Generic.List<System.Guid> Escorts { get; }

		/// <summary>
		/// Gets or sets the expiration date of the visitors to be retrieved with the query.
		/// </summary>
		System.Nullable<System.DateTime> ExpirationTimeEnd { get; set; }

		/// <summary>
		/// Gets or sets the expiration date of the visitors to be retrieved with the query.
		/// </summary>
		System.Nullable<System.DateTime> ExpirationTimeStart { get; set; }

		/// <summary>
		/// Gets or sets the first name of the visitors to be retrieved with the query.
		/// </summary>
		string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the order of sorting based on the first name of the visitors.
		/// </summary>
		string FirstNameOrder { get; set; }

		/// <summary>
		/// Gets or sets the full name of the visitors to be retrieved with the query.
		/// </summary>
		string FullName { get; set; }

		/// <summary>
		/// Gets or sets the last name of the visitors to be retrieved with the query.
		/// </summary>
		string LastName { get; set; }

		/// <summary>
		/// Gets or sets the order of sorting based on the last name of the visitors.
		/// </summary>
		string LastNameOrder { get; set; }

		/// <summary>
		/// Gets or sets the mobile phone of the visitors to be retrieved with the query.
		/// </summary>
		string MobilePhoneNumber { get; set; }

		/// <summary>
		/// Gets or sets the comparison mode for any value making up the query. Possible values are "StartWith", "Contains", "FullWord" and "SoundsLike".
		/// </summary>
		string QueryClauseComparisonMode { get; set; }


	}
}
