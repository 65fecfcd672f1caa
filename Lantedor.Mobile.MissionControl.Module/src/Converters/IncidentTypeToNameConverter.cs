using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.MissionControl.Models;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.MissionControl.Converters
{
	/// <summary>
	/// Converter to convert Incident type to text
	/// </summary>
	public class IncidentTypeToNameConverter : ValueConverter<IncidentType, string>
	{
		#region Public Properties

		/// <summary>
		/// Get/Set collection to available incident type
		/// </summary>
		public ISet<IncidentType> AvailableTypes
		{
			get;
			set;
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Returns incident type from text
		/// </summary>
		/// <param name="value">text as source</param>
		/// <returns>Incident type</returns>
		public override IncidentType ConvertBack(string value)
		{
			// Returns null until the set is assigned, so a binding evaluated before the types load
			// yields no type instead of throwing.
			if (AvailableTypes is null)
				return null;

			// Matches on exact, case-sensitive name; if two types share a name the first the set
			// enumerates wins, and an unknown name gives null.
			return AvailableTypes.FirstOrDefault(Type => Type.Name == value);
		}

		/// <summary>
		/// Converts incident type to text
		/// </summary>
		/// <param name="value">Incident type as source</param>
		/// <returns>text</returns>
		public override string Convert(IncidentType value)
		{
			// Throws on a null type; no null check is made here.
			return value.Name;
		}

		#endregion Public Methods
	}
}
