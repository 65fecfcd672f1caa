using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// A GUID comparer that uses all the bytes of the GUID when comparing
    /// </summary>
    /// <remarks>
    /// The implementation of <see cref="Guid.GetHashCode" /> only hashes the first 8 bytes of the GUID, which in some
    /// circumstances it can cause collisions (especially on sequential GUIDs).
    /// This class uses all the bytes of the GUID for creating the hash code.
    /// </remarks>
    public class FairGuidComparer : IEqualityComparer<Guid>, System.Collections.IEqualityComparer
    {
        /// <summary>
        /// Gets an <see cref="IEqualityComparer{Guid}" /> using all the bytes of the GUID when generating the hash code
        /// </summary>
        public static FairGuidComparer Default { get; } = new FairGuidComparer();

        /// <summary>
        /// Determines whether two GUIDs are equal
        /// </summary>
        /// <param name="left">
        /// The first GUID to compare
        /// </param>
        /// <param name="right">
        /// The second GUID to compare
        /// </param>
        /// <returns>
        /// <see langword="true" /> if both GUIDs are equal, or <see langword="false" /> otherwise
        /// </returns>
        public unsafe bool Equals(Guid left, Guid right)
        {
            // Reads the 16-byte GUID as two 64-bit halves, so equality is two compares.
            var ptrLeft = (long*)&left;
            var ptrRight = (long*)&right;

            var ptrLeftUInt64_0 = *ptrLeft;
            var ptrLeftUInt64_1 = ptrLeft[1];
            var ptrRightUInt64_0 = *ptrRight;
            var ptrRightUInt64_1 = ptrRight[1];

            var result =
            ptrLeftUInt64_0 == ptrRightUInt64_0 &&
            ptrLeftUInt64_1 == ptrRightUInt64_1;

            return result;
        }

        /// <summary>
        /// Gets a (fair) hash value for a GUID using all of its bytes (i.e. avoids the same bytes combinations!)
        /// </summary>
        /// <param name="guid">
        /// The GUID to hash
        /// </param>
        /// <returns>
        /// The hashing value
        /// </returns>
        public unsafe int GetHashCode(Guid guid)
        {
            // Mixes all four 32-bit words with a multiplier of 397 and XOR; overflow just wraps
            // since the code is unchecked.
            var ptr = (int*)&guid;

            var ptrInt32_0 = *ptr;
            var ptrInt32_1 = ptr[1];
            var ptrInt32_2 = ptr[2];
            var ptrInt32_3 = ptr[3];

            return ((((ptrInt32_0 * 397) ^ ptrInt32_1) * 397) ^ ptrInt32_2) * 397 ^ ptrInt32_3;
        }

        // IEqualityComparer implementation

        bool System.Collections.IEqualityComparer.Equals(object x, object y)
        {
            // Unboxing throws for null or non-GUID arguments.
            var left = (Guid)x;
            var right = (Guid)y;

            return Equals(left, right);
        }

        int System.Collections.IEqualityComparer.GetHashCode(object obj)
        {
            var guid = (Guid)obj;

            return GetHashCode(guid);
        }
    }
}
