using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a visitor. Created in a visitor log report.
	/// </summary>
	public interface IVisitor : IReportInstanceResult
	{
		/// <summary>
		/// Gets or sets the guid value of a visitor.
		/// </summary>
		System.Guid Guid { get; set; }

		/// <summary>
		/// Gets or sets the name of a visitor.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the first name of a visitor.
		/// </summary>
		string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the last name of a visitor.
		/// </summary>
		string LastName { get; set; }

		/// <summary>
		/// Gets or sets the e-mail address of a visitor.
		/// </summary>
		string EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the description of a visitor.
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// Gets or sets the activation date of a visitor.
		/// </summary>
		System.DateTime ActivationDate { get; set; }

		/// <summary>
		/// Gets or sets the expiration date of a visitor.
		/// </summary>
		System.DateTime ExpirationDate { get; set; }

		/// <summary>
		/// Gets or sets the check in date of the visitor.
		/// </summary>
		System.DateTime CheckinDate { get; set; }

		/// <summary>
		/// Gets or sets the check out date of the visitor.
		/// </summary>
		System.DateTime CheckoutDate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visitor is archived.
		/// </summary>
		bool IsArchived { get; set; }

		/// <summary>
		/// Gets or sets the GUID of the visitor's escort.
		/// </summary>
		System.Guid Escort { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visitor has a mandatory escort.
		/// </summary>
		bool MandatoryEscort { get; set; }


	}
}
