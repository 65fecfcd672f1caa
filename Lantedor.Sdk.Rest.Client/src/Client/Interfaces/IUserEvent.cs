namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Routable event tied to a user. It adds only the descriptor string of the entity that the
	/// action was performed on.
	/// </summary>
	public interface IUserEvent : IRoutableEvent, IEventBase, IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets or sets the descriptor string of the entity the the action was performed on.
		/// </summary>
		string UserDescriptor { get; set; }

	#endregion
}
}
