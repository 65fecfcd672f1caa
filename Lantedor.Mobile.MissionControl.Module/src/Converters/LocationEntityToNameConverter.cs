using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Converter to convert Guid to Entity name
/// </summary>
public class LocationEntityToNameConverter : ValueConverter<Guid, string>
{
    #region Public Properties

    /// <summary>
    /// Get/Set collection of available entity use to convert guid to name
    /// </summary>
    public ISet<IEntity> AvailableEntities
    {
        get;
        set;
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Convert <see cref="string"/> to <see cref="Guid"/>
    /// </summary>
    /// <param name="value">Entity name as <see cref="string"/>.</param>
    /// <returns>an instance of Guid.</returns>
    public override Guid ConvertBack(string value)
    {
        // Guid.Empty stands for "no entity" both here and when no name matches.
        if (AvailableEntities is null)
            return Guid.Empty;

        // Exact, case-sensitive match on display name; duplicate names resolve to the first entity
        // the set enumerates.
        var entity = AvailableEntities.FirstOrDefault(entity => entity.Name == value);

        return entity is null ? Guid.Empty : entity.Id;
    }

    /// <inheritdoc/>
    public override string Convert(Guid value)
    {
        // The set must be assigned before this runs, since it is not checked for null; an
        // unmatched id hands a null entity to the name converter.
        var entity = AvailableEntities.FirstOrDefault(entity => entity.Id == value);

        // The cast selects the object-typed Convert of the shared converter; its result is turned
        // into text with ToString, so a null result throws.
        return ((IValueConverter)new EntityToNameConverter()).Convert(entity, null, null, null).ToString();
    }

    #endregion Public Methods
}
