/*
 * Converts between well-known text and the Point, LineString and Polygon geometries. Writing
 * builds the text in a StringBuilder: the upper-cased type name, a Z, M or ZM tag unless the
 * geometry is 2D, then EMPTY or nested parenthesised coordinate lists, encoded as UTF-8 without a
 * byte order mark. Reading loads the whole stream, splits it into tokens, and walks them with a
 * small recursive-descent Parser whose ReadGeometry consumes one geometry; ExpectEnd then rejects
 * anything left over. A nullable dimension is passed by reference through the coordinate readers,
 * so every tuple of one geometry has the same size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Lantedor.Plugins.Correlation.Wkt.Wkt
{
    /// <summary>
    /// Reads and writes well-known text for points, line strings and polygons, in 2D or with Z
    /// and/or M, e.g. "POLYGON ((0 0, 10 0, 10 10, 0 10, 0 0))" or "POINT Z (1 2 3)".
    /// Other geometry types are refused with a <see cref="NotSupportedException"/>, malformed text
    /// with a <see cref="FormatException"/>.
    /// </summary>
    public class WktSerializer : IGeometrySerializer
    {
        public Geometry Deserialize(Stream stream)
        {
            string text;
            // leaveOpen keeps the caller's stream usable after the reader is disposed, and byte
            // order mark detection lets text that starts with a mark be read in that mark's
            // encoding.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen: true))
            {
                text = reader.ReadToEnd();
            }

            var parser = new Parser(text);
            var geometry = parser.ReadGeometry();
            // Trailing tokens are an error, so "POINT (1 2) 3" throws a FormatException instead of
            // silently dropping the 3.
            parser.ExpectEnd();
            return geometry;
        }

        public void Serialize(Geometry geometry, Stream stream)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }

            var text = Write(geometry);
            // No byte order mark is written, so the bytes are plain UTF-8 text that
            // Geometry.Serialize turns back into a string.
            var bytes = new UTF8Encoding(false).GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        #region Writing

        private static string Write(Geometry geometry)
        {
            var builder = new StringBuilder();
            // The upper-cased enum name gives the keyword, e.g. GeometryType.LineString becomes
            // LINESTRING, which the Parser matches when reading.
            builder.Append(geometry.GeometryType.ToString().ToUpperInvariant());
            var dimension = geometry.Dimension;
            // Xy writes no tag. The dimension comes from the geometry itself, which for line
            // strings and polygons is the dimension of their first point.
            switch (dimension)
            {
                case Dimension.Xyz:
                    builder.Append(" Z");
                    break;
                case Dimension.Xym:
                    builder.Append(" M");
                    break;
                case Dimension.Xyzm:
                    builder.Append(" ZM");
                    break;
            }

            // The tag comes before EMPTY, as in "POINT Z EMPTY" for a point with only Z set.
            if (geometry.IsEmpty)
            {
                builder.Append(" EMPTY");
                return builder.ToString();
            }

            builder.Append(' ');
            switch (geometry)
            {
                case Point point:
                    builder.Append('(');
                    WriteCoordinates(builder, point, dimension);
                    builder.Append(')');
                    break;
                case LineString lineString:
                    WritePoints(builder, lineString.Points, dimension);
                    break;
                case Polygon polygon:
                    builder.Append('(');
                    // The exterior ring is written first, and each ring gets its own parentheses,
                    // e.g. POLYGON ((0 0, 4 0, 4 4, 0 0), (1 1, 2 1, 2 2, 1 1)).
                    var rings = new[] { polygon.ExteriorRing }.Concat(polygon.InteriorRings).ToList();
                    for (var i = 0; i < rings.Count; i++)
                    {
                        if (i > 0)
                        {
                            builder.Append(", ");
                        }
                        WritePoints(builder, rings[i].Points, dimension);
                    }
                    builder.Append(')');
                    break;
                default:
                    // Any other Geometry subclass reaches this branch. Nothing has been written to
                    // the stream yet, because Serialize writes only the finished text.
                    throw new NotSupportedException($"Geometry type {geometry.GeometryType} is not supported.");
            }

            return builder.ToString();
        }

        private static void WritePoints(StringBuilder builder, IList<Point> points, Dimension dimension)
        {
            builder.Append('(');
            for (var i = 0; i < points.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(", ");
                }
                WriteCoordinates(builder, points[i], dimension);
            }
            builder.Append(')');
        }

        private static void WriteCoordinates(StringBuilder builder, Point point, Dimension dimension)
        {
            // Every point is written with the geometry's dimension, not its own, so all tuples
            // have the same count of numbers.
            builder.Append(Format(point.X)).Append(' ').Append(Format(point.Y));
            if (dimension == Dimension.Xyz || dimension == Dimension.Xyzm)
            {
                builder.Append(' ').Append(Format(point.Z));
            }
            if (dimension == Dimension.Xym || dimension == Dimension.Xyzm)
            {
                builder.Append(' ').Append(Format(point.M));
            }
        }

        private static string Format(double? value)
        {
            // A missing value is written as 0. The round-trip format with the invariant culture
            // keeps full precision and a '.' separator, so 0.1 is written as 0.1 and 1e20 as
            // 1E+20. The Parser's double.TryParse with NumberStyles.Float reads both back.
            return value.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Reading

        private sealed class Parser
        {
            /// <summary>
            /// _tokens holds the whole text, split up front; _position is the index of the next
            /// token to consume.
            /// </summary>
            private readonly List<string> _tokens = new List<string>();
            private int _position;

            public Parser(string text)
            {
                // Parentheses and commas are tokens of their own, whitespace only separates, and
                // any other run of characters is one token: "POINT Z(1 2 3)" becomes POINT, Z, (,
                // 1, 2, 3, ).
                var i = 0;
                while (i < text.Length)
                {
                    var c = text[i];
                    if (char.IsWhiteSpace(c))
                    {
                        i++;
                    }
                    else if (c == '(' || c == ')' || c == ',')
                    {
                        _tokens.Add(c.ToString());
                        i++;
                    }
                    else
                    {
                        var start = i;
                        while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')' && text[i] != ',')
                        {
                            i++;
                        }
                        _tokens.Add(text.Substring(start, i - start));
                    }
                }
            }

            public Geometry ReadGeometry()
            {
                // Empty text fails here with the unexpected-end FormatException. Upper-casing the
                // type name lets it match in any letter case.
                var typeName = Next().ToUpperInvariant();
                var dimension = ReadDimension();
                // EMPTY is matched in any letter case. The dimension tag before it is read but not
                // kept, so "POINT Z EMPTY" gives a plain empty Point.
                var empty = PeekIs("EMPTY");
                if (empty)
                {
                    Next();
                }

                switch (typeName)
                {
                    case "POINT":
                        if (empty)
                        {
                            return new Point();
                        }
                        Expect("(");
                        var point = ReadCoordinates(ref dimension);
                        Expect(")");
                        return point;
                    case "LINESTRING":
                        return empty ? new LineString() : new LineString(ReadPoints(ref dimension));
                    case "POLYGON":
                        if (empty)
                        {
                            return new Polygon();
                        }
                        Expect("(");
                        // The first ring is the exterior and any further rings are holes. The
                        // shared dimension forces every ring to use the same tuple size.
                        var rings = new List<LineString> { new LineString(ReadPoints(ref dimension)) };
                        while (PeekIs(","))
                        {
                            Next();
                            rings.Add(new LineString(ReadPoints(ref dimension)));
                        }
                        Expect(")");
                        return new Polygon(rings[0], rings.Skip(1));
                    default:
                        throw new NotSupportedException($"Geometry type {typeName} is not supported.");
                }
            }

            public void ExpectEnd()
            {
                if (_position < _tokens.Count)
                {
                    throw new FormatException($"Unexpected '{_tokens[_position]}' after the geometry.");
                }
            }

            private Dimension? ReadDimension()
            {
                // PeekIs compares whole tokens, so a ZM token does not match the Z test and
                // reaches its own check.
                if (PeekIs("Z"))
                {
                    Next();
                    return Dimension.Xyz;
                }
                if (PeekIs("M"))
                {
                    Next();
                    return Dimension.Xym;
                }
                if (PeekIs("ZM"))
                {
                    Next();
                    return Dimension.Xyzm;
                }
                return null;
            }

            private List<Point> ReadPoints(ref Dimension? dimension)
            {
                Expect("(");
                // At least one tuple is read, so "()" fails: ReadCoordinates finds no numbers and
                // throws a FormatException.
                var points = new List<Point> { ReadCoordinates(ref dimension) };
                while (PeekIs(","))
                {
                    Next();
                    points.Add(ReadCoordinates(ref dimension));
                }
                Expect(")");
                return points;
            }

            /// <summary>
            /// Reads one coordinate tuple. Without a Z/M tag, the first tuple's size sets the
            /// dimension (3 numbers = Z, 4 = ZM); every tuple must then have that size.
            /// </summary>
            private Point ReadCoordinates(ref Dimension? dimension)
            {
                var values = new List<double>();
                // Numbers are taken up to the next punctuation token, so a stray word inside a
                // tuple throws as not a number rather than ending the tuple.
                while (_position < _tokens.Count && _tokens[_position] != "," && _tokens[_position] != ")" && _tokens[_position] != "(")
                {
                    var token = Next();
                    if (!double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    {
                        throw new FormatException($"'{token}' is not a number.");
                    }
                    values.Add(value);
                }

                // Three numbers are inferred as Z, never M; an M value needs the explicit M tag.
                // The first tuple's inferred dimension is written back through the ref parameter
                // and binds the rest.
                if (dimension == null)
                {
                    switch (values.Count)
                    {
                        case 2:
                            dimension = Dimension.Xy;
                            break;
                        case 3:
                            dimension = Dimension.Xyz;
                            break;
                        case 4:
                            dimension = Dimension.Xyzm;
                            break;
                        default:
                            throw new FormatException($"A coordinate cannot have {values.Count} values.");
                    }
                }

                // Xy needs 2 numbers, Xyzm 4, and both Xyz and Xym 3. For example, "LINESTRING (1
                // 2, 3 4 5)" infers Xy from the first tuple and throws on the second.
                var expected = dimension == Dimension.Xy ? 2 : dimension == Dimension.Xyzm ? 4 : 3;
                if (values.Count != expected)
                {
                    throw new FormatException($"Expected {expected} values in a coordinate, found {values.Count}.");
                }

                switch (dimension)
                {
                    case Dimension.Xyz:
                        return new Point(values[0], values[1], values[2]);
                    case Dimension.Xym:
                        // With the M tag, the third number is the measure, not a height.
                        return new Point(values[0], values[1], null, values[2]);
                    case Dimension.Xyzm:
                        return new Point(values[0], values[1], values[2], values[3]);
                    default:
                        return new Point(values[0], values[1]);
                }
            }

            private bool PeekIs(string token)
            {
                return _position < _tokens.Count && string.Equals(_tokens[_position], token, StringComparison.OrdinalIgnoreCase);
            }

            private string Next()
            {
                if (_position >= _tokens.Count)
                {
                    // Running out of tokens mid-geometry, as in "POINT (1 2", is reported as a
                    // FormatException.
                    throw new FormatException("Unexpected end of the geometry text.");
                }
                return _tokens[_position++];
            }

            private void Expect(string token)
            {
                var actual = Next();
                if (actual != token)
                {
                    throw new FormatException($"Expected '{token}' but found '{actual}'.");
                }
            }
        }

        #endregion
    }
}
