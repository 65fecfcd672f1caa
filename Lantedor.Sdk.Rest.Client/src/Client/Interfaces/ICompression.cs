/*
 * Video compression settings keyed by Guid; every numeric setting is a nullable int, so each can
 * be absent, while the algorithm and recording frame interval are strings.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICompression : IFieldObject, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        string VideoCompressionAlgorithm { get; set; }
        int? FrameRate { get; set; }
        int? BitRate { get; set; }
        int? ImageQuality { get; set; }
        int? KeyframeInterval { get; set; }
        int? ResolutionX { get; set; }
        int? ResolutionY { get; set; }
        string RecordingFrameInterval { get; set; }
    }
}
