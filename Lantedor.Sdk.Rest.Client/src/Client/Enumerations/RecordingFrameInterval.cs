/*
 * Names 17 recording frame intervals as string constants equal to their identifiers and lists them
 * in Values. The list opens with RecordAllFrames and RecordAllKeyFrames, then runs by name from 15
 * frames per second down to one frame per five minutes. Only the names express rates; no numeric
 * value is attached anywhere in the class.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class RecordingFrameInterval {
    /// <summary>
    /// Code that steps to a neighbouring setting by list index relies on this order. Index 7 is
    /// Record1FramePer1Second and index 8 is Record1FramePer2Seconds, so moving from one to the
    /// next goes by name from one frame per second to one frame every two seconds.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
            RecordAllFrames,
            RecordAllKeyFrames,
            Record15FramePer1Second,
            Record10FramePer1Second,
            Record6FramePer1Second,
            Record5FramePer1Second,
            Record2FramePer1Second,
            Record1FramePer1Second,
            Record1FramePer2Seconds,
            Record1FramePer5Seconds,
            Record1FramePer10Seconds,
            Record1FramePer15Seconds,
            Record1FramePer20Seconds,
            Record1FramePer30Seconds,
            Record1FramePer1Minute,
            Record1FramePer2Minutes,
            Record1FramePer5Minutes,
    };

    public const string RecordAllFrames = "RecordAllFrames";
    public const string RecordAllKeyFrames = "RecordAllKeyFrames";
    /// <summary>
    /// The rate names use the singular "Frame" even for counts above one, and matching is exact, so
    /// "Record15FramesPer1Second" is not found in Values.
    /// </summary>
    public const string Record15FramePer1Second = "Record15FramePer1Second";
    public const string Record10FramePer1Second = "Record10FramePer1Second";
    public const string Record6FramePer1Second = "Record6FramePer1Second";
    public const string Record5FramePer1Second = "Record5FramePer1Second";
    public const string Record2FramePer1Second = "Record2FramePer1Second";
    public const string Record1FramePer1Second = "Record1FramePer1Second";
    public const string Record1FramePer2Seconds = "Record1FramePer2Seconds";
    public const string Record1FramePer5Seconds = "Record1FramePer5Seconds";
    public const string Record1FramePer10Seconds = "Record1FramePer10Seconds";
    public const string Record1FramePer15Seconds = "Record1FramePer15Seconds";
    public const string Record1FramePer20Seconds = "Record1FramePer20Seconds";
    public const string Record1FramePer30Seconds = "Record1FramePer30Seconds";
    /// <summary>
    /// The minute-based names come last, at indexes 14 to 16 in Values.
    /// </summary>
    public const string Record1FramePer1Minute = "Record1FramePer1Minute";
    public const string Record1FramePer2Minutes = "Record1FramePer2Minutes";
    public const string Record1FramePer5Minutes = "Record1FramePer5Minutes";
}
