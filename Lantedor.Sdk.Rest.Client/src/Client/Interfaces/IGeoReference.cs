/*
 * Describes a georeference as a list of target coordinates, a list of source points and a validity
 * flag. Nothing in this type ties the lengths of the two lists together.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IGeoReference" />
    /// </summary>
    public interface IGeoReference : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        IList<ICoordinate> TargetPoints { get; set; }
        IList<IPoint> SourcePoints { get; set; }
        bool IsValid { get; set; }
    }
}
