using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IRecipient interface.
	/// </summary>
	public interface IRecipient : IFieldObject
	{
		/// <summary>
		/// Entity Id.
		/// </summary>
		Guid Id { get; set; }
		/// <summary>
		/// PropagationLevel.
		/// </summary>
		int PropagationLevel { get; set; }
	}
}
