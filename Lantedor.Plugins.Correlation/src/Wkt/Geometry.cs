using System.IO;
using System.Text;

namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// Base of the simple feature geometries. Text forms are read and written through an
    /// <see cref="IGeometrySerializer"/>.
    /// </summary>
    public abstract class Geometry
    {
        public abstract GeometryType GeometryType { get; }

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Dimension of the coordinates, taken from the first point; an empty geometry is Xy.
        /// </summary>
        public abstract Dimension Dimension { get; }

        /// <summary>
        /// Reads a geometry from its text with the serializer TSerializer.
        /// </summary>
        public static Geometry Deserialize<TSerializer>(string value) where TSerializer : IGeometrySerializer, new()
        {
            using (var stream = new MemoryStream(new UTF8Encoding(false).GetBytes(value ?? string.Empty)))
            {
                return new TSerializer().Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes this geometry as text with the serializer TSerializer.
        /// </summary>
        public string Serialize<TSerializer>() where TSerializer : IGeometrySerializer, new()
        {
            using (var stream = new MemoryStream())
            {
                new TSerializer().Serialize(this, stream);
                return new UTF8Encoding(false).GetString(stream.ToArray());
            }
        }
    }
}
