using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Extension methods switching endianness of an integer types.
    /// </summary>
    public static class EndianExtensions
    {
        /// <summary>
        /// Converts endianness of a signed int.
        /// </summary>
        /// <param name="x">Signed int to convert.</param>
        /// <returns>Converted number.</returns>
        public static Int32 SwitchEndian(this int x)
        {
            return Endian.Switch(x);
        }

        /// <summary>
        /// Converts endianness of an int.
        /// </summary>
        /// <param name="x">Signed int to convert.</param>
        /// <returns>Converted number.</returns>
        public static Int32 SwitchEndian(this int? x)
        {
            // Throws InvalidOperationException when x has no value.
            return Endian.Switch(x.Value);
        }

        /// <summary>
        /// Converts endianness of an unsigned int64.
        /// </summary>
        /// <param name="x">Unsigned int64 to convert.</param>
        /// <returns>Converted number.</returns>
        public static UInt64 SwitchEndian(this UInt64 x)
        {
            return Endian.Switch(x);
        }

        /// <summary>
        /// Converts endianness of a signed in64.
        /// </summary>
        /// <param name="x">Int64 to convert.</param>
        /// <returns>Converted number.</returns>
        public static Int64 SwitchEndian(this Int64 x)
        {
            return Endian.Switch(x);
        }

        /// <summary>
        /// Converts endianness of a signed int16.
        /// </summary>
        /// <param name="x">Signed int16 to convert.</param>
        /// <returns>Converted number.</returns>
        public static Int16 SwitchEndian(this Int16 x)
        {
            return Endian.Switch(x);
        }

        /// <summary>
        /// Converts endianness of an unsigned int16.
        /// </summary>
        /// <param name="x">Unsigned int16 to convert.</param>
        /// <returns>Converted number.</returns>
        public static UInt16 SwitchEndian(this UInt16 x)
        {
            return Endian.Switch(x);
        }

        /// <summary>
        /// Converts endianness of an unsigned int.
        /// </summary>
        /// <param name="x">unsigned int to convert.</param>
        /// <returns>Converted number.</returns>
        public static UInt32 SwitchEndian(this UInt32 x)
        {
            return Endian.Switch(x);
        }
    }
}
