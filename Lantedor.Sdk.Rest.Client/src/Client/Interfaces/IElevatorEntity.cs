namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Elevator.
/// </summary>
/// <remarks>
/// Generated from: Elevator.cs
/// 
/// The implementation is <see cref="ElevatorEntity"/>.
/// </remarks>
public interface IElevatorEntity : IEntity
{
/// <summary>
/// Gets the unit of the car's reader if it is not an AccessPoint.
/// </summary>
    [Field("CabinReader")]
        Guid CabinReader { get; }

/// <summary>
/// Gets the floors asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetFloorsAsync(
            IQueryFilter? query = default);
/// <summary>
/// Gets the elevator entity members asynchronously.
/// </summary>
        Task<ObservableCollection<IEntity>> GetMembersAsync(
            IQueryFilter? query = default);}
