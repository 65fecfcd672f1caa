/*
 * Arms an intrusion area using a scope, an arming type and a delay taken from the module's enums,
 * and completes with a bool.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    public interface IIntrusionAreaArmingService
    {
        Task<bool> ArmArea(IIntrusionAreaEntity area, ArmingScopeId scope, ArmingTypeId type, TimeSpan delay);
    }
}
