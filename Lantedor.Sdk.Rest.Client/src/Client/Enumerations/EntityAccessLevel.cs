/*
 * Defines the entity access level strings Add, Delete, Modify, View, AddToPartition and
 * RemoveFromPartition, each equal to its identifier, with Values in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class EntityAccessLevel
    {
        public const string Add = "Add";

        public const string Delete = "Delete";

        public const string Modify = "Modify";

        public const string View = "View";

        public const string AddToPartition = "AddToPartition";

        public const string RemoveFromPartition = "RemoveFromPartition";

        /// <summary>
        /// View is at index 3 of Values, after Add, Delete and Modify.
        /// </summary>
        public static List<string> Values { get; private set;} = new List<string> { Add, Delete, Modify, View, AddToPartition, RemoveFromPartition };
    }
}
