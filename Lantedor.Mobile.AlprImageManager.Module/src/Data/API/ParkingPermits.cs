using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Parking permits.
    /// </summary>
    [Serializable]
    public sealed class ParkingPermits
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ParkingPermits" /> class.
        /// </summary>
        /// <param name="current">
        /// An <see cref="IList{T}" />, where <c> T </c> is <see cref="ParkingPermit" />.
        /// </param>
        /// <param name="others">
        /// An <see cref="IList{T}" />, where <c> T </c> is <see cref="ParkingPermit" />.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Rule is ignored for .NET 7")]
        [SuppressMessage("Major Code Smell", "S3227:Anonymous delegates shouldn't be used to call methods without parameters", Justification = "Rule is not applicable when ThrowIfNull is used")]
        public ParkingPermits(IList<ParkingPermit> current, IList<ParkingPermit> others)
        {
            // Both lists are required; pass empty lists rather than null when there are no
            // permits.
            this.Current = current.ThrowIfNull();
            this.Others = others.ThrowIfNull();
        }

        /// <summary>
        /// Gets an <see cref="IList{T}" />, where <c> T </c> is <see cref="ParkingPermit" />.
        /// </summary>
        public IList<ParkingPermit> Current { get; }

        /// <summary>
        /// Gets an <see cref="IList{T}" />, where <c> T </c> is <see cref="ParkingPermit" />.
        /// </summary>
        public IList<ParkingPermit> Others { get; }

        /// <summary>
        /// Gets a new instance of the <see cref="ParkingPermits"/> class.
        /// </summary>
        public static ParkingPermits CreateDefault()
        {
            // Array.Empty returns a fixed-size shared instance, so Add on either list of the
            // default throws NotSupportedException.
            return new ParkingPermits(Array.Empty<ParkingPermit>(), Array.Empty<ParkingPermit>());
        }
    }
}
