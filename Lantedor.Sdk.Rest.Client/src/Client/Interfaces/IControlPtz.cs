/*
 * PTZ command object: a command string with two integer arguments, and optional user application
 * and user Guids.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IControlPtz : IFieldObject, INotifyPropertyChanged
    {
        string Command { get; set; }
        int Arg1 { get; set; }
        int Arg2 { get; set; }
        System.Guid? UserAppId { get; set; }
        System.Guid? UserId { get; set; }
    }
}
