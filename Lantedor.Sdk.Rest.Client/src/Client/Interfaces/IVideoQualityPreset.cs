namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Video quality preset. FrameRate is an upper bound in frames per second, and Resolution is an
	/// unparsed string.
	/// </summary>
	public interface IVideoQualityPreset : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets or sets the maximum number of frames per second allowed for this preset.
		/// </summary>
		int FrameRate { get; set; }

		/// <summary>
		/// Gets or sets the resolution of the images for this preset.
		/// </summary>
		string Resolution { get; set; }

	#endregion
}
}
