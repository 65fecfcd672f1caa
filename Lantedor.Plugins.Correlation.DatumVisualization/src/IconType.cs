using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Correlation icon's <see cref="IconType"/>.
    /// </summary>
    public enum IconType
    {
        /// <summary>
        /// Represents an invalid <see cref="IconType"/>
        /// </summary>
        None = 0,

        /// <summary>
        /// Represents a loaded icon from a set of resources
        /// </summary>
        [EnumMember(Value = "Image")]
        Image,

        /// <summary>
        /// Represents a path-based icon, which can be scaled to any size.
        /// </summary>
        [EnumMember(Value = "Shape")]
        Shape,

        /// <summary>
        /// Represents an expression based icon
        /// </summary>
        [EnumMember(Value = "Expression")]
        Expression,

        /// <summary>
        /// Represents an icon the host has already drawn into a buffered image
        /// </summary>
        [EnumMember(Value = "BufferedImage")]
        BufferedImage
    }
}
