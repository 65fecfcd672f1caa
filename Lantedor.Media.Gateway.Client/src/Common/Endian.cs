using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Static helpers to switch between big and little endian.
    /// </summary>
    public static class Endian
    {
        /// <summary>
        /// Switches endian for a signed integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static int Switch(int x)
        {
            // Reinterprets the bits through uint so the sign bit moves along with its byte.
            return (int)Endian.Switch((uint)x);
        }

        /// <summary>
        /// Switches endian for an unsigned short integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static ushort Switch(ushort x)
        {
            // Mask 65280 is 0xFF00. Example: 0x1234 becomes 0x3412, which always fits in a ushort,
            // so Convert never throws.
            return Convert.ToUInt16(x << 8 & 65280 | x >> 8);
        }

        /// <summary>
        /// Switches endian for a signed integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static short Switch(short x)
        {
            return (short)Endian.Switch((ushort)x);
        }

        /// <summary>
        /// Switches endian for an unsigned long integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static ulong Switch(ulong x)
        {
            // Each byte moves to its mirror position. Example: 0x0102030405060708 becomes
            // 0x0807060504030201.
            return x << 56 |
                (x & 0x000000000000ff00uL) << 40 |
                (x & 0x0000000000ff0000uL) << 24 |
                (x & 0x00000000ff000000uL) << 8 |
                (x & 0x000000ff00000000uL) >> 8 |
                (x & 0x0000ff0000000000uL) >> 24 |
                (x & 0x00ff000000000000uL) >> 40 |
                x >> 56;
        }

        /// <summary>
        /// Switches endian for a signed long integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static long Switch(long x)
        {
            return (long)Endian.Switch((ulong)x);
        }

        /// <summary>
        /// Switches endian for an unsigned integer.
        /// </summary>
        /// <param name="x">Number to switch.</param>
        /// <returns>Number with switched endian.</returns>
        public static uint Switch(uint x)
        {
            // Example: 0x11223344 becomes 0x44332211.
            return x << 24 | (x & 0x0000ff00u) << 8 | (x & 0x00ff0000u) >> 8 | x >> 24;
        }
    }
}
