using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Wrapper type for bitrate computation.
    /// You can compare two BitRates together to determine which is bigger.
    /// You can add or remove bitrates to compute the total bitrate.
    /// Initialize a BitRate struct to have a good idea of where your bitrate is and what unit you want it in.
    /// BitRate stores bytes per second, while manipulation is based on bits per s for standard compliance.
    /// All initialization methods are deterministic, and are simple point multiplications.
    /// 
    /// RULE: ALL METHODS ARE CULTURE AND ENVIRONMENT IDENTICAL
    /// </summary>
    public struct BitRate : IComparable
    {
        /// <summary>
        /// Name of the stored rate, bytes per second.
        /// </summary>
        private const string RateField = @"BytesPerSec";

        /// <summary>
        /// Constant to represent bits per byte
        /// </summary>
        private const int BitsPerByte = 8;

        /// <summary>
        /// Constant to represent the number of bytes per Kilobyte
        /// </summary>
        private const double BytesPerKilobyte = 1024.0;
        /// <summary>
        /// Constant to represent the number of bytes per Megabyte
        /// </summary>
        private const double BytesPerMegabyte = BytesPerKilobyte * BytesPerKilobyte;

        /// <summary>
        /// Constant to represent the number of Kilobits per second
        /// </summary>
        private const double BitsPerKilobits = 1000.0;
        /// <summary>
        /// Constant to represent the number of Megabits per second
        /// </summary>
        private const double BitsPerMegabits = BitsPerKilobits * 1000.0;

        /// <summary>
        /// The only state; all equality, ordering and hashing go through it. Any whole number of
        /// bytes per second is exact, and unit getters derive from it.
        /// </summary>
        private ulong m_nBytesPerSecond;

        /// <summary>
        /// Reference BitRate, useful for comparing against, or anything else really.
        /// </summary>
        public static readonly BitRate Zero = new BitRate(0);

        /// <summary>
        /// Gets the bitrate in Bytes per second, which is the base unit for a Bitrate object.
        /// </summary>
        public ulong BytesPerSecond
        {
            get
            {
                return m_nBytesPerSecond;
            }
        }

        /// <summary>
        /// Gets the bitrate in bits per second, which is Bytes per second * 8.
        /// This unit is the year's legal standard for any wire transfer rate.
        /// </summary>
        public ulong BitsPerSecond
        {
            get
            {
                // Not checked for overflow: rates above ulong.MaxValue / 8 bytes per second wrap.
                return m_nBytesPerSecond * BitsPerByte;
            }
        }

        /// <summary>
        /// Gets the bitrate in Kilobytes per second, which is Bytes per second / 1024.
        /// This unit expresses a bitrate relative to memory and other computer measures.
        /// </summary>
        public double KBytesPerSecond
        {
            get
            {
                // Binary kilobytes: 2048 B/s gives 2.0.
                return m_nBytesPerSecond / BytesPerKilobyte;
            }
        }
        /// <summary>
        /// Gets the bitrate in Kilobits per second, which is Bytes per second * 8 / 1000.
        /// This is the standard way of expressing transfer rates.
        /// </summary>
        public double KBitsPerSecond
        {
            get
            {
                // Decimal kilobits: 1000 B/s is 8000 bits, giving 8.0 kbit/s.
                return (m_nBytesPerSecond * BitsPerByte) / BitsPerKilobits;
            }
        }
        /// <summary>
        /// Gets the bitrate in Megabits per second, which is Bytes per second * 8 / 1000 / 1000.
        /// This is the standard way of expressing transfer rates between cities and even countries.
        /// </summary>
        public double MBitsPerSecond
        {
            get
            {
                // 1,000,000 B/s gives 8.0 Mbit/s.
                return (m_nBytesPerSecond * BitsPerByte) / BitsPerMegabits;
            }
        }
        /// <summary>
        /// Gets the bitrate in Megabytes per second, which is Bytes per second / 1024 / 1024.
        /// This is another term for alluding to roughly how much memory a network stream is using. Nothing else.
        /// </summary>
        public double MBytesPerSecond
        {
            get
            {
                // 1,048,576 B/s gives 1.0 MB/s.
                return m_nBytesPerSecond / BytesPerMegabyte;
            }
        }

        /// <summary>
        /// This class is useful for when you know the target bitrate in
        /// bytes per second. If you are not sure what you have, set it to
        /// 0 and get it from your circular buffer. I recommend a one-second
        /// buffer if your FPS is as putative as in ICP.
        /// </summary>
        /// <param name="bytesPerSecond"></param>
        public BitRate(ulong bytesPerSecond)
        {
            // Since the input is unsigned, the comparison never changes it; the value is stored as
            // is.
            m_nBytesPerSecond = (ulong)(bytesPerSecond > 0 ? bytesPerSecond : 0);
        }
        /// <summary>
        /// This class is needed bu BitRateComputation class and others.
        /// Compute a BitRate given a number of bytes and a time span, eg 1 second.
        /// Absolute timing is not garanteed, although fairly precise.
        /// 
        /// Zero will be returned if the time span is not > 0.
        /// </summary>
        /// <param name="bytes">Number of bytes</param>
        /// <param name="deltaTime">Time span of delta</param>
        public BitRate(ulong bytes, TimeSpan deltaTime)
        {
            // Bytes are divided by fractional seconds and truncated. Example: 1500 bytes over 0.4
            // s gives 3750 B/s.
            double deltaDouble = deltaTime.TotalSeconds;
            // A zero or negative span gives zero rather than dividing by zero.
            if (deltaDouble > 0)
            {
                m_nBytesPerSecond = (ulong)(bytes / deltaDouble);
            }
            else
            {
                m_nBytesPerSecond = 0;
            }
        }

        /// <summary>
        /// Gets a BitRate object from a Bits per second input.
        /// This operation is a point multiplication, giving you a predictable BitRate.
        /// </summary>
        /// <param name="bitsPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromBitsPerSecond(ulong bitsPerSecond)
        {
            // Integer division drops the remainder: 15 bits/s becomes 1 B/s, so round trips
            // through bits can lose up to 7 bits.
            return new BitRate { m_nBytesPerSecond = bitsPerSecond / BitsPerByte };
        }
        /// <summary>
        /// Gets a BitRate object from a Bytes per second input.
        /// This command is stricly reflective, and should provide a debugging vector.
        /// </summary>
        /// <param name="bytesPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromBytesPerSecond(ulong bytesPerSecond)
        {
            return new BitRate { m_nBytesPerSecond = bytesPerSecond };
        }
        /// <summary>
        /// Gets a BitRate object from a Kilobits per second input.
        /// This is the most common metric for expressing network 
        /// speed, or feeding "bitrate" fields in video, audio and other
        /// realtime streams. Video meta-data, including encoder settings,
        /// are also usually expressed this way. Getting this metric wrong
        /// by a factor of 1024 is a common error with market implications.
        /// </summary>
        /// <param name="kbitsPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromKBitsPerSecond(double kbitsPerSecond)
        {
            // Decimal kilobits: 64 kbit/s gives 8000 B/s. Negative or NaN inputs have no defined
            // ulong result after the cast.
            return new BitRate { m_nBytesPerSecond = (ulong)(kbitsPerSecond * BitsPerKilobits / BitsPerByte) };
        }
        /// <summary>
        /// Gets a BitRate object from a Kilobytes per second input.
        /// This is, unsuprisingly, a common metric in file transfer systems.
        /// Some explorer systems or travel systems will also use this metric for file streaming,
        /// however that tends to be quite inaccurate. This class expresses it a 1:1024 ratio for porting reasons.
        /// </summary>
        /// <param name="kbytesPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromKBytesPerSecond(double kbytesPerSecond)
        {
            // Binary kilobytes: 1.5 gives 1536 B/s, truncated toward zero.
            return new BitRate { m_nBytesPerSecond = (ulong)(kbytesPerSecond * BytesPerKilobyte) };
        }
        /// <summary>
        /// Gets a BitRate object from a Megabits per second input.
        /// This is a common time used by developers and corporations to explain high bandwidth message streams.
        /// </summary>
        /// <param name="mbitsPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromMBitsPerSecond(double mbitsPerSecond)
        {
            // 8 Mbit/s gives 1,000,000 B/s.
            return new BitRate { m_nBytesPerSecond = (ulong)(mbitsPerSecond * BitsPerMegabits / BitsPerByte) };
        }
        /// <summary>
        /// Gets a BitRate object from a Megabytes per second input.
        /// </summary>
        /// <param name="mBytesPerSecond"></param>
        /// <returns></returns>
        public static BitRate FromMBytesPerSecond(double mBytesPerSecond)
        {
            // 2.0 gives 2,097,152 B/s.
            return new BitRate { m_nBytesPerSecond = (ulong)(mBytesPerSecond * BytesPerMegabyte) };
        }

        /// <summary>
        /// Override. Checks for null, then for type, then uses the overloaded method.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Any non-BitRate object, including a boxed number, is unequal.
            return obj is BitRate && Equals((BitRate)obj);
        }
        /// <summary>
        /// Override for hashcode field.
        /// Gets the BytesPerSecond field as the index.
        /// </summary>
        /// <returns>Hashcode int</returns>
        public override int GetHashCode()
        {
            return BytesPerSecond.GetHashCode();
        }
        /// <summary>
        /// Overloaded equal method. Returns if BytesPerSecond between object and *this* are the same.
        /// </summary>
        /// <param name="other">Another object of the same class</param>
        /// <returns>Equality state</returns>
        public bool Equals(BitRate other)
        {
            return (this == other);
        }
        /// <summary>
        /// Overload. Returns the number of bytes per second as a string.
        /// </summary>
        public override string ToString()
        {
            // Fixed format with no culture-dependent separators.
            return $"{BytesPerSecond} bytes per second";
        }

        /// <summary>
        /// Comparison method for sorting BitRates in an array.
        /// </summary>
        /// <param name="obj">An object of colas Bitrate.</param>
        /// <returns>And int representing how "bigger" obj is.</returns>
        public int CompareTo(object obj)
        {
            // Null sorts below every BitRate, matching the IComparable convention.
            if (obj == null)
                return 1;

            if (obj is BitRate other)
            {
                return BytesPerSecond.CompareTo(other.BytesPerSecond);
            }

            throw new ArgumentException("Argument must be a BitRate.");
        }


        /// <summary>
        /// Overload for addition operator.
        /// The fact that computation is being done tells us that something is wrong
        /// It's a hack meant to get a crude estimate of the flow of BitRates.
        /// Precision will always be an issue.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>A copy of the left-hand side bitrate plus the byte per second value of the right-hand side BitRate.</returns>
        public static BitRate operator +(BitRate lhs, BitRate rhs)
        {
            // Checked, so a sum beyond ulong.MaxValue throws OverflowException instead of
            // wrapping.
            return new BitRate() { m_nBytesPerSecond = checked(lhs.m_nBytesPerSecond + rhs.m_nBytesPerSecond) };
        }
        /// <summary>
        /// Overload for subtraction operator.
        /// The fact that computation is being done tells us that something is wrong
        /// It's a hack meant to get a crude estimate of the flow of BitRates.
        /// Precision will always be an issue.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>A copy of the left-hand side bitrate minus the byte per second value of the right-hand side BitRate.</returns>
        public static BitRate operator -(BitRate lhs, BitRate rhs)
        {
            // Checked, so subtracting a larger rate throws OverflowException rather than going
            // negative or wrapping.
            return new BitRate() { m_nBytesPerSecond = checked(lhs.m_nBytesPerSecond - rhs.m_nBytesPerSecond) };
        }


        /// <summary>
        /// Overload for equals operator.
        /// Checks for the byte value of each to be equal.
        /// This makes comparing BitRates very predictable when transitioning between units like
        /// BPS and KBPS, although they are still susceptible to truisms.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the byte per second values are the same.</returns>
        public static bool operator ==(BitRate lhs, BitRate rhs)
        {
            return (lhs.BytesPerSecond == rhs.BytesPerSecond);
        }
        /// <summary>
        /// Overload for not equal operator.
        /// Checks for the byte value not to be equal.
        /// This makes comparing BitRates very predictable when transitioning between units like
        /// BPS and KBPS, although they are still susceptible to truisms.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the byte per second values are *not* the same.</returns>
        public static bool operator !=(BitRate lhs, BitRate rhs)
        {
            return !(lhs == rhs);
        }
        /// <summary>
        /// Overload for greater than operator.
        /// We don't compute along lines of risk, so we compare for byte per second.
        /// Intended use cases are sorting a range from smallest to bigger.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the left-hand side byte per second value is bigger than that of the right-hand side BitRate.</returns>
        public static bool operator >(BitRate lhs, BitRate rhs)
        {
            return lhs.BytesPerSecond > rhs.BytesPerSecond;
        }
        /// <summary>
        /// Overload for less than operator.
        /// We don't compute along lines of risk, so we compare for byte per second.
        /// Intended use cases are sorting a range from smallest to bigger.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the left-hand side byte per second value is smaller than that of the right-hand side BitRate.</returns>
        public static bool operator <(BitRate lhs, BitRate rhs)
        {
            return lhs.BytesPerSecond < rhs.BytesPerSecond;
        }
        /// <summary>
        /// Overload for greater than or equal to operator.
        /// We don't compute along lines of risk, so we compare for byte per second.
        /// Intended use cases are sorting a range from smallest to bigger.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the left-hand side byte per second value is bigger than or equal to that of the right-hand side BitRate.</returns>
        public static bool operator >=(BitRate lhs, BitRate rhs)
        {
            return lhs.BytesPerSecond >= rhs.BytesPerSecond;
        }
        /// <summary>
        /// Overload for less than or equal to operator.
        /// We don't compute along lines of risk, so we compare for byte per second.
        /// Intended use cases are sorting a range from smallest to bigger.
        /// </summary>
        /// <param name="lhs">Left-hand side byref.</param>
        /// <param name="rhs">Right-hand side byref.</param>
        /// <returns>True if the left-hand side byte per second value is smaller than or equal to that of the right-hand side BitRate.</returns>
        public static bool operator <=(BitRate lhs, BitRate rhs)
        {
            return lhs.BytesPerSecond <= rhs.BytesPerSecond;
        }
    }
}
