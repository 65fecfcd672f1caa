/*
 * Manager contract with one asynchronous call that fetches a specific result for a given interface
 * module type name.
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
    public interface IInterfaceModuleManager : IEntityManager
    {
        /// <summary>
        /// The result is nullable, so callers must handle a null result.
        /// </summary>
        Task<IInterfaceModuleSpecificResult?> GetInterfaceModuleSpecificAsync(String interfaceModuleType, CancellationToken? token = null);
    }
}
