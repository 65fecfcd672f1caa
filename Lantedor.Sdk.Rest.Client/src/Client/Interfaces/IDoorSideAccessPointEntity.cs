namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject DoorSideAccessPoint.
/// </summary>
/// <remarks>
/// Generated from: DoorSideAccessPoint.cs
/// 
/// The implementation is <see cref="DoorSideAccessPointEntity"/>.
/// </remarks>
public interface IDoorSideAccessPointEntity : IDoorAccessPointEntity
{

/// <summary>
/// Gets the rules asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetRulesAsync(
            IQueryFilter? query = default);
/// <summary>
/// Force the device state to shunt or reset asynchronously.
/// </summary>
        Task<IRestResponse> SetDeviceStateAsync(
            bool shunt,
            CancellationToken? token = default);}
