/*
 * Names each access control interface type as a string constant whose value equals its identifier,
 * and gathers the same strings in a static Values list so callers can check membership or list the
 * choices. The constants and the list are separate copies of the literals with nothing linking
 * them, so a value added, renamed or removed in one place must be changed by hand in the other.
 * Because the values are plain strings, matching is ordinal and case-sensitive under the default
 * string comparer, so "v100" is not treated as V100.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
	/// <summary>
	/// Works as a string-valued enumeration rather than a C# enum, so values can be passed and
	/// compared as text without conversion; the class holds no instance state, and all its members
	/// are const or static.
	/// </summary>
	public class AccessControlInterfaceType
    {
	    /// <summary>
	    /// Being const, each value is fixed at compile time and copied into the code that reads it,
	    /// so changing a value here reaches other assemblies only after they are rebuilt.
	    /// </summary>
	    public const string None = "None";
		public const string V100 = "V100";
		public const string V200 = "V200";
		public const string V300 = "V300";
		public const string MR50 = "MR50";
		public const string MR52 = "MR52";
		public const string MR16IN = "MR16IN";
		public const string MR16OUT = "MR16OUT";
		public const string MRDT = "MRDT";
		public const string M52RP = "M52RP";
		public const string M52SRP = "M52SRP";
		public const string M520In = "M520In";
		public const string M516Do = "M516Do";
		public const string M516Dor = "M516Dor";
		public const string M58RP = "M58RP";
		public const string M582K = "M582K";
		public const string MR51e = "MR51e";
		public const string EP1502 = "EP1502";
		public const string EP1501 = "EP1501";
		public const string STidW33 = "STidW33";
		public const string STidUSB = "STidUSB";
		public const string DDSTPL2 = "DDSTPL2";
		public const string DDSTPL4 = "DDSTPL4";
		public const string KeriNXTWithEntraguard = "KeriNXTWithEntraguard";
		public const string KeriNXT = "KeriNXT";
		public const string Sim = "Sim";
		public const string CorbinRusswin = "CorbinRusswin";
		public const string Persona = "Persona";
		public const string Sargent = "Sargent";
		public const string Tyco = "Tyco";
		public const string AAother = "AAother";
		public const string Aperio = "Aperio";
		public const string Sallis = "Sallis";
		public const string A1001 = "A1001";
		/// <summary>
		/// Unknown is a separate value from None, so an equality test for one never matches the
		/// other.
		/// </summary>
		public const string Unknown = "Unknown";
		/// <summary>
		/// EP1501WithExpansion is its own string, so an equality test against EP1501 does not match
		/// it and code handling both must test both.
		/// </summary>
		public const string EP1501WithExpansion = "EP1501WithExpansion";
		public const string EP2500 = "EP2500";
		public const string M5IC = "M5IC";
		public const string EP4502 = "EP4502";
		public const string PW6K1IC = "PW6K1IC";
		public const string PW6K1R2 = "PW6K1R2";
		public const string PW6K1IN = "PW6K1IN";
		public const string PW6K1OUT = "PW6K1OUT";
		public const string PIM400 = "PIM400";
		public const string AD400 = "AD400";
		public const string AD300 = "AD300";
		public const string PW5K1R1 = "PW5K1R1";
		public const string PW5K1R2 = "PW5K1R2";
		public const string PW5K1IN = "PW5K1IN";
		public const string PW5K1OUT = "PW5K1OUT";
		public const string MSICS = "MSICS";
		public const string MSACS = "MSACS";
		public const string MSI8S = "MSI8S";
		public const string MSR8S = "MSR8S";
		public const string AutoVu = "AutoVu";
		public const string GatewayNode = "GatewayNode";
		public const string SmartHandle = "SmartHandle";
		public const string PadLock = "PadLock";
		public const string Cylinder = "Cylinder";
		public const string External = "External";
		public const string SmartHandleWithInputs = "SmartHandleWithInputs";
		public const string CylinderWithInputs = "CylinderWithInputs";
		public const string NDEPIM400 = "NDEPIM400";
		public const string NDEAD400 = "NDEAD400";
		public const string OSDP = "OSDP";
		public const string SynergisIX = "SynergisIX";
		public const string A1601 = "A1601";
		public const string LP1501 = "LP1501";
		public const string LP1501WithExpansion = "LP1501WithExpansion";
		public const string LP1502 = "LP1502";
		public const string LP2500 = "LP2500";
		public const string LP4502 = "LP4502";
		public const string MR62e = "MR62e";
		/// <summary>
		/// The SynergisIX_ values below are distinct strings from SynergisIX; an equality test
		/// against SynergisIX matches none of them, and only a prefix test would.
		/// </summary>
		public const string SynergisIX_Controller = "SynergisIX_Controller";
		public const string SynergisIX_InputExpander = "SynergisIX_InputExpander";
		public const string SynergisIX_OutputExpander = "SynergisIX_OutputExpander";
		public const string SynergisIX_ReaderExpander = "SynergisIX_ReaderExpander";
		public const string SynergisIX_AnalogExpander = "SynergisIX_AnalogExpander";
		public const string SynergisIX_Keypad = "SynergisIX_Keypad";
		public const string SynergisIX_Controller_CTRL_DIN = "SynergisIX_Controller_CTRL_DIN";
		public const string SynergisIX_Controller_CTRL_DIN_1D = "SynergisIX_Controller_CTRL_DIN_1D";
		public const string SynergisIX_ReaderExpander_RDM2_DIN = "SynergisIX_ReaderExpander_RDM2_DIN";
		public const string PRO32IC = "PRO32IC";
		public const string PRO32R2 = "PRO32R2";
		public const string PRO32IN = "PRO32IN";
		public const string PRO32OUT = "PRO32OUT";
		public const string PRO22R1 = "PRO22R1";
		public const string SchlageIP = "SchlageIP";
		public const string WiQGateway = "WiQGateway";
		public const string WiQLock = "WiQLock";
		public const string PW7K1IC = "PW7K1IC";
		public const string PRO42IC = "PRO42IC";
		public const string PW7K1R1 = "PW7K1R1";
		public const string PW7K1R2 = "PW7K1R2";
		public const string PW7K1IN = "PW7K1IN";
		public const string PW7K1OUT = "PW7K1OUT";
		public const string PRO42R1 = "PRO42R1";
		public const string PRO42R2 = "PRO42R2";
		public const string PRO42IN = "PRO42IN";
		public const string PRO42OUT = "PRO42OUT";
		public const string OnboardIO = "OnboardIO";
		public const string MP1501 = "MP1501";
		public const string MP1501WithExpansion = "MP1501WithExpansion";
		public const string MP1502 = "MP1502";
		public const string MP2500 = "MP2500";
		public const string MP4502 = "MP4502";
		public const string A1210 = "A1210";
		public const string A1610 = "A1610";
		public const string A1710 = "A1710";
		public const string A1810 = "A1810";

		/// <summary>
		/// Lists the same strings as the constants above in declaration order, so index 0 is None
		/// and the last entry is A1810. Contains and IndexOf use ordinal, case-sensitive equality:
		/// Values.Contains("V200") is true and Values.Contains("v200") is false. The private setter
		/// stops callers from replacing the list, but the List itself stays writable, so an Add or
		/// Remove anywhere changes what every later reader sees for the life of the process.
		/// </summary>
		public static List<string> Values { get; private set; } = new List<string> { "None", "V100", "V200", "V300", "MR50", "MR52", "MR16IN", "MR16OUT", "MRDT", "M52RP", "M52SRP", "M520In", "M516Do", "M516Dor", "M58RP", "M582K", "MR51e", "EP1502", "EP1501", "STidW33", "STidUSB", "DDSTPL2", "DDSTPL4", "KeriNXTWithEntraguard", "KeriNXT", "Sim", "CorbinRusswin", "Persona", "Sargent", "Tyco", "AAother", "Aperio", "Sallis", "A1001", "Unknown", "EP1501WithExpansion", "EP2500", "M5IC", "EP4502", "PW6K1IC", "PW6K1R2", "PW6K1IN", "PW6K1OUT", "PIM400", "AD400", "AD300", "PW5K1R1", "PW5K1R2", "PW5K1IN", "PW5K1OUT", "MSICS", "MSACS", "MSI8S", "MSR8S", "AutoVu", "GatewayNode", "SmartHandle", "PadLock", "Cylinder", "External", "SmartHandleWithInputs", "CylinderWithInputs", "NDEPIM400", "NDEAD400", "OSDP", "SynergisIX", "A1601", "LP1501", "LP1501WithExpansion", "LP1502", "LP2500", "LP4502", "MR62e", "SynergisIX_Controller", "SynergisIX_InputExpander", "SynergisIX_OutputExpander", "SynergisIX_ReaderExpander", "SynergisIX_AnalogExpander", "SynergisIX_Keypad", "SynergisIX_Controller_CTRL_DIN", "SynergisIX_Controller_CTRL_DIN_1D", "SynergisIX_ReaderExpander_RDM2_DIN", "PRO32IC", "PRO32R2", "PRO32IN", "PRO32OUT", "PRO22R1", "SchlageIP", "WiQGateway", "WiQLock", "PW7K1IC", "PRO42IC", "PW7K1R1", "PW7K1R2", "PW7K1IN", "PW7K1OUT", "PRO42R1", "PRO42R2", "PRO42IN", "PRO42OUT", "OnboardIO", "MP1501", "MP1501WithExpansion", "MP1502", "MP2500", "MP4502", "A1210", "A1610", "A1710", "A1810" };
	}
}
