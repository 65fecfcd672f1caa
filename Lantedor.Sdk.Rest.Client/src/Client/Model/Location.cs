using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
	/// <summary>
	/// Location.
	/// </summary>
	public class Location : FieldObject
	{
		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		/// <value>The address.</value>
		[Field("Address")]
		public string Address
		{
			// Location is a plain FieldObject rather than an entity. It has no entity type and no
			// change flags on its fields.
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets the altitude.
		/// </summary>
		/// <value>The altitude.</value>
		[Field("Altitude")]
		public double Altitude
		{
			// Latitude, Longitude and Altitude read through GetField<double>. Each field maps by
			// its own name, independent of the others.
			get { return GetField<double>(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets the latitude.
		/// </summary>
		/// <value>The latitude.</value>
		[Field("Latitude")]
		public double Latitude
		{
			get { return GetField<double>(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets the longitude.
		/// </summary>
		/// <value>The longitude.</value>
		[Field("Longitude")]
		public double Longitude
		{
			get { return GetField<double>(); }
			set { SetField(value); }
		}
	}
}
