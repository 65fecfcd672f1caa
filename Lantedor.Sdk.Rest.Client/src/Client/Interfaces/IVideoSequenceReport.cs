namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	using Lantedor.Sdk.Rest.Client.Helpers;

	/// <summary>
	/// Report parameters for video sequences. Precision is the sequence length in seconds, and
	/// ScanDaysOnly restricts the report to days that have video. Both are nullable, so null leaves
	/// that parameter unset.
	/// </summary>
	public interface IVideoSequenceReport : ICameraReport, IBaseReport
    {
		#region Properties
		/// <summary>
		/// Gets or sets the Sequence Length (seconds) ON/OFF parameter, which allows you to modify the speed at which the images
		/// advance in the report.
		/// </summary>
		int? Precision { get; set; }

		/// <summary>
		/// Gets or sets the Only in days when video exists ON/OFF parameter, which allows you to filter and exclude empty frames in the
		/// timeline for video-specific operations.
		/// </summary>
		bool? ScanDaysOnly { get; set; }

		#endregion

	}
}
