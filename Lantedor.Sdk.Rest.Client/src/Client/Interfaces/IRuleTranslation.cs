using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a translation rule from one value to another.
    /// </summary>
    public interface IRuleTranslation : IFieldObject
    {
        /// <summary>
        /// The original value which is 'From'. If this string is empty, it will match with any value.
        /// </summary>
        string From { get; set; }

        /// <summary>
        /// Converts to the value. Acceptable value types depend on the expression item type.
        /// </summary>
        string To { get; set; }
    }
}
