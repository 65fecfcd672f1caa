namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Two-dimensional vector. Y is declared before X, so code that relies on member order sees
	/// that sequence.
	/// </summary>
	public interface IVector : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets or sets the y-coordinate of the vector.
		/// </summary>
		double Y { get; set; }

		/// <summary>
		/// Gets or sets the x-coordinate of the vector.
		/// </summary>
		double X { get; set; }

	#endregion
}
}
