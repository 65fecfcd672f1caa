namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Overlay settings for burning user information onto video. Every value is nullable, so null
	/// means the field is unset and is distinct from false or zero. The summary marks IsEnabled as
	/// required, so a null there is not a complete configuration. OverlayType, MosaicOrientation
	/// and OverlayPosition are plain strings, and this interface applies no range or set check to
	/// them.
	/// </summary>
	public interface IUserBurningConfiguration : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets an indicative value that tells us if the overlay is enabled. Required.
		/// </summary>
		bool? IsEnabled { get; set; }

		/// <summary>
		/// Gets the opacity of the object.
		/// </summary>
		int? Opacity { get; set; }

		/// <summary>
		/// Gets the overlay size.
		/// </summary>
		int? Size { get; set; }

		/// <summary>
		/// Gets a value indicating whether the username needs to be burned on the video.
		/// </summary>
		bool? IncludeUsername { get; set; }

		/// <summary>
		/// Gets a value indicating whether the camera name needs to be burned on the video.
		/// </summary>
		bool? IncludeCameraName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the workstation needs to be burned on the video.
		/// </summary>
		bool? IncludeWorkstation { get; set; }

		/// <summary>
		/// Gets the overlay type.
		/// </summary>
		string OverlayType { get; set; }

		/// <summary>
		/// Gets the mosaic orientation.
		/// </summary>
		string MosaicOrientation { get; set; }

		/// <summary>
		/// Gets the overlay position.
		/// </summary>
		string OverlayPosition { get; set; }

	#endregion
}
}
