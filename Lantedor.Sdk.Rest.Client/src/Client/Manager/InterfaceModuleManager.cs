/*
 * Wraps the interface-module endpoint that returns information specific to a given module type
 * name. The request body is a one-field object holding InterfaceModuleType, which is posted to
 * interfacemodulespecific. The response is mapped into InterfaceModuleSpecificResult, which holds
 * the module type and an XML string as named fields.
 */
#nullable enable

using System;

using Newtonsoft.Json.Linq;

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Threading;
using System.Threading.Tasks;
using System.Net;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class InterfaceModuleManager : EntityManager, IInterfaceModuleManager
    {
        public InterfaceModuleManager() : base("v2/entities/InterfaceModules")
        {
        }

        public class InterfaceModuleSpecificResult : FieldObject, IInterfaceModuleSpecificResult
        {
            [Field(nameof(InterfaceModuleType))]
            public string InterfaceModuleType
            {
                get => GetField(nameof(InterfaceModuleType));
                set => SetField(newValue: value, propertyName: nameof(InterfaceModuleType));
            }

            [Field(nameof(XmlInfo))]
            public string XmlInfo
            {
                get => GetField(nameof(XmlInfo));
                set => SetField(newValue: value, propertyName: nameof(XmlInfo));
            }

            public override void InitializeAllFields()
            {
                SetField(nameof(InterfaceModuleType), "");
                SetField(nameof(XmlInfo), "");
            }
        }

        /// <summary>
        /// The coreBuilder callback turns a 200 or 201 reply into a populated result. Any other
        /// status, such as 404, produces a null result.
        /// </summary>
        public Task<IInterfaceModuleSpecificResult?> GetInterfaceModuleSpecificAsync(String interfaceModuleType, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IInterfaceModuleSpecificResult?>> coreBuilder = response =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var result = new InterfaceModuleSpecificResult();
                    result.LoadFields(response.Get());
                    return Task.FromResult<IInterfaceModuleSpecificResult?>(result);
                }
                return Task.FromResult<IInterfaceModuleSpecificResult?>(null);
            };
            // The body carries only InterfaceModuleType, under the same key name that the result
            // class uses. It is serialized with ToJson(false), and the optional token is passed
            // through unchanged.
            FieldObject dataContract = new FieldObject();
                        dataContract.SetField("InterfaceModuleType", interfaceModuleType);
            return ExecuteRequestTransactionAsync("interfacemodulespecific", "POST", dataContract.ToJson(false), coreBuilder, token);
        }
    }
}
