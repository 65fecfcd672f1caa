using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
	/// <summary>
	/// Permit entity.
	/// </summary>
	[EntityType("Permits", typeof(IPermitEntity), typeof(PermitEntity))]
	public class PermitEntity : ContentFileEntity, IPermitEntity
	{
		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		[Field("Color")]
		public string Color
		{
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Lantedor.Sdk.Rest.Client.Client.Model.PermitEntity"/> download only at logon.
		/// </summary>
		/// <value><c>true</c> if download only at logon; otherwise, <c>false</c>.</value>
		[Field("DownloadOnlyAtLogon")]
		public bool DownloadOnlyAtLogon
		{
			get { return GetField<bool>(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Lantedor.Sdk.Rest.Client.Client.Model.PermitEntity"/> expeditive transfer.
		/// </summary>
		/// <value><c>true</c> if expeditive transfer; otherwise, <c>false</c>.</value>
		[Field("ExpeditiveTransfer")]
		public bool ExpeditiveTransfer
		{
			get { return GetField<bool>(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Lantedor.Sdk.Rest.Client.Client.Model.PermitEntity"/> class.
		/// </summary>
		public PermitEntity() : base("Permits")
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Lantedor.Sdk.Rest.Client.Client.Model.PermitEntity"/> class.
		/// </summary>
		/// <param name="source">Source.</param>
		public PermitEntity(IEntity source)
			: base(source)
		{

		}

		/// <summary>
		/// Gets a list of polygons asynchronously.
		/// </summary>
		/// <returns>The polygons async.</returns>
		public Task<List<IFieldObject>> GetPolygonsAsync()
		{
			// Requests the permit's "Polygons" sub-resource with GET and no body. The callback
			// turns the response into the task's result.
			return ExecuteRequestTransactionAsync("Polygons", "GET", null, response =>
			{
				// Only 200 OK is parsed. Any other status, including other 2xx codes, goes to the
				// throw below.
				if (response.StatusCode == HttpStatusCode.OK)
				{
					var jPolygons = response.GetList();
					var polygons = new List<IFieldObject>();
					// Each list element becomes its own FieldObject, in the order returned. An
					// empty list gives an empty result rather than an error.
					jPolygons.ForEach(x =>
					{
						var f = new FieldObject();
						f.LoadFields(x);
						polygons.Add(f);
					});

					return Task.FromResult(polygons);
				}
				// Only the status code is carried into the exception, so callers can branch on the
				// status but not on the response body.
				throw new RestResponseException(new RestResponse(response.StatusCode));
			});
		}
	}
}
