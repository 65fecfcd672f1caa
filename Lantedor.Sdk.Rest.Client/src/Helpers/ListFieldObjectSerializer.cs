/*
 * Converts lists of field objects to and from a binary format: a 4-byte little-endian count of the
 * bytes after it; then, for a non-empty list, a header between the strings h+ and h- naming each
 * column with its type name and byte width; then rows, each opened by a 1 byte, with a 0 byte
 * after the last. Columns and types come from the first object's cached raw values. WriteValue
 * fills missing fields with defaults so every row matches the header, and DeserializeListAsync
 * buffers the counted bytes and rebuilds each object column by column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;



namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class ListFieldObjectSerializer
    {
        /// <summary>
        /// allowedFields limits the columns by key; null or an empty set keeps every field of the
        /// first object.
        /// </summary>
        public static byte[] SerializeList<T>(IEnumerable<T> data, HashSet<string> allowedFields = null) where T : FieldObject
        {
            var headerFields = new List<Tuple<string, string>>();
            //First iterate to ExpandValueForSerialization
            foreach (var td in data)
            {
                // Every item is expanded before the header is built from the first item's raw
                // values.
                td.ExpandValueForSerialization();
            }
            var firstObject = data.FirstOrDefault();
            using (var ms = new MemoryStream())
            {
                using (var br = new BinaryWriter(ms))
                {
                    // Placeholder for the length prefix, overwritten at the end once the total
                    // size is known.
                    br.Write(0);
                    // Write the header
                    if (firstObject != null)
                    {
                        br.Write("h+");
                        // The first object's lock is held while its AllValues are enumerated for
                        // the header.
                        lock (firstObject.Lock)
                        {
                            foreach (var se in firstObject.AllValues)
                            {
                                if (allowedFields != null && allowedFields.Count() != 0 && !allowedFields.Contains(se.Key))
                                {
                                    continue;
                                }
                                br.Write(se.Key);
                                // The column type comes from the runtime type of the cached raw
                                // value; any other type, or a null raw value, matches no branch
                                // and throws.
                                if (se.Value.GetRaw() is long)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "long"));
                                    br.Write("long");
                                    br.Write(8);
                                }
                                else if (se.Value.GetRaw() is byte)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "byte"));
                                    br.Write("byte");
                                    br.Write(1);
                                }
                                else if (se.Value.GetRaw() is int)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "int"));
                                    br.Write("int");
                                    br.Write(4);
                                }
                                else if (se.Value.GetRaw() is string)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "string"));
                                    br.Write("string");
                                    // Width -1 marks variable length, since BinaryWriter writes
                                    // each string with its own length prefix.
                                    br.Write(-1);
                                }
                                else if (se.Value.GetRaw() is Guid)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "Guid"));
                                    br.Write("Guid");
                                    br.Write(16);
                                }
                                else if (se.Value.GetRaw() is Guid?)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "Guid?"));
                                    br.Write("Guid?");
                                    br.Write(16);
                                }
                                else if (se.Value.GetRaw() is double)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "double"));
                                    br.Write("double");
                                    br.Write(8);
                                }
                                else if (se.Value.GetRaw() is FieldObject.IFieldCollection)
                                {
                                    headerFields.Add(new Tuple<string, string>(se.Key, "IFieldCollection"));
                                    br.Write("IFieldCollection");
                                    // Collections are sent as JSON text, so they are variable
                                    // length too.
                                    br.Write(-1);
                                }
                                else
                                {
                                    throw new Exception("Unknown type!");
                                }

                            }
                        }
                        // h- closes the header; the reader collects name, type and width triples
                        // until it meets this string.
                        br.Write("h-");

                        // write the body
                        foreach (var item in data)
                        {
                            // Each row starts with 1; WriteValue then writes one value per header
                            // column, in header order.
                            br.Write((byte)1); // object start

                            lock (item.Lock)
                            {
                                foreach (var column in headerFields)
                                {
                                    WriteValue(br, item, column.Item1, column.Item2);
                                }
                            }
                        }
                        // A 0 byte ends the rows, so the reader stops without needing a row count.
                        br.Write((byte)0); // array end
                    }

                    var ret = ms.ToArray();
                    // The count leaves out the 4 prefix bytes; an empty list leaves only the
                    // placeholder, giving count 0.
                    var count = ret.Length - 4;

                    // The count is stored low byte first, as BinaryWriter lays out an int: 300
                    // (0x12C) becomes 2C 01 00 00.
                    ret[0] = (byte)(count);
                    ret[1] = (byte)(count >> 8);
                    ret[2] = (byte)(count >> 16);
                    ret[3] = (byte)(count >> 24);
                    return ret;
                }
            }
        }

        public static async Task<List<T>> DeserializeListAsync<T>(Stream stream) where T : FieldObject, new()
        {
            var results = new List<T>();
            using (var asyncReader = new Helpers.AsyncStreamReader(stream))
            {
                var columnInfo = new List<Tuple<string, string, int>>();
                // The prefix counts only the bytes after it, so exactly length more bytes are
                // read; a negative length throws and zero gives an empty list.
                int length = (await asyncReader.ReadIntAsync()).Value;
                if (length < 0)
                    throw new InvalidDataException("Invalid list length");
                if (length == 0)
                    return results;
                byte[] data;
                using (var received = new MemoryStream())
                {
                    // Bytes are copied in chunks of at most 81920: a length of 200000 is read as
                    // 81920, 81920 and 36160.
                    var chunk = new byte[Math.Min(length, 81920)];
                    int remaining = length;
                    while (remaining > 0)
                    {
                        int count = Math.Min(remaining, chunk.Length);
                        await asyncReader.ReadStreamAsync(chunk, count, CancellationToken.None);
                        received.Write(chunk, 0, count);
                        remaining -= count;
                    }
                    data = received.ToArray();
                }
                using (var ms = new MemoryStream(data))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        // The body must begin with h+; anything else throws.
                        var fieldName = reader.ReadString();
                        if (fieldName != "h+")
                        {
                            throw new Exception("didn't find the h+");
                        }

                        // Reads name, type and width triples until the name h- appears.
                        while (fieldName != "h-")
                        {
                            fieldName = reader.ReadString();
                            if (fieldName != "h-")
                            {
                                var fieldType = reader.ReadString();
                                var fieldLen = reader.ReadInt32();
                                columnInfo.Add(new Tuple<string, string, int>(fieldName, fieldType, fieldLen));
                            }
                        }

                        // Starting at 1 lets the loop read the first marker; a marker of 0 ends
                        // the list.
                        byte byteValue = 1;
                        while (byteValue == 1)
                        {
                            byteValue = reader.ReadByte();
                            if (byteValue != 0)
                            {
                                var newObj = new T();
                                // Values are read in header column order, the same order
                                // WriteValue wrote them.
                                foreach (var column in columnInfo)
                                {
                                    if (column.Item2 == "long")
                                    {
                                        newObj.SetFieldValue(column.Item1, reader.ReadInt64());
                                    }
                                    else if (column.Item2 == "byte")
                                    {
                                        newObj.SetFieldValue(column.Item1, reader.ReadByte());
                                    }
                                    else if (column.Item2 == "int")
                                    {
                                        // Int columns, like collection columns below, go through
                                        // SetField; the other types use SetFieldValue.
                                        newObj.SetField(column.Item1, reader.ReadInt32());
                                    }
                                    else if (column.Item2 == "string")
                                    {
                                        newObj.SetFieldValue(column.Item1, reader.ReadString());
                                    }
                                    else if (column.Item2 == "Guid")
                                    {
                                        newObj.SetFieldValue(column.Item1, new Guid(reader.ReadBytes(16)));
                                    }
                                    else if (column.Item2 == "Guid?")
                                    {
                                        // Guid? is read exactly like Guid, so a null written as
                                        // Guid.Empty comes back as Guid.Empty.
                                        newObj.SetFieldValue(column.Item1, new Guid(reader.ReadBytes(16)));
                                    }
                                    else if (column.Item2 == "double")
                                    {
                                        newObj.SetFieldValue(column.Item1, reader.ReadDouble());
                                    }
                                    else if (column.Item2 == "IFieldCollection")
                                    {
                                        // Collection columns hold JSON array text that is parsed
                                        // back into a JArray.
                                        newObj.SetField(column.Item1, JArray.Parse(reader.ReadString()));
                                    }
                                    else
                                    {
                                        // A type name not handled above is skipped by the byte
                                        // width declared for it in the header.
                                        reader.ReadBytes(column.Item3);
                                    }
                                }
                                results.Add(newObj);
                            }
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Writes one column of one row in the binary form the reader expects for fieldType; a
        /// field the object lacks is written as zero, an empty string or Guid.Empty so the row
        /// keeps every column.
        /// </summary>
        private static void WriteValue<T>(BinaryWriter br, T fieldObject, string fieldName, string fieldType) where T : FieldObject
        {

            bool hasField = fieldObject.HasField(fieldName);
            switch (fieldType)
            {
                case "long":
                    if (hasField)
                    {
                        long lvalue = fieldObject.GetField<long>(fieldName);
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
                        // Null text becomes an empty string, since BinaryWriter cannot write a
                        // null string.
                        if (string.IsNullOrEmpty(stringValue))
                        {
                            stringValue = "";
                        }
                        br.Write(stringValue);
                    }
                    else
                        br.Write("");
                    break;
                case "Guid":
                    if (hasField)
                    {
                        Guid guidValue = fieldObject.GetField<Guid>(fieldName);
                        // ToByteArray gives the 16 bytes that new Guid(byte[]) reads back on the
                        // other side.
                        br.Write(guidValue.ToByteArray());
                    }
                    else
                        br.Write(Guid.Empty.ToByteArray());
                    break;
                case "Guid?":
                    if (hasField)
                    {
                        var guidValue = fieldObject.GetField<Guid?>(fieldName);
                        if (guidValue.HasValue)
                        {
                            br.Write(guidValue.Value.ToByteArray());
                        }
                        else
                        {
                            br.Write(Guid.Empty.ToByteArray());
                        }
                    }
                    else
                        br.Write(Guid.Empty.ToByteArray());
                    break;
                case "double":
                    if (hasField)
                    {
                        double dblValue = fieldObject.GetField<double>(fieldName);
                        br.Write(dblValue);
                    }
                    else
                        br.Write((double)0);
                    break;
                case "IFieldCollection":
                    if (hasField)
                    {
                        // The collection is taken from the raw cached value of the matching entry
                        // and written as its JSON text.
                        var entry = fieldObject.AllValues.First(x => x.Key == fieldName);
                        var collection = (FieldObject.IFieldCollection)entry.Value.GetRaw();
                        var jsonValue = collection.ToJson().ToString();
                        if (string.IsNullOrEmpty(jsonValue))
                        {
                            jsonValue = "";
                        }
                        br.Write(jsonValue);
                    }
                    else
                        br.Write("");
                    break;
                default:
                    // A type name outside the set the header can produce throws.
                    throw new Exception("Unknown type!");
            }
        }


    }
}
