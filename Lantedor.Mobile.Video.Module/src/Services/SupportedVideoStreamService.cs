using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;
using Globals = Lantedor.Mobile.Client.Globals;

namespace Lantedor.Mobile.Video.Services
{
	/// <summary>
	/// The default service that manages the supported video formats from the current role.
	/// </summary>
	internal sealed class SupportedVideoStreamService : ISupportedVideoStreamService
	{
		internal const string DefaultStreamUsageKey = "defaultstreamusage";
		internal const string AllowMjpegKey = "allowmjpeg";
		internal const int TimeBeforeVideoConfigUpdateWhenNotAccessedInMinutes = 2;

		private const VideoStreamUsage FallbackVideoStreamUsage = VideoStreamUsage.Live;
		private readonly IRoleInformationService _roleInformationService;
		private readonly ICache _cache;
		private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
		private readonly IRoleFeatureService _roleFeatureService;
		private readonly ILogger _logger;
		private readonly InMemoryCacheEntryOptions _inMemoryCacheEntryOptions;
		private MobileVideoConfig _videoConfig;

		public VideoStreamUsage DefaultWiFiVideoStreamUsage { get; private set; } = FallbackVideoStreamUsage;
		public VideoStreamUsage DefaultCellularVideoStreamUsage { get; private set; } = FallbackVideoStreamUsage;
		public VideoQuality WifiHighestVideoQuality { get; private set; }
		public VideoQuality CellularHighestVideoQuality { get; private set; }
		public IList<VideoCompression> SupportedVideoFormats => _supportedFormats.ToList();

		private bool _isDisposed = false;
		private readonly IList<VideoCompression> _supportedFormats = new List<VideoCompression>();

		public SupportedVideoStreamService(IRoleInformationService roleInformationService, ICache cache,
			IRoleAdvancedSettingsService roleAdvancedSettingsService, IRoleFeatureService roleFeatureService,
			ILogger<SupportedVideoStreamService> logger)
		{
			_roleInformationService = roleInformationService;
			_cache = cache;
			_roleAdvancedSettingsService = roleAdvancedSettingsService;
			_roleFeatureService = roleFeatureService;
			_logger = logger;
			_inMemoryCacheEntryOptions = new InMemoryCacheEntryOptions()
				.SetSlidingExpiration(TimeSpan.FromMinutes(TimeBeforeVideoConfigUpdateWhenNotAccessedInMinutes));
		}

		/// <inheritdoc/>
		public async Task InitializeAsync()
		{
			// We need to wait for all async methods to complete
			await UpdateVideoConfigFromRole()
				.ContinueWith(_ =>
				{
					// Skips applying settings when disposal happened during the config fetch.
					if (_isDisposed) return;

					// Stream usage and quality read the config fetched just before; a failed fetch
					// leaves it null.
					UpdateDefaultStreamUsage();
					UpdateSupportedVideoFormatsFromSettings();
					UpdateHighestVideoQuality();
				}, TaskContinuationOptions.ExecuteSynchronously);
		}

