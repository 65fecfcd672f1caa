/*
 * Names five parking rule properties as string constants over those from EntityFields; each value
 * is the name minus Field.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ParkingRuleEntityFields : EntityFields
    {
        public const string ConvenienceTimeField = "ConvenienceTime";
        public const string DefaultExpirationDelayField = "DefaultExpirationDelay";
        public const string GracePeriodField = "GracePeriod";
        public const string PayByPlateSyncSupportField = "PayByPlateSyncSupport";
        public const string PermitField = "Permit";
    }
}
