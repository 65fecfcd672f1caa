using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a privilege
	/// </summary>
	public interface IPrivilege : IFieldObject
	{
		/// <summary>
		/// Granted privilege guid
		/// </summary>
		Guid Id { get; set; }
		/// <summary>
		/// Granted privilege state
		/// </summary>
		string State { get;set; }
		/// <summary>
		/// Granted privilege description
		/// </summary>
		string Description { get; set; }
		/// <summary>
		/// List of privileges to imply
		/// </summary>
		IList<Guid> Parents { get; set; }
		/// <summary>
		/// Imply children
		/// </summary>
		bool SetChildren { get; set; }
		/// <summary>
		/// Imply parent
		/// </summary>
		bool SetParentsIfNecessary { get; set; }
	}
}
