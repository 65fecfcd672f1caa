/*
 * Maps an access status name to an opacity so expired items draw at half strength: Expired gives
 * 0.5, and any other string or null gives 1.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.AccessControl.Converters
{
    public sealed class AccessStatusToOpacityConverter : ValueConverter<string, double>
    {
        public override double Convert(string status)
        {
            if (status == nameof(AccessStatus.Expired))
            {
                return 0.5;
            }

            return 1;
        }
    }
}
