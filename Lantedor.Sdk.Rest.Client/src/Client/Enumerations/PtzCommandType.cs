/*
 * Names 78 PTZ command types as string constants, each equal to its identifier, and lists all of
 * them in Values in declaration order. InvalidCommand sits at index 0 and LastCommand at index 77.
 * Many names are built from a shared verb (Start/Stop, Set/Clear, GoTo, Menu), so code that
 * matches by prefix or substring picks up whole families. Exact, case-sensitive matching against
 * Values keeps each name distinct.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PtzCommandType {
    /// <summary>
    /// Any code that relies on list position depends on this order. Values.IndexOf(StopZoom) is 2,
    /// and inserting a name ahead of it shifts that index and every later one.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
            InvalidCommand,
            StartZoom,
            StopZoom,
            StartPanTilt,
            StopPanTilt,
            GoToPreset,
            SetPreset,
            ClearPreset,
            StartIris,
            StopIris,
            StartFocus,
            StopFocus,
            SetAuxiliary,
            ClearAuxiliary,
            StartPattern,
            StopPattern,
            RunPattern,
            ClearPattern,
            Flip,
            Enter,
            Home,
            MenuOn,
            MenuOff,
            MenuUp,
            MenuDown,
            MenuLeft,
            MenuRight,
            MenuNext,
            MenuPrevious,
            MenuStop,
            MenuCancel,
            MenuTextMode,
            SpecificCommand,
            Vcr,
            Eject,
            Stop,
            Record,
            Pause,
            Play,
            Rewind,
            Fastfoward,
            NextFrame,
            PrevKeyFrame,
            GoToPosition,
            RunTour,
            RunSequence,
            SetPositionZero,
            GoToAbsolutePosition,
            GoToRelativePosition,
            GetPosition,
            MenuUpUp,
            MenuDownUp,
            MenuLeftUp,
            MenuRightUp,
            MenuUpDown,
            MenuDownDown,
            MenuLeftDown,
            MenuRightDown,
            Alarm,
            Sequence,
            Clear,
            Set,
            First,
            MenuBank,
            MenuStart,
            MenuNumber,
            MenuExit,
            MenuScrollLeft,
            MenuScrollRight,
            MenuScrollUp,
            MenuScrollDown,
            Lock,
            OverrideLock,
            GoToNormalizedPosition,
            GoToImagePosition,
            StartPresetTour,
            StopPresetTour,
            LastCommand,
    };

    public const string InvalidCommand = "InvalidCommand";
    /// <summary>
    /// Zoom, PanTilt, Iris, Focus, Pattern and PresetTour each come as a Start/Stop pair of
    /// separate strings. No logic here links the two halves of a pair.
    /// </summary>
    public const string StartZoom = "StartZoom";
    public const string StopZoom = "StopZoom";
    public const string StartPanTilt = "StartPanTilt";
    public const string StopPanTilt = "StopPanTilt";
    /// <summary>
    /// GoToPreset is one of six GoTo names, alongside GoToPosition, GoToAbsolutePosition,
    /// GoToRelativePosition, GoToNormalizedPosition and GoToImagePosition. A StartsWith("GoTo")
    /// test matches all six.
    /// </summary>
    public const string GoToPreset = "GoToPreset";
    /// <summary>
    /// SetPreset and ClearPreset, SetAuxiliary and ClearAuxiliary, and RunPattern and ClearPattern
    /// keep their verb in the name, apart from the bare Set and Clear further down.
    /// </summary>
    public const string SetPreset = "SetPreset";
    public const string ClearPreset = "ClearPreset";
    public const string StartIris = "StartIris";
    public const string StopIris = "StopIris";
    public const string StartFocus = "StartFocus";
    public const string StopFocus = "StopFocus";
    public const string SetAuxiliary = "SetAuxiliary";
    public const string ClearAuxiliary = "ClearAuxiliary";
    public const string StartPattern = "StartPattern";
    public const string StopPattern = "StopPattern";
    public const string RunPattern = "RunPattern";
    public const string ClearPattern = "ClearPattern";
    public const string Flip = "Flip";
    public const string Enter = "Enter";
    public const string Home = "Home";
    /// <summary>
    /// The Menu names span from here to MenuScrollDown. A StartsWith("Menu") test matches every one
    /// of them, including MenuBank, MenuNumber and the eight direction variants.
    /// </summary>
    public const string MenuOn = "MenuOn";
    public const string MenuOff = "MenuOff";
    public const string MenuUp = "MenuUp";
    public const string MenuDown = "MenuDown";
    public const string MenuLeft = "MenuLeft";
    public const string MenuRight = "MenuRight";
    public const string MenuNext = "MenuNext";
    public const string MenuPrevious = "MenuPrevious";
    public const string MenuStop = "MenuStop";
    public const string MenuCancel = "MenuCancel";
    public const string MenuTextMode = "MenuTextMode";
    public const string SpecificCommand = "SpecificCommand";
    public const string Vcr = "Vcr";
    public const string Eject = "Eject";
    /// <summary>
    /// The bare Stop is its own name. Values.Contains("Stop") finds only this entry, but a
    /// substring test for "Stop" would also match StopZoom, StopPanTilt, StopIris, StopFocus,
    /// StopPattern, MenuStop and StopPresetTour.
    /// </summary>
    public const string Stop = "Stop";
    public const string Record = "Record";
    public const string Pause = "Pause";
    public const string Play = "Play";
    public const string Rewind = "Rewind";
    /// <summary>
    /// The string keeps this exact spelling, so a received "Fastforward" is not found in Values.
    /// </summary>
    public const string Fastfoward = "Fastfoward";
    public const string NextFrame = "NextFrame";
    public const string PrevKeyFrame = "PrevKeyFrame";
    public const string GoToPosition = "GoToPosition";
    public const string RunTour = "RunTour";
    public const string RunSequence = "RunSequence";
    public const string SetPositionZero = "SetPositionZero";
    public const string GoToAbsolutePosition = "GoToAbsolutePosition";
    public const string GoToRelativePosition = "GoToRelativePosition";
    public const string GetPosition = "GetPosition";
    /// <summary>
    /// Eight names pair a direction with an Up or Down suffix, for example MenuUpUp and MenuUpDown.
    /// Each is a distinct string, and a check on MenuUp alone matches none of them.
    /// </summary>
    public const string MenuUpUp = "MenuUpUp";
    public const string MenuDownUp = "MenuDownUp";
    public const string MenuLeftUp = "MenuLeftUp";
    public const string MenuRightUp = "MenuRightUp";
    public const string MenuUpDown = "MenuUpDown";
    public const string MenuDownDown = "MenuDownDown";
    public const string MenuLeftDown = "MenuLeftDown";
    public const string MenuRightDown = "MenuRightDown";
    public const string Alarm = "Alarm";
    public const string Sequence = "Sequence";
    /// <summary>
    /// Clear and Set are bare names, distinct from the Preset, Auxiliary and Pattern forms above.
    /// </summary>
    public const string Clear = "Clear";
    public const string Set = "Set";
    public const string First = "First";
    public const string MenuBank = "MenuBank";
    public const string MenuStart = "MenuStart";
    public const string MenuNumber = "MenuNumber";
    public const string MenuExit = "MenuExit";
    public const string MenuScrollLeft = "MenuScrollLeft";
    public const string MenuScrollRight = "MenuScrollRight";
    public const string MenuScrollUp = "MenuScrollUp";
    public const string MenuScrollDown = "MenuScrollDown";
    /// <summary>
    /// Lock and OverrideLock are separate strings, and only exact matching keeps Lock from also
    /// selecting OverrideLock.
    /// </summary>
    public const string Lock = "Lock";
    public const string OverrideLock = "OverrideLock";
    public const string GoToNormalizedPosition = "GoToNormalizedPosition";
    public const string GoToImagePosition = "GoToImagePosition";
    public const string StartPresetTour = "StartPresetTour";
    public const string StopPresetTour = "StopPresetTour";
    /// <summary>
    /// LastCommand is the final entry, at index 77 in Values.
    /// </summary>
    public const string LastCommand = "LastCommand";
}
