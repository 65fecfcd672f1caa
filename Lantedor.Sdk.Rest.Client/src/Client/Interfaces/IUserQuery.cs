namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Query filter for users. Each name filter has a matching order property, and the order values
	/// are plain strings with no shown set of allowed values.
	/// </summary>
	public interface IUserQuery : IEntityQuery
    {
		#region Properties
		/// <summary>
		/// Gets or sets first name.
		/// </summary>
		string FirstName { get; set; }

		/// <summary>
		/// Gets or sets the first name order.
		/// </summary>
		string FirstNameOrder { get; set; }

		/// <summary>
		/// Gets or sets last name.
		/// </summary>
		string LastName { get; set; }

		/// <summary>
		/// Gets or sets the last name order.
		/// </summary>
		string LastNameOrder { get; set; }

	#endregion
}
}
