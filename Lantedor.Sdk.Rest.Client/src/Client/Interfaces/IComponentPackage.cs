/*
 * Describes a downloadable component package with identity, version, hash and hash type, size,
 * release date, links, install rules and free-form additional data, plus nested packages as
 * dependencies.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IComponentPackage : IFieldObject, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        string? Name { get; set; }
        string? Version { get; set; }
        string Hash { get; set; }
        string HashType { get; set; }
        bool IsMandatory { get; set; }
        DateTime? InstallBefore { get; set; }
        bool IsAdminRequired { get; set; }
        string? DownloadUrl { get; set; }
        string? ReleaseNotesUrl { get; set; }
        DateTime ReleaseDate { get; set; }
        ulong Size { get; set; }
        /// <summary>
        /// Dependencies is typed as the same interface, so packages can nest into a tree; the list
        /// itself is nullable.
        /// </summary>
        IList<IComponentPackage>? Dependencies { get; set; }
        string? AdditionalData { get; set; }
    }
}
