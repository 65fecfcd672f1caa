namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Compact user descriptor holding an identity, a level, a system identifier and the PTZ flag.
	/// It is disposable and raises property change notifications, unlike a plain data record.
	/// </summary>
	public interface IUserInfo : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets or sets the identity of the user.
		/// </summary>
		System.Guid UserId { get; set; }

		/// <summary>
		/// Gets or sets the user level.
		/// </summary>
		int UserLevel { get; set; }

		/// <summary>
		/// Gets or sets the system identifier.
		/// </summary>
		string SystemId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to ignore PTZ capabilities when creating an archive transfer.
		/// </summary>
		bool SkipPtzEvaluation { get; set; }

	#endregion
}
}
