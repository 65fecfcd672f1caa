using System;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Describes playback speed and direction; comparison and equality let callers order speeds and
    /// detect changes.
    /// </summary>
    public interface IPlaySpeed : IEquatable<IPlaySpeed>, IComparable<IPlaySpeed>
    {
        /// <summary>
        /// AbsoluteRealSpeed = max(|d/dt|,v)
        /// </summary>
        double AbsoluteRealSpeed { get; }
        /// <summary>
        /// AbsoluteNominalSpeed = max(|dt/d|,v)
        /// </summary>
        double AbsoluteNominalSpeed { get; }

        bool IsForward { get; }
        bool IsReverse { get; }
        /// <summary>
        /// All-frame and key-frame-only are separate playback modes; a mode switch may need the
        /// stream rebuilt.
        /// </summary>
        bool IsAllFrame { get; }
        bool IsSmoothReverse { get; }
        bool IsSmoothForward { get; }
        bool IsNormalSpeed { get; }
        bool IsLive { get; }
        /// <summary>
        /// True means the stream is set to the slowest speed
        /// </summary>
        bool IsSlowMotion { get; }
        /// <summary>
        /// Returns the play speed immediately after current speed (the speed behind current speed is not applicable)
        /// </summary>
        IPlaySpeed NextPlaySpeed { get; }
        /// <summary>
        /// The time between two keyframes in seconds to be able to jump by key frames
        /// </summary>
        double KeyFrameInterval { get; }
        /// <summary>
        /// The play speed before current play speed
        /// </summary>
        IPlaySpeed PreviousPlaySpeed { get; }
        bool IsAudioSpeed { get; }

        bool IsRealSpeedEquals(IPlaySpeed other);
        /// <summary>
        /// True when this speed and the other differ in forward and reverse direction.
        /// </summary>
        bool IsDirectionChange(IPlaySpeed other);
        bool IsFasterThan(IPlaySpeed other);
        bool IsSwitchingMode(IPlaySpeed other);
        bool IsSwitchingToAllFrame(IPlaySpeed other);
        bool IsSwitchingToKeyFrameOnly(IPlaySpeed other);

        /// <summary>
        /// AbsoluteNominalSpeed = max(|dt/d|,v)
        /// </summary>
        double NominalSpeedValue { get; }
        /// <summary>
        /// AbsoluteRealSpeed = max(|d/dt|,v)
        /// </summary>
        double RealSpeedValue { get; }
        bool IsKeyFrameOnly { get; }

        /// <summary>
        /// Converts a smooth reverse play speed back to a normal reverse speed
        /// If this speed is not smooth reverse, this speed is returned
        /// </summary>
        /// <returns>The same speed but representing a normal reverse speed</returns>
        /// <remarks>In old play speed implementation, this was the method used to detect the reverse speed in VideoArchivePlayOp</remarks>
        IPlaySpeed DisableSmoothReverse();
        /// <summary>
        /// Converts a backward speed into its forward equivalent, intentionally does not convert all frame speed
        /// </summary>
        /// <returns>A forward speed</returns>
        IPlaySpeed ToForwardSpeed();
        /// <summary>
        /// Converts a forward speed into its reverse equivalent, intentionally does not convert all frame speed
        /// </summary>
        /// <returns>A reverse speed</returns>
        IPlaySpeed ToReverseSpeed();
        bool IsSamePlaybackMode(IPlaySpeed other);
    }
}
