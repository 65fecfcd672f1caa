using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Permit information.
    /// </summary>
    [Serializable]
    public sealed class PermitInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="PermitInfo" /> class.
        /// </summary>
        /// <param name="hasValidPermit">
        /// A <see cref="bool" /> value indicating whether <see cref="PermitInfo" />.
        /// </param>
        /// <param name="permitName">
        /// The permit name.
        /// </param>
        /// <param name="validationStatus">
        /// A <see cref="ValidationStatus" /> value.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Rule is ignored for .NET 7")]
        [SuppressMessage("Major Code Smell", "S3227:Anonymous delegates shouldn't be used to call methods without parameters", Justification = "Rule is not applicable when ThrowIfNull is used")]        
        public PermitInfo(bool hasValidPermit, string permitName, ValidationStatus validationStatus)
        {
            // HasValidPermit is stored independently of ValidationStatus, and nothing keeps the
            // two consistent.
            this.HasValidPermit = hasValidPermit;
            // PermitName must not be null; use string.Empty when there is no permit, as
            // ParkingInfo.CreateDefault does.
            this.PermitName = permitName.ThrowIfNull();
            // The display converters use only ValidationStatus, not HasValidPermit, to choose the
            // colour, icon and text.
            this.ValidationStatus = validationStatus;
        }

        /// <summary>
        /// Gets a <see cref="bool" /> value indicating whether <see cref="PermitInfo" />.
        /// </summary>
        public bool HasValidPermit { get; }

        /// <summary>
        /// Gets the permit name.
        /// </summary>
        public string PermitName { get; }

        /// <summary>
        /// Gets the validation status.
        /// </summary>
        public ValidationStatus ValidationStatus { get; }
    }
}
