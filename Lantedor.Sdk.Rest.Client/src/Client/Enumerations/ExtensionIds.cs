/*
 * Defines twenty-eight extension identifiers as Guid fields parsed from braced string literals and
 * gathers them in Values in declaration order. Unlike the string-constant types beside it, these
 * are static readonly fields, so their values are produced when the type is initialized, not fixed
 * at build time. That makes field order matter: static initializers run top to bottom, so each
 * Guid is already parsed when the list is built.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

/// <summary>
/// Declared static, so it cannot be instantiated and holds only type-level data.
/// </summary>
public static class ExtensionIds
{
    /// <summary>
    /// The Guid string constructor accepts this braced form and ignores letter case. A malformed
    /// literal would throw during type initialization, so the first use of any member would fail
    /// with a TypeInitializationException.
    /// </summary>
    public static readonly System.Guid ZeroConfiguration = new System.Guid("{41af6483-c7af-4db3-bfe9-0b4172e469b5}");
    public static readonly System.Guid Vivotek = new System.Guid("{e3ecfacd-446e-4280-8103-c8126ce47dff}");
    public static readonly System.Guid Verint = new System.Guid("{f8fcf49e-2d7a-4cf7-8315-1f133ac8ab02}");
    public static readonly System.Guid UPnP = new System.Guid("{c39a202d-4fc5-4b79-8f4d-628022c880b0}");
    public static readonly System.Guid Sony = new System.Guid("{759b7e57-f7c8-4fe3-90c9-ccf527bb8af9}");
    public static readonly System.Guid Pelco = new System.Guid("{6f6954f7-d629-4d28-9c8e-4bbfe329da32}");
    public static readonly System.Guid iPROPanasonic = new System.Guid("{72a434b9-1816-4f8a-b8e5-b388d7a9e510}");
    public static readonly System.Guid Siqura = new System.Guid("{5152e215-e6d0-4ca2-86b1-06788a88a8cf}");
    public static readonly System.Guid IQinVision = new System.Guid("{c5143f81-c350-4ebe-b9be-d5865d95497c}");
    public static readonly System.Guid Generic = new System.Guid("{3fcfdc49-2d74-47e1-a5c8-54f8431e79cf}");
    public static readonly System.Guid Lantedor = new System.Guid("{48d74168-513c-485e-a720-7057ba5b9d9d}");
    public static readonly System.Guid InterlogixWaveletJPEG2000 = new System.Guid("{d4df0ae0-327b-4f25-bbbe-dc3911ba5937}");
    public static readonly System.Guid InterlogixMpeg4 = new System.Guid("{1d5ee881-6af1-457b-bbb1-328814855453}");
    public static readonly System.Guid InterlogixMegapixel = new System.Guid("{63d04a6c-16a5-499f-a92f-91a71964ca5b}");
    public static readonly System.Guid InterlogixCamPlus = new System.Guid("{b0e9a6e3-83ba-443a-8de9-9b752edaa5ef}");
    public static readonly System.Guid InterlogixCamPlus2IP = new System.Guid("{740f6360-bd6c-4964-a373-97209010e214}");
    public static readonly System.Guid Bosch = new System.Guid("{ad64314a-2d95-4deb-9843-a5d6ec08e753}");
    public static readonly System.Guid AutoVu = new System.Guid("{8dc994c1-b10c-4ce1-8ab3-2ef3fd43fc24}");
    public static readonly System.Guid Arecont = new System.Guid("{6bd0330a-6007-46a5-a49c-26c2f612f1ca}");
    public static readonly System.Guid Axis = new System.Guid("{87d3b215-c462-4f2a-9d55-bacb3614a123}");
    public static readonly System.Guid GenericPlus = new System.Guid("{79462bc6-ce72-4d3d-99c0-b9619740199f}");
    public static readonly System.Guid Acti = new System.Guid("{590a835c-3a0f-4215-be8a-07a745429253}");
    public static readonly System.Guid Simulation = new System.Guid("{b9ac422b-107b-40e0-8cbe-97bc24d80237}");
    public static readonly System.Guid HIDVertX = new System.Guid("{7a27e32f-6727-4c01-969f-5ac691dab796}");
    public static readonly System.Guid Synergis = new System.Guid("{0b08664f-7d77-46dd-a4f1-fd15b94a2d2e}");
    public static readonly System.Guid SimulationNG = new System.Guid("{5082c752-822e-40bd-ac7a-c039da909910}");
    public static readonly System.Guid CloudLink = new System.Guid("{be69f778-2ca8-4cc9-a14e-597b0d8d7616}");
    public static readonly System.Guid ExternalSynergis = new System.Guid("{da1ae468-e665-42a3-9684-a23ad34c0063}");

    /// <summary>
    /// Keep this below the Guid fields: if it were moved above them, it would capture 28 default
    /// Guid values instead of the parsed ones. Entries are compared by value, so Contains finds a
    /// Guid parsed elsewhere from the same text. The private setter only blocks replacing the list,
    /// not editing it.
    /// </summary>
    public static List<System.Guid> Values { get; private set; } = new List<System.Guid> { 
        ZeroConfiguration, 
        Vivotek, 
        Verint, 
        UPnP, 
        Sony, 
        Pelco, 
        iPROPanasonic, 
        Siqura, 
        IQinVision, 
        Generic, 
        Lantedor, 
        InterlogixWaveletJPEG2000, 
        InterlogixMpeg4, 
        InterlogixMegapixel, 
        InterlogixCamPlus, 
        InterlogixCamPlus2IP, 
        Bosch, 
        AutoVu, 
        Arecont, 
        Axis, 
        GenericPlus, 
        Acti, 
        Simulation, 
        HIDVertX, 
        Synergis, 
        SimulationNG, 
        CloudLink, 
        ExternalSynergis 
    };
}
