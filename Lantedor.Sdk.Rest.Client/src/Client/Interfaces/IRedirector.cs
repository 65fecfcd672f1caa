using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IRedirector interface.
	/// </summary>
	public interface IRedirector : IFieldObject
	{
		/// <summary>
		/// Server Id.
		/// </summary>
		Guid ServerId { get; set; }
		/// <summary>
		/// UdpPortRange.
		/// </summary>
		IUdpPortRange UdpPortRangeValue { get; set; }
		/// <summary>
		/// RTP port number.
		/// </summary>
		int? RtpPort { get; set; }
		/// <summary>
		/// RTSP port number.
		/// </summary>
		int? RtspPort { get; set; }
		/// <summary>
		/// MaximumLiveStreams.
		///
		///	1 to 10.
		/// </summary>
		int? MaximumLiveStreams { get; set; }
		/// <summary>
		/// MaximumPlaybackStreams.
		///
		///	1 to 5.
		/// </summary>
		int? MaximumPlaybackStreams { get; set;}
		/// <summary>
		/// LiveBandwidthHardLimit in MBps.
		/// </summary>
		double? LiveBandwidthHardLimit { get; set;}
		/// <summary>
		/// LiveBandwidthSoftLimit in MBps.
		/// </summary>
		double? LiveBandwidthSoftLimit { get; set;}
		/// <summary>
		/// PlaybackBandwidthHardLimit in MBps.
		/// </summary>
		double? PlaybackBandwidthHardLimit { get; set; }
		/// <summary>
		/// PlaybackBandwidthSoftLimit in MBps.
		/// </summary>
		double? PlaybackBandwidthSoftLimit { get; set; }
		/// <summary>
		/// Direction strategies.
		///
		///	Omnicore's differential filters, i.e smart redirection.
		/// </summary>
		IList<IStrategy> Strategy { get; set; }
		/// <summary>
		/// IsAdvanceRedirectionStrategy.
		/// </summary>
		bool? IsAdvanceRedirectionStrategy { get; set; }
	}
}
