using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Hotlist information.
    /// </summary>
    [Serializable]
    public sealed class HotlistInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="HotlistInfo" /> class.
        /// </summary>
        /// <param name="id">
        /// The hotlist identifier.
        /// </param>
        /// <param name="name">
        /// The hotlist name.
        /// </param>
        /// <param name="color">
        /// The hotlist color.
        /// </param>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "Rule is ignored for .NET 7")]
        [SuppressMessage("Major Code Smell", "S3227:Anonymous delegates shouldn't be used to call methods without parameters", Justification = "Rule is not applicable when ThrowIfNull is used")]
        public HotlistInfo(Guid id, string name, string color)
        {
            // Guid.Empty is rejected, so every hotlist has a real identifier.
            this.Id = id.ThrowIf(id == Guid.Empty);
            // Name must not be null, because hotlist text is built by joining names. Color is not
            // checked and may be null.
            this.Name = name.ThrowIfNull();
            this.Color = color;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        public string Color { get; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }
    }
}
