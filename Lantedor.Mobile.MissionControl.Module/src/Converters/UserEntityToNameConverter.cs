using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Converter to <see cref="Guid"/> to <see cref="string"/>
/// </summary>
public class UserEntityToNameConverter : ValueConverter<Guid, string>
{
	#region Public Properties

	/// <summary>
	/// Get/Set collection of available users for users to convert guid to name
	/// </summary>
	public ISet<IUserEntity> AvailableUsers { get; set; }

	#endregion Public Properties

	#region Public Methods

	/// <summary>
	/// Convert <see cref="Guid"/> to <see cref="string"/>
	/// </summary>
	/// <param name="value">source guid</param>
	/// <returns>an instance of <see cref="string"/></returns>
	public override string Convert(Guid value)
	{
		var converter = new EntityToNameConverter();
		// The set must be assigned before this runs, since it is not null-checked; an unknown id
		// passes a null entity to the name converter.
		var entity = AvailableUsers.FirstOrDefault(user => user.Id == value);
		var result = ((IValueConverter)converter).Convert(entity, null, null, null);

		return result.ToString();
	}

	/// <summary>
	/// Convert <see cref="string"/> to <see cref="Guid"/>
	/// </summary>
	/// <param name="value">User name as <see cref="string"/>.</param>
	/// <returns>an instance of Guid.</returns>
	public override Guid ConvertBack(string value)
	{
		if (AvailableUsers is null)
			return Guid.Empty;

		// Tries "First Last" before the entity name, so a user whose full name matches wins over
		// another whose Name matches.
		var userEntity = AvailableUsers.FirstOrDefault(user => value == $"{user.FirstName} {user.LastName}");

		if (userEntity is not null)
			return userEntity.Id;

		var entity = AvailableUsers.FirstOrDefault(user => user.Name == value);

		// Guid.Empty means no user matched either form.
		return entity is null ? Guid.Empty : entity.Id;
	}

	#endregion Public Methods
}
