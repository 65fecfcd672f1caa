using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Parameter of an activity trail.
    /// </summary>
    public interface IActivityTrailParameter : IFieldObject
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [keep current format].
        /// </summary>
        bool KeepCurrentFormat { get; set; }
    }
}
