using System;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Provides extension methods for <see cref="Guid" /> instances
    /// </summary>
    /// <seealso cref="FairGuidComparer" />
    public static class FairGuidExtensions
    {
        /// <summary>
        /// Calculates the hash code of a GUID by using all of its bytes (i.e. avoids the same bytes combinations!)
        /// </summary>
        /// <param name="guid">
        /// The GUID to hash
        /// </param>
        /// <returns>
        /// The hashing value
        /// </returns>
        /// <seealso cref="FairGuidComparer" />
        public static int GetFairHashCode(this Guid guid)
        {
            // Same hash as the comparer, so it matches FairGuidComparer-keyed collections.
            return FairGuidComparer.Default.GetHashCode(guid);
        }

        /// <summary>
        /// Determines whether the provided GUID is equal to <see cref="Guid.Empty" />
        /// </summary>
        /// <param name="guid">
        /// The GUID to compare against <see cref="Guid.Empty" />
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the GUID is empty, or <see langword="false" /> otherwise
        /// </returns>
        public static bool IsEmpty(this Guid guid)
        {
            // Compares all 16 bytes against zero.
            return FairGuidComparer.Default.Equals(Guid.Empty, guid);
        }
    }
}
