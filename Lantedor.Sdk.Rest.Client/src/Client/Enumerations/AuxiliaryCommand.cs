/*
 * Defines the auxiliary command strings None, Off and On, with Values in that order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class AuxiliaryCommand
    {
        public const string None = "None";

        /// <summary>
        /// Off
        /// </summary>
        public const string Off = "Off";

        /// <summary>
        /// On
        /// </summary>
        public const string On = "On";

        /// <summary>
        /// Off is at index 1 and On at index 2 of Values.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, Off, On };
    }
}
