using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Parking permit.
    /// </summary>
    [Serializable]
    public sealed class ParkingPermit
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ParkingPermit" /> class.
        /// </summary>
        /// <param name="id">
        /// The parking permit identifier.
        /// </param>
        /// <param name="name">
        /// The parking permit name.
        /// </param>
        /// <param name="type">
        /// A <see cref="ParkingPermitType" /> value.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Rule is ignored for .NET 7")]
        [SuppressMessage("Major Code Smell", "S3227:Anonymous delegates shouldn't be used to call methods without parameters", Justification = "Rule is not applicable when ThrowIfNull is used")]        
        public ParkingPermit(string id, string name, ParkingPermitType type)
        {
            // Id and Name must not be null, but empty strings are accepted.
            this.Id = id.ThrowIfNull();
            this.Name = name.ThrowIfNull();
            // Type is an enum and is not range-checked, so undefined values pass through.
            this.Type = type;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets a <see cref="ParkingPermitType" /> value.
        /// </summary>
        public ParkingPermitType Type { get; }
    }
}
