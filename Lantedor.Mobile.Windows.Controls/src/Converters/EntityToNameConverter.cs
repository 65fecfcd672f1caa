/*
 * Produces a display name. A user with both first and last names gets "First Last", and a user
 * missing either falls through to the type switch. IEntity gives Name, IEntityItem gives
 * DisplayName, and anything else, including null, gives the localized STR_UNKNOWN text.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EntityToNameConverter : ValueConverter<object, string>
    {
        string DefaultValue => "STR_UNKNOWN";

        public override string Convert(object value)
        {
            if (value is IUserEntity user)
            {
                if (!string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName))
                {
                    return user.FirstName + " " + user.LastName;
                }
            }

            switch (value)
            {
                case IEntity entity: return entity.Name;
                case IEntityItem item: return item.DisplayName;
            }

            return ResourcesProvider.GetString(DefaultValue);
        }
    }
}
