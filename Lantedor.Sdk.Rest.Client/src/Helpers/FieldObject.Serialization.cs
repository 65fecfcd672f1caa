using System.Reflection;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public partial class FieldObject
    {
        /// <summary>
        /// Reads each [Field] property that has a value, so that every value is held as its typed
        /// object rather than as raw JSON; the list serializers pick their column types from these
        /// typed values.
        /// </summary>
        public virtual void ExpandValueForSerialization()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var field = property.GetCustomAttribute<FieldAttribute>(true);
                if (field == null || !property.CanRead || property.GetIndexParameters().Length > 0 || !HasField(field.Name))
                {
                    continue;
                }

                property.GetValue(this);
            }
        }
    }
}
