namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Key and value pair for a stored user setting. The value is an opaque string, so any typing
	/// or parsing belongs to the caller.
	/// </summary>
	public interface IUserSetting : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties

		/// <summary>
		/// Gets or sets the user setting key
		/// </summary> 
		System.Guid Id { get; set; }

		/// <summary>
		/// Gets or sets the user setting value
		/// </summary> 
		string Value { get; set; }

	#endregion
}
}
