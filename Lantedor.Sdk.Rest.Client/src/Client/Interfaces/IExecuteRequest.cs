/*
 * Describes a request to run: method, URL, body content with its content type, headers as a string
 * map, and a nullable role id or role type.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IExecuteRequest : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        System.Guid? RoleId { get; set; }

        System.Guid? RoleType { get; set; }

        string Method { get; set; }

        string Url { get; set; }

        string Content { get; set; }

        string ContentType { get; set; }

        IDictionary<string, string> Headers { get; set; }
    }
}
