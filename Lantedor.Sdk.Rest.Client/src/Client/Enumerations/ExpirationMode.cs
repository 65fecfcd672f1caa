/*
 * Names five expiration modes as string constants whose values match their names, and gathers them
 * in Values, in declaration order, for callers that enumerate or check the allowed strings.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ExpirationMode
{
    public const string DontExpire = "DontExpire";
    public const string ExpiredAfterActivation = "ExpiredAfterActivation";
    public const string Expiring = "Expiring";
    public const string ActivateOn = "ActivateOn";
    public const string WhenNotUsed = "WhenNotUsed";

    public static List<string> Values { get; private set; } = new List<string> { 
        DontExpire, 
        ExpiredAfterActivation, 
        Expiring, 
        ActivateOn, 
        WhenNotUsed 
    };
}
