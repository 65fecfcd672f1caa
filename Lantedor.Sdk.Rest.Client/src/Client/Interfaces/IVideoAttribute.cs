namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using System.ComponentModel;
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Picture adjustment values applied under a schedule. Each level is nullable, so null leaves
	/// that adjustment unset, whereas zero is a real value.
	/// </summary>
	public interface IVideoAttribute : IFieldObject, INotifyPropertyChanged, System.IDisposable
    {
		#region Properties
		/// <summary>
		/// Gets or sets the schedule identity.
		/// </summary>
		System.Guid ScheduleId { get; set; }

		/// <summary>
		/// Gets or sets the brightness value.
		/// </summary>
		int? Brightness { get; set; }

		/// <summary>
		/// Gets or sets the contrast value.
		/// </summary>
		int? Contrast { get; set; }

		/// <summary>
		/// Gets or sets the hue value.
		/// </summary>
		int? Hue { get; set; }

		/// <summary>
		/// Gets or sets the saturation value.
		/// </summary>
		int? Saturation { get; set; }

		/// <summary>
		/// Gets or sets the sharpness value.
		/// </summary>
		int? Sharpness { get; set; }

	#endregion
}
}
