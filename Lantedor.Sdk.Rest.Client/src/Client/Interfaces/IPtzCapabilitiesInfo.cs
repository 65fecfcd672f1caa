using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IPtzCapabilities interface.
	/// </summary>
	public interface IPtzCapabilitiesInfo : IFieldObject
	{
		/// <summary>
		/// ProtocolChangeSupported.
		/// </summary>
		bool ProtocolChangeSupported { get; set; }
		/// <summary>
		/// PtzControlEnabled.
		/// </summary>
		bool PtzControlEnabled { get; set; }
		/// <summary>
		/// PtzNumberChangeSupported.
		/// </summary>
		bool PtzNumberChangeSupported { get; set; }
		/// <summary>
		/// PtzSpeedControlSupported.
		/// </summary>
		bool PtzSpeedControlSupported { get; set; }
		/// <summary>
		/// CameraLinkChangeSupported.
		/// </summary>
		bool CameraLinkChangeSupported { get; set; }
		/// <summary>
		/// DeletionSupported.
		/// </summary>
		bool DeletionSupported { get; set; }
		/// <summary>
		/// IdleDelayChangeSupported.
		/// </summary>
		bool IdleDelayChangeSupported { get; set; }
		/// <summary>
		/// LockDelayChangeSupported.
		/// </summary>
		bool LockDelayChangeSupported { get; set; }
		/// <summary>
		/// SupportedCommands.
		/// </summary>
		string SupportedCommands { get; set; }
		/// <summary>
		/// SecondaryIOPortRequired.
		/// </summary>
		bool SecondaryIOPortRequired { get; set; }
		/// <summary>
		/// RemoteDataRequired.
		/// </summary>
		bool RemoteDataRequired { get; set; }
		/// <summary>
		/// NumberOfPresets.
		/// </summary>
		int NumberOfPresets { get; set; }
		/// <summary>
		/// NumberOfPattern.
		/// </summary>
		int NumberOfPattern { get; set; }
		/// <summary>
		/// NumberOfPresetTours.
		/// </summary>
		int NumberOfPresetTours { get; set; }
		/// <summary>
		/// NumberOfAux.
		/// </summary>
		int NumberOfAux { get; set; }
		/// <summary>
		/// MinimumCameraNumber.
		/// </summary>
		int MinimumCameraNumber { get; set; }
		/// <summary>
		/// MaximumCameraNumber.
		/// </summary>
		int MaximumCameraNumber { get; set; }
		/// <summary>
		/// PresetBase.
		/// </summary>
		int PresetBase { get; set; }
		/// <summary>
		/// PatternBase.
		/// </summary>
		int PatternBase { get; set; }
		/// <summary>
		/// AuxBase.
		/// </summary>
		int AuxBase { get; set; }
		/// <summary>
		/// PresetTourBase.
		/// </summary>
		int PresetTourBase { get; set; }
		/// <summary>
		/// ProductCode.
		/// </summary>
		int ProductCode { get; set; }
		/// <summary>
		/// MaximumZoomFactor.
		/// </summary>
		double MaximumZoomFactor { get; set; }
		/// <summary>
		/// MinimumPan.
		/// </summary>
		double MinimumPan { get; set; }
		/// <summary>
		/// MaximumPan.
		/// </summary>
		double MaximumPan { get; set; }
		/// <summary>
		/// MinimumTilt.
		/// </summary>
		double MinimumTilt { get; set; }
		/// <summary>
		/// MaximumTilt.
		/// </summary>
		double MaximumTilt { get; set; }
		/// <summary>
		/// SphericalSpaceMinimumPan.
		/// </summary>
		double? SphericalSpaceMinimumPan { get; set; }
		/// <summary>
		/// SphericalSpaceMaximumPan.
		/// </summary>
		double? SphericalSpaceMaximumPan { get; set; }
		/// <summary>
		/// SphericalSpaceMinimumTilt.
		/// </summary>
		double? SphericalSpaceMinimumTilt { get; set; }
		/// <summary>
		/// SphericalSpaceMaximumTilt.
		/// </summary>
		double? SphericalSpaceMaximumTilt { get; set; }
		/// <summary>
		/// SphericalSpacePanLeftDeviceLimit.
		/// </summary>
		double? SphericalSpacePanLeftDeviceLimit { get; set; }
		/// <summary>
		/// SphericalSpacePanRightDeviceLimit.
		/// </summary>
		double? SphericalSpacePanRightDeviceLimit { get; set; }
		/// <summary>
		/// SphericalSpaceTiltUpDeviceLimit.
		/// </summary>
		double? SphericalSpaceTiltUpDeviceLimit { get; set; }
		/// <summary>
		/// SphericalSpaceTiltDownDeviceLimit.
		/// </summary>
		double? SphericalSpaceTiltDownDeviceLimit { get; set; }
		/// <summary>
		/// ZoomFactorSpaceMinimum.
		/// </summary>
		double? ZoomFactorSpaceMinimum { get; set; }
		/// <summary>
		/// ZoomFactorSpaceMaximum.
		/// </summary>
		double? ZoomFactorSpaceMaximum { get; set; }
		/// <summary>
		/// MinimumHorizontalFieldOfView.
		/// </summary>
		double? MinimumHorizontalFieldOfView { get; set; }
		/// <summary>
		/// MaximumHorizontalFieldOfView.
		/// </summary>
		double? MaximumHorizontalFieldOfView { get; set; }
		/// <summary>
		/// MinimumVerticalFieldOfView.
		/// </summary>
		double? MinimumVerticalFieldOfView { get; set; }
		/// <summary>
		/// MaximumVerticalFieldOfView.
		/// </summary>
		double? MaximumVerticalFieldOfView { get; set; }
		/// <summary>
		/// MinimumFocalLength.
		/// </summary>
		double? MinimumFocalLength { get;set; }
		/// <summary>
		/// MaximumFocalLength.
		/// </summary>
		double? MaximumFocalLength { get; set; }
		/// <summary>
		/// UnknownSpaceMinimumPan.
		/// </summary>
		double? UnknownSpaceMinimumPan { get; set; }
		/// <summary>
		/// UnknownSpaceMaximumPan.
		/// </summary>
		double? UnknownSpaceMaximumPan { get; set; }
		/// <summary>
		/// UnknownSpaceMinimumTilt.
		/// </summary>
		double? UnknownSpaceMinimumTilt { get; set; }
		/// <summary>
		/// UnknownSpaceMaximumTilt.
		/// </summary>
		double? UnknownSpaceMaximumTilt { get; set; }
		/// <summary>
		/// UnknownSpaceMinimumZoom.
		/// </summary>
		double? UnknownSpaceMinimumZoom { get;set; }
		/// <summary>
		/// UnknownSpaceMaximumZoom.
		/// </summary>
		double? UnknownSpaceMaximumZoom { get; set; }
	}
}
