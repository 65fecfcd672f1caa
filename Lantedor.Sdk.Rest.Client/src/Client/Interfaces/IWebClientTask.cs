using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a web client task.
	/// </summary>
	public interface IWebClientTask : Lantedor.Sdk.Rest.Client.Helpers.IFieldObject
	{
		/// <summary>
		/// Gets or sets full path of the task separated by slash character. 
		/// </summary>
		string Path { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier of the web client task.
		/// </summary>
		System.Guid GuidValue { get; set; }

		/// <summary>
		/// Gets or sets the name of the web client task.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the Guid of the web client task type. 
		/// Supported types are: Title, Group, AlarmMonitoring, CameraView, CardholderMonitoring, CommunicationCenter, MapEntityMonitoring and SendMail.
		/// </summary>
		System.Guid TaskType { get; set; }

		/// <summary>
		/// Gets or sets the Guid of the web client sub-task type. 
		/// </summary>
		System.Guid TaskSubType { get; set; }

		/// <summary>
		/// Gets or sets the task context. This property is mandatory for text type (type title, group, send mail) tasks and not used by other types.
		/// </summary>
		string Context { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this task is a system task that cannot be deleted. 
		/// </summary>
		bool IsSystemTask { get; set; }


	}
}
