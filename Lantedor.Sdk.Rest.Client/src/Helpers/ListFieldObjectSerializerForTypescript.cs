/*
 * Encodes a list of FieldObject items as bytes for browser scripts. SerializeList first expands
 * every item's values. It then reads the first item's fields to build the columns, writing a name
 * and a type byte for each and recording them in headerFields. Each item is then written as one
 * row, with WriteValue called once per column in header order while the item's Lock is held.
 * WriteValue switches on the type words stored in headerFields, so the words added in the header
 * and the cases in WriteValue have to stay matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using FieldObject = Lantedor.Sdk.Rest.Client.Helpers.FieldObject;


namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// A simpler format for browser scripts: single-byte step and type markers, strings written as
    /// an int count of UTF-16 code units followed by 2 bytes for each unit, and no length prefix.
    /// An empty list gives an empty array.
    /// </summary>
    public static class ListFieldObjectSerializerForTypescript
    {
        /// <summary>
        /// These values are written as single bytes, so changing their order changes the wire
        /// format.
        /// </summary>
        public enum SerializationSteps
        {
            /// <summary>
            /// With default enum numbering HeaderStart is 0 and each later step is one more, up to
            /// 5 for DataEnd.
            /// </summary>
            HeaderStart,
            HeaderEntry,
            HeaderEnd,
            DataStart,
            DataEntry,
            DataEnd
        }

        /// <summary>
        /// Written as single bytes. There is no collection type, so a collection field throws.
        /// </summary>
        public enum SerializationTypes
        {
            /// <summary>
            /// Numbered from 0 for Long to 6 for Double, and each column's header entry carries one
            /// of these bytes.
            /// </summary>
            Long,
            Byte,
            Int,
            String,
            Guid,
            OptionalGuid,
            Double
        }

        public static byte[] SerializeList<T>(IEnumerable<T> data, HashSet<string> allowedFields = null) where T : FieldObject
        {
            // Holds each kept column's name with a type word, and the body loop reads it so every
            // row follows the header's order.
            var headerFields = new List<Tuple<string, string>>();
            //First iterate to ExpandValueForSerialization
            foreach (var td in data)
            {
                // data is enumerated again below, so it has to yield the same objects each time
                // for this expansion to be seen when the header and rows are read.
                td.ExpandValueForSerialization();
            }
            var firstObject = data.FirstOrDefault();
            using (var ms = new MemoryStream())
            {
                using (var br = new BinaryWriter(ms))
                {
                    // Write the header
                    if (firstObject != null)
                    {
                        // Nothing at all is written when data has no first object, not even the
                        // step bytes.
                        br.Write((byte) SerializationSteps.HeaderStart);
                        lock (firstObject.Lock)
                        {
                            // Only the first object's fields become columns, so a field that
                            // appears only on later objects is not written.
                            foreach (var se in firstObject.AllValues)
                            {
                                // A null or empty allowedFields keeps every field.
                                if (allowedFields != null && allowedFields.Count() != 0 && !allowedFields.Contains(se.Key))
                                {
                                    continue;
                                }
                                // A null value matches none of the type checks below and ends in
                                // the exception.
                                var val = se.Value.GetRaw();
                                br.Write((byte)SerializationSteps.HeaderEntry);
                                // The name is written as its char count followed by UTF-16 units,
                                // instead of BinaryWriter's string format, so a script can decode
                                // it with a simple loop.
                                br.Write(se.Key.Length);
                                // The count is in UTF-16 units, so a surrogate pair adds 2.
                                // Example: the name "id" gives the int 2 and then the bytes 69 00
                                // 64 00, since BinaryWriter writes each short low byte first.
                                foreach (var character in se.Key)
                                {
                                    br.Write((short)character);
                                }
                                
                                // Unlike ListFieldObjectSerializer, no size follows the type byte,
                                // so a reader has to know the width of every type to find the next
                                // value.
                                if (val is long)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "long"));
                                    br.Write((byte)SerializationTypes.Long);
                                }
                                else if (val is byte)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "byte"));
                                    br.Write((byte)SerializationTypes.Byte);

                                }
                                else if (val is int)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "int"));
                                    br.Write((byte)SerializationTypes.Int);
                                }
                                else if (val is string)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "string"));
                                    br.Write((byte)SerializationTypes.String);
                                }
                                else if (val is Guid)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "Guid"));
                                    br.Write((byte)SerializationTypes.Guid);
                                }
                                else if (val is Guid?)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "Guid?"));
                                    br.Write((byte)SerializationTypes.OptionalGuid);
                                }
                                else if (val is double)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "double"));
                                    br.Write((byte)SerializationTypes.Double);
                                }
                                else
                                {
                                    throw new Exception("Unknown type!");
                                }

                            }
                        }
                        // HeaderEnd is followed directly by DataStart, so a reader sees the bytes
                        // 2 and 3 back to back.
                        br.Write((byte)SerializationSteps.HeaderEnd);

                        // write the body
                        br.Write((byte)SerializationSteps.DataStart);//data start
                        foreach (var item in data)
                        {
                            // Each row starts with DataEntry, which is 4, and its values follow
                            // with no names or separators between them.
                            br.Write((byte)SerializationSteps.DataEntry); // object start

                            // Holding the item's Lock keeps code that takes the same Lock from
                            // changing the object while its row is written.
                            lock (item.Lock)
                            {
                                foreach (var column in headerFields)
                                {
                                    WriteValue(br, item, column.Item1, column.Item2);
                                }
                            }
                        }
                        br.Write((byte)SerializationSteps.DataEnd); // array end
                    }
                    return ms.ToArray();
                }
            }
        }

        private static void WriteValue<T>(BinaryWriter br, T fieldObject, string fieldName, string fieldType) where T : FieldObject
        {

            // A missing field still writes a default of the column's width, so the later columns
            // in the row stay in line.
            bool hasField = fieldObject.HasField(fieldName);
            switch (fieldType)
            {
                case "long":
                    if (hasField)
                    {
                        long lvalue = fieldObject.GetField<long>(fieldName);
                        // long and double take 8 bytes each, int 4 and byte 1, all written low
                        // byte first.
                        br.Write(lvalue);
                    }
                    else
                        br.Write((long)0);
                    break;
                case "byte":
                    if (hasField)
                    {
                        byte bValue = fieldObject.GetField<byte>(fieldName);
                        br.Write(bValue);
                    }
                    else
                        br.Write((byte)0);
                    break;
                case "int":
                    if (hasField)
                    {
                        int intValue = fieldObject.GetField<int>(fieldName);
                        br.Write(intValue);
                    }
                    else
                        br.Write(0);
                    break;
                case "string":
                    if (hasField)
                    {
                        var stringValue = fieldObject.GetField(fieldName);
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            // A null or empty string is written as a count of 0 with no characters
                            // after it.
                            br.Write(0);
                            break;
                        }

                        // Example: "ab" writes the int 2 and then 4 bytes of characters, 8 bytes
                        // in all.
                        br.Write(stringValue.Length);
                        foreach (var character in stringValue)
                        {
                            br.Write((short)character);
                        }
                    }
                    else
                        br.Write(0);
                    break;
                case "Guid":
                {
                    Guid guidValue = Guid.Empty;
                    if (hasField)
                    {
                        // A value that cannot be read as a Guid is written as Guid.Empty instead
                        // of failing the list.
                        try
                        {
                            guidValue = fieldObject.GetField<Guid>(fieldName);
                        }
                        catch
                        {
                            guidValue = Guid.Empty;
                        }
                    }
                    // The Guid goes out as text: an int with 36 for "D" format, then
                    // BinaryWriter's length-prefixed string, so the length appears twice.
                    var stringValue = guidValue.ToString();
                    // For the default "D" format this comes to 41 bytes: the int 36, one prefix
                    // byte holding 36, and the 36 characters.
                    br.Write(stringValue.Length);
                    br.Write(stringValue);
                    break;
                }
                case "Guid?":
                {
                    Guid? guidValue = Guid.Empty;
                    if (hasField)
                    {
                        // Unlike the Guid column, an exception from this read is not caught and
                        // stops the whole list.
                        var temp = fieldObject.GetField<Guid?>(fieldName);
                        if (temp != null)
                        {
                            guidValue = temp.Value;
                        }
                    }
                    // A null Guid? is written as Guid.Empty text, so the reader cannot tell it
                    // from an empty Guid.
                    var stringValue = guidValue.ToString();
                    br.Write(stringValue.Length);
                    br.Write(stringValue);
                    break;
                }
                case "double":
                    if (hasField)
                    {
                        double dblValue = fieldObject.GetField<double>(fieldName);
                        br.Write(dblValue);
                    }
                    else
                        br.Write((double)0);
                    break;
                // headerFields only ever holds the seven type words handled above, so this is
                // reached only if the two lists drift apart.
                default:
                    throw new Exception("Unknown type!");
            }
        }
    }
}
