using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Parking information.
    /// </summary>
    [Serializable]
    public sealed class ParkingInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ParkingInfo" /> class.
        /// </summary>
        /// <param name="readInfo">
        /// A <see cref="ReadInfo" /> instance.
        /// </param>
        /// <param name="permitInfo">
        /// A <see cref="PermitInfo" /> instance.
        /// </param>
        /// <param name="hotlistsMatches">
        /// An <see cref="IList{T}" />, where <c> T </c> is <see cref="HotlistInfo" />.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Rule is ignored for .NET 7")]
        [SuppressMessage("Major Code Smell", "S3227:Anonymous delegates shouldn't be used to call methods without parameters", Justification = "Rule is not applicable when ThrowIfNull is used")]        public ParkingInfo(ReadInfo readInfo, PermitInfo permitInfo, IList<HotlistInfo> hotlistsMatches)
        {
            // All three parts are required; use an empty list when there are no hotlist hits
            // rather than passing null.
            this.ReadInfo = readInfo.ThrowIfNull();
            this.PermitInfo = permitInfo.ThrowIfNull();
            // The list is stored by reference, so changes made by the caller are visible through
            // HotlistsMatches.
            this.HotlistsMatches = hotlistsMatches.ThrowIfNull();
        }

        /// <summary>
        /// Gets a <see cref="ReadInfo" /> instance.
        /// </summary>
        public ReadInfo ReadInfo { get; }

        /// <summary>
        /// Gets a <see cref="PermitInfo" /> instance.
        /// </summary>
        public PermitInfo PermitInfo { get; }

        /// <summary>
        /// Gets an <see cref="IList{T}" />, where <c> T </c> is <see cref="HotlistInfo" />.
        /// </summary>
        public IList<HotlistInfo> HotlistsMatches { get; }

        /// <summary>
        /// Gets a new instance of the <see cref="ParkingInfo" /> class.
        /// </summary>
        public static ParkingInfo CreateDefault()
        {
            // The default has no plate number, no permit and no hits, so the display converters
            // show the no-plate state.
            return new ParkingInfo(ReadInfo.CreateDefault(), new PermitInfo(false, string.Empty, ValidationStatus.NoPermit), new List<HotlistInfo>());
        }
    }
}
