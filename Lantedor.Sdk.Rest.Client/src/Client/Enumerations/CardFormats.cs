using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Enumeration containing the most common card format guids. To be used with standard card
    /// formats only, no managed types.
    /// </summary>
    /// <![CDATA[
    /// *************************************************************** NOTES FROM THE API ***************************************************************
    /// 	While official static GUIDs are use here, CardFormat GUID are dynamic.
    /// 	This is because we can have more than 1 card format with the same size in bits.
    /// 	Also, it allows us to do dynamic Open Format.
    /// 	So to handle both cases and be totally interoperable, GUID are in cache for each RAP instance.
    /// 	The more card formats you add, the more the GUID will be different from one session to another.
    /// 	So the only supported aspect is what is the guid of 26 bits standard format, 32 bits CSN format and the 48 bits format,
    /// 	since they are always found first (if you have only 1 card format of each type), while being slower.
    /// ]]>
    public static class CardFormats
    {
        /// <summary>
        /// Gets the 26-bit standard format.
        /// </summary>
        public static readonly new Guid Standard26bits = new Guid("{00000000-0000-0000-0000-000000000200}");

        /// <summary>
        /// Gets the H10306 34-bit format.
        /// </summary>
        public static readonly new Guid HIDH1030634Bits = new Guid("{00000000-0000-0000-0000-000000000300}");

        /// <summary>
        /// Gets the H10302 37-bit format.
        /// </summary>
        public static readonly new Guid HIDH1030237Bits = new Guid("{00000000-0000-0000-0000-000000000400}");

        /// <summary>
        /// Gets the H10304 37-bit format.
        /// </summary>
        public static readonly new Guid HIDH1030437Bits = new Guid("{00000000-0000-0000-0000-000000000500}");

        /// <summary>
        /// Gets the Corporate 1000 35-bit format.
        /// </summary>
        public static readonly new Guid HIDCorporate100035Bits = new Guid("{00000000-0000-0000-0000-000000000600}");

        /// <summary>
        /// Gets the Corporate 1000 48-bit format.
        /// </summary>
        public static readonly new Guid HIDCorporate100048Bits = new Guid("{00000000-0000-0000-0000-000000000800}");

        /// <summary>
        /// Gets the 32 bit card serial number format.
        /// </summary>
        public static readonly new Guid CSN32bits = new Guid("{00000000-0000-0000-0000-000000000700}");

        /// <summary>
        /// Gets the 75-bit FASC-N (U) format
        /// </summary>
        public static readonly new Guid FASCN75bits = new Guid("{00000000-0000-0000-0000-000000000900}");

        /// <summary>
        /// Gets the 200-bit FASC-N format
        /// </summary>
        public static readonly new Guid FASCN200bits = new Guid("{00000000-0000-0000-0000-000000000a00}");

        /// <summary>
        /// Holds the nine card format Guids in field declaration order. Static field initializers
        /// run in textual order, so this property has to stay below the Guid fields. If it moved
        /// above them, it would capture Guid.Empty for each one. The class note says card format
        /// Guids are dynamic per instance. Only the 26-bit standard, 32-bit CSN and 48-bit entries
        /// are dependable, and only when a single format of each type exists. Comparing a received
        /// Guid against the other entries may not find a match.
        /// </summary>
        public static List<Guid> Values { get; private set; } = new List<Guid> { Standard26bits, HIDH1030634Bits, HIDH1030237Bits, HIDH1030437Bits, HIDCorporate100035Bits, HIDCorporate100048Bits, CSN32bits, FASCN75bits, FASCN200bits };

     }
}
