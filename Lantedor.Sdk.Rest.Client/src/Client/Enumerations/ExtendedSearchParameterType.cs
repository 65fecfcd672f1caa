/*
 * Names fourteen search parameter types as string constants, each equal to its own name, and
 * collects them in Values in declaration order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ExtendedSearchParameterType
{
    public const string String = "String";
    public const string Int = "Int";
    public const string Long = "Long";
    public const string Double = "Double";
    public const string DateTime = "DateTime";
    public const string Bool = "Bool";
    public const string DatumType = "DatumType";
    public const string TimeWindow = "TimeWindow";
    public const string RadiusMeters = "RadiusMeters";
    public const string Frequency = "Frequency";
    public const string Region = "Region";
    public const string Entity = "Entity";
    public const string Categorical = "Categorical";
    public const string Other = "Other";

    /// <summary>
    /// The private setter only stops the list from being replaced; Add or Remove on it still
    /// changes what every reader sees, and Contains is case-sensitive, so "bool" misses Bool.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
        String, 
        Int, 
        Long, 
        Double, 
        DateTime, 
        Bool, 
        DatumType, 
        TimeWindow, 
        RadiusMeters, 
        Frequency, 
        Region, 
        Entity, 
        Categorical, 
        Other 
    };
}
