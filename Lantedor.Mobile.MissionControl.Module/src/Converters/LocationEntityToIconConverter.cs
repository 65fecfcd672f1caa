using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Converter to convert Guid to Entity icon
/// </summary>
public class LocationEntityToIconConverter : ValueConverter<Guid, string>
{
    #region Public Properties

    /// <summary>
    /// Get/Set collection of available entity use to convert guid to icon
    /// </summary>
    public ISet<IEntity> AvailableEntities
    {
        get;
        set;
    }

    #endregion Public Properties

    #region Public Methods

    /// <inheritdoc/>
    public override string Convert(Guid value)
    {
        // Unlike the name converter, there is no null check on the set, so converting before it is
        // assigned throws; an unknown id passes a null entity on.
        var entity = AvailableEntities.FirstOrDefault(entity => entity.Id == value);

        // The icon lookup is delegated to the shared entity converter; its result is turned into
        // text with ToString, so a null result throws.
        return new EntityToIconConverter().Convert(entity, null, null, null).ToString();
    }

    #endregion Public Methods
}
