namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;


using System.ComponentModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;


/// <summary>
/// Contract for a user task. GuidValue is mapped to the wire field Guid rather than to a field
/// named after the property, so renaming either side breaks the mapping. IsSystemTask is read-only
/// here.
/// </summary>
public interface IUserTaskEntity : IEntity, IRestObject, IFieldObject, INotifyPropertyChanged, System.IDisposable
{
    #region Properties
    /// <summary>
    ///  Gets or sets the context of the user task.
    ///  Contexts define if a task can be shown or not in certain applications and when in those applications.
    /// </summary> 
    [Field("Context")]
    [FieldValidFlags(ValidFlags.Summary)]
    string Context { get; set; }
    /// <summary>
    ///  Gets the GUID of the user task.
    /// </summary> 
    [Field("Guid")]
    [FieldValidFlags(ValidFlags.Summary)]
    System.Guid GuidValue { get; }
    /// <summary>
    ///  Gets a value indicating whether the userTask is the built-in one (Type = 0) or not (Type = 1).
    /// </summary> 
    [Field("IsSystemTask")]
    bool IsSystemTask { get; }
    /// <summary>
    /// Path is tagged with the Summary flag alongside Context, TaskSubType and TaskType.
    /// </summary>
    [Field("Path")]
    [FieldValidFlags(ValidFlags.Summary)]
    string Path { get; set; }
    /// <summary>
    ///  Gets or sets the task subtype (example : Web page, ...).
    /// </summary> 
    [Field("TaskSubType")]
    [FieldValidFlags(ValidFlags.Summary)]
    System.Guid TaskSubType { get; set; }
    /// <summary>
    ///  Gets or sets the task type.
    /// </summary> 
    [Field("TaskType")]
    [FieldValidFlags(ValidFlags.Summary)]
    System.Guid TaskType { get; set; }

    #endregion

    #region Methods

    #endregion
}
