/*
 * Defines immutable PTZ command objects, each reporting a PtzCommandType derived from its own
 * values. For the continuous motions (pan/tilt, zoom, iris and focus), a command whose values are
 * set means start and one whose values are null means stop, so a command built with no arguments
 * is a stop. Position commands pick absolute or relative from a flag, while preset, home and
 * pattern commands carry a fixed type.
 */
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    public class PanTiltPtzCommand : IPanTiltPtzCommand
    {
        /// <summary>
        /// Both pan and tilt must be set for a start; a command with only one of them reports
        /// StopPanTilt.
        /// </summary>
        public PtzCommandType Type => (Pan.HasValue && Tilt.HasValue) ? PtzCommandType.StartPanTilt : PtzCommandType.StopPanTilt;
        public double? Pan { get; }
        public double? Tilt { get; }

        public PanTiltPtzCommand(double? pan = null, double? tilt = null)
        {
            Pan = pan;
            Tilt = tilt;
        }
    }

    public class ZoomPtzCommand : IZoomPtzCommand
    {
        /// <summary>
        /// A zoom value of any sign means StartZoom; only a missing value means StopZoom.
        /// </summary>
        public PtzCommandType Type => (Zoom.HasValue) ? PtzCommandType.StartZoom : PtzCommandType.StopZoom;
        public double? Zoom { get; }

        public ZoomPtzCommand(double? zoom = null)
        {
            Zoom = zoom;
        }
    }

    public class GoToPositionPtzCommand : IGoToPositionPtzCommand
    {
        /// <summary>
        /// The flag alone selects absolute or relative; the three values are passed through without
        /// range checks.
        /// </summary>
        public PtzCommandType Type => (IsAbsolute) ? PtzCommandType.GoToAbsolutePosition : PtzCommandType.GoToRelativePosition;
        public bool IsAbsolute { get; }
        public double Pan { get; }
        public double Tilt { get; }
        public double Zoom { get; }

        public GoToPositionPtzCommand(double pan, double tilt, double zoom, bool isAbsolute)
        {
            Pan = pan;
            Tilt = tilt;
            Zoom = zoom;
            IsAbsolute = isAbsolute;
        }
    }

    public class GoToPresetPtzCommand : IGoToPresetPtzCommand
    {
        public PtzCommandType Type => PtzCommandType.GoToPreset;
        public int Preset { get; }

        public GoToPresetPtzCommand(int preset)
        {
            Preset = preset;
        }
    }

    public class GoHomePtzCommand : IGoHomePtzCommand
    {
        public PtzCommandType Type => PtzCommandType.Home;
    }

    public class RunPatternPtzCommand : IRunPatternPtzCommand
    {
        public PtzCommandType Type => PtzCommandType.RunPattern;
        public int Pattern { get; }

        public RunPatternPtzCommand(int pattern)
        {
            Pattern = pattern;
        }
    }


    public class IrisPtzCommand : IIrisPtzCommand
    {
        public const string Dispatch = "iris";

        public enum IrisOperation
        {
            Open, Close
        }

        /// <summary>
        /// Speed has no effect on the type, so an iris command with a speed but no operation is
        /// still a stop.
        /// </summary>
        public PtzCommandType Type => Operation != null ? PtzCommandType.StartIris : PtzCommandType.StopIris;

        public IrisOperation? Operation
        {
            get;
        }

        public int? Speed
        {
            get;
        }

        /// <summary>
        /// Both arguments default to null, so new IrisPtzCommand() stops the iris.
        /// </summary>
        public IrisPtzCommand(IrisOperation? operation = null, int? speed = null)
        {
            Operation = operation;
            Speed = speed;
        }
    }

    public class FocusPtzCommand : IFocusPtzCommand
    {
        public const string Dispatch = "focus";

        public enum FocusDistance
        {
            Near, Far
        }

        /// <summary>
        /// As with iris, only the distance decides start or stop; speed is carried along unchecked.
        /// </summary>
        public PtzCommandType Type => Distance != null ? PtzCommandType.StartFocus : PtzCommandType.StopFocus;

        public FocusDistance? Distance
        {
            get;
        }


        public int? Speed
        {
            get;
        }

        public FocusPtzCommand(FocusDistance? distance = null, int? speed = null)
        {
            Distance = distance;
            Speed = speed;
        }
    }
}
