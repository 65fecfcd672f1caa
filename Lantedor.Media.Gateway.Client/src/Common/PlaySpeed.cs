/*
 * Models a playback speed as a nominal value and a real value, both rounded to three decimals,
 * plus whether only key frames are played. The static constructor builds a fixed table of 26
 * nominal speeds, picks the named defaults out of it, and sorts it into forward, reverse and
 * slow-motion subsets that NextPlaySpeed and PreviousPlaySpeed walk. Key-frame-only mode is on by
 * default once the absolute nominal speed reaches SwitchToKeyFrameSpeed. The == operator compares
 * nominal speed, key-frame-only flag and live flag, while IsRealSpeedEquals compares the real
 * speed instead. LivePlaySpeed is a nominal 1 speed that never equals Normal.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    public class PlaySpeed : IPlaySpeed
    {
        public static readonly ReadOnlyCollection<PlaySpeed> AllSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionForwardSpeeds;
        internal static readonly ReadOnlyCollection<PlaySpeed> ForwardSpeeds;
        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionReverseSpeeds;
        internal static readonly ReadOnlyCollection<PlaySpeed> ReverseSpeeds;
        internal static readonly ReadOnlyCollection<PlaySpeed> Speeds;

        /// <summary>
        /// Absolute speed from which playback defaults to key frame only mode.
        /// </summary>
        public static int SwitchToKeyFrameSpeed;

        /// <summary>
        /// Target frame rate used in key frame only mode.
        /// </summary>
        public static int KeyFrameOnlyTargetFrameRate;

        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionSpeeds;

        public static readonly PlaySpeed CommonReverseKeyFrameOnlyStartSpeed;
        public static readonly PlaySpeed Normal;
        public static readonly PlaySpeed SlowMotionDefault;
        public static readonly PlaySpeed ReverseDefault;
        public static readonly PlaySpeed ReverseSlowMotionDefault;

        public static readonly PlaySpeed Live;

        static PlaySpeed()
        {
            // Must be set before the table below is built, because each PlaySpeed(double)
            // constructor reads it to choose its key-frame-only flag; with 6, speeds of ±6 and
            // beyond are key frame only. Changing it later does not alter the flags already stored
            // in the table.
            SwitchToKeyFrameSpeed = 6;
            KeyFrameOnlyTargetFrameRate = 3;

            AllSpeeds = new ReadOnlyCollection<PlaySpeed>(new[]
            {
                new PlaySpeed(-100),
                new PlaySpeed(-40),
                new PlaySpeed(-20),
                new PlaySpeed(-10),
                new PlaySpeed(-8),
                new PlaySpeed(-6),
                new PlaySpeed(-4),
                new PlaySpeed(-2),
                new PlaySpeed(-1),
                new PlaySpeed(-1.0/2),
                new PlaySpeed(-1.0/3),
                new PlaySpeed(-1.0/4),
                new PlaySpeed(-1.0/8),
                new PlaySpeed(1.0/8),
                new PlaySpeed(1.0/4),
                new PlaySpeed(1.0/3),
                new PlaySpeed(1.0/2),
                new PlaySpeed(1),
                new PlaySpeed(2),
                new PlaySpeed(4),
                new PlaySpeed(6),
                new PlaySpeed(8),
                new PlaySpeed(10),
                new PlaySpeed(20),
                new PlaySpeed(40),
                new PlaySpeed(100)
            });

            // GetPlaySpeed uses Single, so each of these values must appear exactly once in
            // AllSpeeds or the type initializer throws.
            Normal = GetPlaySpeed(1);
            CommonReverseKeyFrameOnlyStartSpeed = GetPlaySpeed(-10);
            SlowMotionDefault = GetPlaySpeed(0.125);
            ReverseDefault = GetPlaySpeed(-1);
            ReverseSlowMotionDefault = GetPlaySpeed(-0.125);

            // Built after Normal and the other defaults; LivePlaySpeed refers to Live and
            // ReverseDefault for stepping.
            Live = new LivePlaySpeed();

            // Each subset is filtered from AllSpeeds and sorted ascending by nominal value, e.g.
            // this one is 0.125, 0.25, 0.333, 0.5.
            SlowMotionForwardSpeeds =
                GenerateSpeeds(value => 0 < value.NominalSpeedValue && value.NominalSpeedValue < Normal.NominalSpeedValue);
            ForwardSpeeds = GenerateSpeeds(value => value.NominalSpeedValue >= Normal.NominalSpeedValue);
            SlowMotionReverseSpeeds =
                GenerateSpeeds(value => ReverseDefault.NominalSpeedValue < value.NominalSpeedValue && value.NominalSpeedValue < 0);
            ReverseSpeeds = GenerateSpeeds(value => value.NominalSpeedValue <= ReverseDefault.NominalSpeedValue);
            // Speeds runs -100 up to -1 and then 1 up to 100, with no slow-motion values;
            // SlowMotionSpeeds below runs -0.5 up to -0.125 and then 0.125 up to 0.5.
            Speeds =
                new ReadOnlyCollection<PlaySpeed>(ReverseSpeeds.Concat(ForwardSpeeds).ToArray());
            SlowMotionSpeeds =
                new ReadOnlyCollection<PlaySpeed>(SlowMotionReverseSpeeds.Concat(SlowMotionForwardSpeeds).ToArray());
        }

        private static ReadOnlyCollection<PlaySpeed> GenerateSpeeds(Func<PlaySpeed, bool> predicate)
        {
            IOrderedEnumerable<PlaySpeed> orderedSpeed = AllSpeeds.Where(playSpeed => predicate(playSpeed))
                .OrderBy(playSpeed => playSpeed.NominalSpeedValue);

            return new ReadOnlyCollection<PlaySpeed>(orderedSpeed.ToArray());
        }

        private static PlaySpeed GetPlaySpeed(double value)
        {
            // Exact double comparison; it matches because the table values were rounded to three
            // decimals and 1, -1, -10 and ±0.125 are unchanged by that rounding.
            return AllSpeeds.Single(playSpeed => playSpeed.NominalSpeedValue == value);
        }

        public double NominalSpeedValue { get; }

        public double RealSpeedValue { get; }

        public double AbsoluteRealSpeed
        {
            get { return Math.Abs(RealSpeedValue); }
        }

        public double AbsoluteNominalSpeed
        {
            get { return Math.Abs(NominalSpeedValue); }
        }

        /// <summary>
        /// The constructor rejects a nominal value under 0.001 in magnitude, so nominal is never
        /// zero and IsReverse means strictly negative.
        /// </summary>
        public bool IsForward
        {
            get { return NominalSpeedValue > 0; }
        }

        public bool IsReverse
        {
            get { return !IsForward; }
        }

        public bool IsAllFrame
        {
            get { return !IsKeyFrameOnly; }
        }

        public bool IsSmoothReverse
        {
            get
            {
                return IsAllFrame && IsReverse;
            }
        }

        public bool IsSmoothForward
        {
            get
            {
                return IsAllFrame && IsForward;
            }
        }

        public bool IsKeyFrameOnly { get; }

        public bool IsNormalSpeed
        {
            get { return AbsoluteRealSpeed == NominalSpeedValue; }
        }

        public virtual bool IsLive => false;

        /// <summary>
        /// Picks which sorted set the stepping properties walk, so stepping from a slow-motion
        /// speed stays within slow motion.
        /// </summary>
        public bool IsSlowMotion
        {
            get { return AbsoluteNominalSpeed < 1; }
        }

        public virtual IPlaySpeed NextPlaySpeed
        {
            get
            {
                // Find next highest speed.
                var speedSet = IsSlowMotion ? SlowMotionSpeeds : Speeds;
                // Takes the first value above the current one in the ascending set, e.g. 2 gives 4
                // and -2 gives -1.
                var nextHighest = speedSet.FirstOrDefault(t => t.NominalSpeedValue > NominalSpeedValue);

                // If there is nothing ahead, the return the same speed.
                nextHighest = nextHighest ?? new PlaySpeed(NominalSpeedValue);

                // If we end up switching from reverse to forward (or inversely), then revert the new value to the original value.
                return IsDirectionChange(nextHighest) ? new PlaySpeed(NominalSpeedValue) : nextHighest;
            }
        }

        /// <summary>
        /// Interval between key frames in key frame only mode.
        /// </summary>
        public double KeyFrameInterval
        {
            // Absolute nominal speed divided by the target rate, e.g. at -10 with a target of 3
            // this gives 3.333.
            get { return AbsoluteNominalSpeed / KeyFrameOnlyTargetFrameRate; }
        }

        public virtual IPlaySpeed PreviousPlaySpeed
        {
            get
            {
                // Find next slowest speed.
                var speedSet = IsSlowMotion ? SlowMotionSpeeds : Speeds;
                // Walks the set from the top down for the first value below the current one, e.g.
                // 4 gives 2; from 1 it finds -1, which crosses direction, so 1 is kept.
                var nextSlowest = speedSet.Reverse().FirstOrDefault(x => x.NominalSpeedValue < NominalSpeedValue);

                // If there is nothing behind, the return the same speed.
                nextSlowest = nextSlowest ?? new PlaySpeed(NominalSpeedValue);

                // If we end up switching from forward to reverse (or inversely), then revert the new value to the original value.
                return IsDirectionChange(nextSlowest) ? new PlaySpeed(NominalSpeedValue) : nextSlowest;
            }
        }

        /// <summary>
        /// Whether the integral part of the nominal speed matches the normal speed.
        /// </summary>
        public bool IsAudioSpeed
        {
            // The casts truncate toward zero, so any nominal value from 1 up to but not including
            // 2 counts, e.g. 1.5 is true while 0.5 and -1 are false.
            get { return (int) NominalSpeedValue == (int) Normal.NominalSpeedValue; }
        }

        public PlaySpeed(double playSpeed, double realPlaySpeed, bool isKeyFrameOnly)
        {
            // Rounding happens before the range checks, so 0.0004 rounds to 0 and is rejected, and
            // a third is stored as 0.333; all later comparisons use these rounded values.
            NominalSpeedValue = Math.Round(playSpeed, 3);
            RealSpeedValue = Math.Round(realPlaySpeed, 3);

            if (AbsoluteNominalSpeed < 0.001)
                throw new ArgumentException($"Speed lower than 0.001 are not an acceptable playspeed ({playSpeed})", nameof(playSpeed));

            if (AbsoluteRealSpeed < 0.001)
                throw new ArgumentException($"Speed lower than 0.001 are not an acceptable playspeed ({realPlaySpeed})", nameof(realPlaySpeed));

            IsKeyFrameOnly = isKeyFrameOnly;
        }

        /// <summary>
        /// The key-frame-only flag follows the nominal value alone, never the real one.
        /// </summary>
        public PlaySpeed(double value, double realPlaySpeed)
            :
                this(value, realPlaySpeed, GetDefaultIsKeyFrameOnlyValue(value))
        {
        }

        public PlaySpeed(double playSpeed) : this(playSpeed, playSpeed)
        {
        }

        public static bool operator ==(PlaySpeed self, PlaySpeed other)
        {
            if (ReferenceEquals(self, other))
                return true;

            if (ReferenceEquals(self, null))
                return false;

            if (ReferenceEquals(other, null))
                return false;

            // Real speed is ignored, so speeds that share a nominal value and flags are equal even
            // with different real values; Live and Normal differ only in IsLive and so are
            // unequal.
            return other.NominalSpeedValue == self.NominalSpeedValue 
                   && other.IsKeyFrameOnly == self.IsKeyFrameOnly
                   && other.IsLive == self.IsLive;
        }

        public static bool operator !=(PlaySpeed self, PlaySpeed other)
        {
            return !(self == other);
        }

        public bool IsRealSpeedEquals(IPlaySpeed other)
        {
            if (ReferenceEquals(this, other))
                return true;

            if (ReferenceEquals(this, null))
                return false;

            if (other == null)
                return false;

            // Compares the real value and key-frame-only flag, ignoring nominal speed and live
            // state.
            return other.RealSpeedValue == RealSpeedValue && other.IsKeyFrameOnly == IsKeyFrameOnly;
        }

        public bool Equals(IPlaySpeed other)
        {
            // The cast requires other to be a PlaySpeed or null; a null operand makes == return
            // false.
            return this == (PlaySpeed) other;
        }

        public override bool Equals(object other)
        {
            return Equals(other as IPlaySpeed);
        }

        public override int GetHashCode()
        {
            // Hashing the nominal value alone stays consistent with ==, since equal speeds always
            // share it.
            return NominalSpeedValue.GetHashCode();
        }

        public bool IsDirectionChange(IPlaySpeed other)
        {
            // True only when one speed is forward and the other reverse; as nominal is never zero,
            // each speed is exactly one of the two.
            return !(other.IsForward && IsForward)
                   && !(other.IsReverse && IsReverse);
        }

        public bool IsFasterThan(IPlaySpeed other)
        {
            return AbsoluteNominalSpeed > other.AbsoluteNominalSpeed;
        }

        public bool IsSwitchingMode(IPlaySpeed other)
        {
            return IsKeyFrameOnly != other.IsKeyFrameOnly;
        }

        public bool IsSwitchingToAllFrame(IPlaySpeed other)
        {
            return IsKeyFrameOnly && !other.IsKeyFrameOnly;
        }

        public bool IsSwitchingToKeyFrameOnly(IPlaySpeed other)
        {
            return !IsKeyFrameOnly && other.IsKeyFrameOnly;
        }

        /// <summary>
        /// Changes a reverse-type speed so it becomes reverse but with forward key frame only behavior.
        /// </summary>
        public IPlaySpeed DisableSmoothReverse()
        {
            // Only all-frame reverse speeds change, keeping both values but forcing key frame
            // only, e.g. -2 becomes -2 (kfo); every other speed returns this instance.
            return IsSmoothReverse ? new PlaySpeed(NominalSpeedValue, RealSpeedValue, true) : this;
        }

        public override string ToString()
        {
            // Shows the real value to two decimals, e.g. real -10 with key frame only prints
            // "-10.00x (kfo)", and 0.125 prints "0.13x (slow motion)".
            return string.Format("{0:F2}x{1}{2}",
                RealSpeedValue,
                IsLive ? " (live)" : IsSlowMotion ? " (slow motion)" : string.Empty,
                IsKeyFrameOnly ? " (kfo)" : string.Empty);
        }

        /// <summary>
        /// Retrieves the forward counterpart of this play speed.
        /// </summary>
        public IPlaySpeed ToForwardSpeed()
        {
            return (IsForward) ? this as IPlaySpeed : GetInverseSpeed();
        }

        public IPlaySpeed ToReverseSpeed()
        {
            return IsReverse ? this as IPlaySpeed : GetInverseSpeed();
        }

        private IPlaySpeed GetInverseSpeed()
        {
            // Negates both values and keeps the flag, so 8 (kfo) becomes -8 (kfo).
            return new PlaySpeed(-NominalSpeedValue, -RealSpeedValue, IsKeyFrameOnly);
        }

        /// <summary>
        /// Returns whether the speeds are of the same direction and KFO'ness, but it may differ in realSpeed/nominalSpeed.
        /// We have to use this comparison since we also have Live Playback Speed which has a NominalSpeed of 1 but should not
        /// be treated like its Normal Playback Speed brethren.
        /// </summary>
        public bool IsSamePlaybackMode(IPlaySpeed other)
        {
            // E.g. 2 and 4 match; 4 and 6 do not because 6 is key frame only; 0.5 and 1 do not
            // because 0.5 is slow motion.
            return !IsDirectionChange(other) &&
                   IsKeyFrameOnly == other.IsKeyFrameOnly &&
                   IsSlowMotion == other.IsSlowMotion;
        }

        /// <summary>
        /// Orders by signed nominal value, so -10 sorts below -1 even though IsFasterThan, which
        /// uses absolute values, reports -10 as faster.
        /// </summary>
        public int CompareTo(IPlaySpeed other)
        {
            // -1: this is slower than 'other'
            // +1: 'other' is slower than this.
            // returns zero if they are equivalent.

            if (NominalSpeedValue < other.NominalSpeedValue)
                return -1;
            if (NominalSpeedValue > other.NominalSpeedValue)
                return 1;
            return 0;
        }

        private static bool GetDefaultIsKeyFrameOnlyValue(double value)
        {
            // E.g. with a threshold of 6, both -6 and 6 are key frame only while -4 is not.
            return Math.Abs(value) >= SwitchToKeyFrameSpeed;
        }
    }

    /// <summary>
    /// For internal use only. Internal user access for test purpose.
    /// </summary>
    internal class LivePlaySpeed : PlaySpeed
    {
        /// <summary>
        /// Distinguishes this speed from Normal in == and in ToString, which prints "1.00x (live)".
        /// </summary>
        public override bool IsLive => true;

        /// <summary>
        /// Runs the base constructor with nominal and real 1, so it is all-frame and forward; the
        /// static constructor creates the single Live instance.
        /// </summary>
        internal LivePlaySpeed() : base(1)
        {
        }

        /// <summary>
        /// Stepping up from live stays live, and stepping down jumps straight to the -1 reverse
        /// default.
        /// </summary>
        public override IPlaySpeed NextPlaySpeed => Live;
        public override IPlaySpeed PreviousPlaySpeed => ReverseDefault;
    }
}