		public bool IsFormatSupported(VideoCompression videoFormat) => SupportedVideoFormats.Contains(videoFormat);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				_isDisposed = true;
				_supportedFormats?.Clear();
				_videoConfig = null;
			}
		}

		/// <summary>
		/// Updates the highest video quality depending on the network
		/// </summary>
		private void UpdateHighestVideoQuality()
		{
			// Catches the null reference raised when the config could not be loaded; quality then
			// keeps its previous value.
			try
			{
				if (Enum.TryParse<VideoQuality>(_videoConfig.WifiConfig.Quality, out var wifiQuality))
				{
					WifiHighestVideoQuality = wifiQuality;
				}

				if (Enum.TryParse<VideoQuality>(_videoConfig.CellularConfig.Quality, out var cellularQuality))
				{
					CellularHighestVideoQuality = cellularQuality;
				}
			}
			catch (Exception exception)
			{
				_logger.LogError(exception, "Exception while trying to update highest video quality values");
			}
		}
		
		/// <summary>
		/// Depending on system version, gets all role settings to update values accordingly
		/// </summary>
		private async Task UpdateVideoConfigFromRole()
		{
			try
			{
				// The config is cached with a two-minute sliding expiry, so it is refetched only
				// after two minutes without access.
				_videoConfig = await _cache.GetOrCreateAsync(nameof(MobileVideoConfig),
					() => _roleFeatureService.GetFeatureConfigAsync<MobileVideoConfig>(KnownFeatures.MobileVideoId),
					_inMemoryCacheEntryOptions);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Exception while trying to update video settings from role");
			}
		}

		private void UpdateSupportedVideoFormatsFromSettings()
		{
			// Rebuilt from scratch on each update so formats from an earlier role do not linger.
			_supportedFormats.Clear();

			// Check if MJPEG is forced
			if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.ForceMJpeg.Name, out bool forcedMJpeg))
			{
				// A forced MJPEG setting makes MJPEG the only format and skips all H264 checks.
				if (forcedMJpeg)
				{
					_supportedFormats.Add(VideoCompression.MJPEG);
					return;
				}
			}

			// Starts from the setting's default so a missing advanced setting does not disable
			// H264.
			var isBetaH264Enabled = AdvancedSettingDefinitions.BetaH264.DefaultValue;
			if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.BetaH264.Name, out bool betaH264Enabled))
			{
				isBetaH264Enabled = betaH264Enabled;
			}

			var isH264FeatureOn = _roleFeatureService.IsEnabled(KnownFeatures.H264SupportAsOfV5_10_1Id);

			// If h264 is enabled with either the ADVANCED SETTING (previous method) OR the new ROLE FEATURE, add h264 to list of supported video stream
			if (isH264FeatureOn || isBetaH264Enabled)
			{
				_supportedFormats.Add(VideoCompression.H264);
			}

			// With neither H264 source on, only MJPEG is listed.
			var areAllVideoFormatsSupported = !isH264FeatureOn && !isBetaH264Enabled;
			if (areAllVideoFormatsSupported)
			{
				// Default behavior is to support all protocols
				_supportedFormats.Add(VideoCompression.MJPEG);
			}
			else
			{
				// The role config decides MJPEG only when the H264 feature is on and the config
				// loaded; otherwise the older advanced setting decides, and MJPEG stays off when
				// that setting is missing.
				var isNewMethodEnabled = isH264FeatureOn && _videoConfig != null;
				if (isNewMethodEnabled) // check if config was retrieved from role
				{
					if (_videoConfig.AllowMJpeg)
					{
						_supportedFormats.Add(VideoCompression.MJPEG);
					}
				}
				else
				{
					// Do not support Motion Jpeg, unless advanced setting is forced ON
					if (_roleAdvancedSettingsService.TryGetValue(AllowMjpegKey, out bool allowMJpeg))
					{
						if (allowMJpeg)
						{
							_supportedFormats.Add(VideoCompression.MJPEG);
						}
					}
				}
			}
		}

		private void UpdateDefaultStreamUsage()
		{
			// Old REST versions or a missing config fall back to the advanced setting, applying
			// one value to both Wi-Fi and cellular.
			if (_roleInformationService.RestVersion < Globals.RestVersion2_3 ||
			    _videoConfig == null)
			{
				// Manages the case of v6.0 when returning NONE should revert to using the default setting from advanced setting.
				// Since v6.0 builds in v5.10 is possible to connect to old systems like v5.6 that does not have advanced setting
				if (_roleAdvancedSettingsService != null && 
				    _roleAdvancedSettingsService.TryGetValue(DefaultStreamUsageKey, out string streamUsage))
				{
					// An unparseable or absent setting leaves both usages at their current values,
					// initially Live.
					if (Enum.TryParse<VideoStreamUsage>(streamUsage, out var parsedUsage))
					{
						DefaultWiFiVideoStreamUsage = DefaultCellularVideoStreamUsage =
							VideoStreamUsageConvert.From((int)parsedUsage, FallbackVideoStreamUsage);
					}
				}
			}
			else
			{
				// If value is null, return the fallback value
				DefaultWiFiVideoStreamUsage =
					VideoStreamUsageConvert.From(_videoConfig.WifiStreamUsage, FallbackVideoStreamUsage);
				// Wi-Fi and cellular come from separate config fields, each falling back to Live
				// when unset.
				DefaultCellularVideoStreamUsage =
					VideoStreamUsageConvert.From(_videoConfig.CellularStreamUsage, FallbackVideoStreamUsage);
			}
		}
    }
}
