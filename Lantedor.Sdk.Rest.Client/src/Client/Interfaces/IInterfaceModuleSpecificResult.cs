/*
 * Field object that pairs an interface module type name with an XML information string.
 */
using System;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;
using System.Net;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IInterfaceModuleSpecificResult : IFieldObject
    {
        /// <summary>
        /// nameof makes each wire name equal to its property name and keeps the two in step when
        /// the property is renamed.
        /// </summary>
        [Field(nameof(InterfaceModuleType))]
        string InterfaceModuleType { get; set; }

        [Field(nameof(XmlInfo))]
        string XmlInfo { get; set; }
    }
}
