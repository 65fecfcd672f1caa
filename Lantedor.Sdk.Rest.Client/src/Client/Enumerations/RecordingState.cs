/*
 * Names six recording states as identifier-equal string constants and lists them in Values in
 * declaration order. OffLocked/Off and OnLocked/On are separate strings, so prefix tests on "Off"
 * or "On" match more than one of them.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class RecordingState {
    public static List<string> Values { get; private set; } = new List<string> { 
            OffLocked,
            Off,
            OnLocked,
            On,
            OnAboutToStop,
            Problem,
    };

    public const string OffLocked = "OffLocked";
    public const string Off = "Off";
    public const string OnLocked = "OnLocked";
    public const string On = "On";
    public const string OnAboutToStop = "OnAboutToStop";
    public const string Problem = "Problem";
}
