using System;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Attributes;
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Entity: UserTasks.
    /// </summary>
    [EntityType("UserTasks", typeof(IUserTaskEntity), typeof(UserTaskEntity))]
    public partial class UserTaskEntity : Entity, IUserTaskEntity
    {
        /// <summary>
        /// Gets or sets the Context value
        /// </summary>
        [Field("Context")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public string Context
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets the Guid value
        /// </summary>
        [Field("Guid")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public Guid GuidValue
        {
            // This property has no setter, even though it is flagged as Modifiable, so the Guid
            // field can only be read through it.
            get => GetField<Guid>();
        }

        /// <summary>
        /// Gets the IsSystemTask value
        /// </summary>
        [Field("IsSystemTask")]
        public bool IsSystemTask
        {
            // IsSystemTask is read-only and has no FieldValidFlags attribute, unlike the other
            // fields of this entity.
            get => GetField<bool>();
        }

        /// <summary>
        /// Gets or sets the path to a user-defined task. Empty if task is a system task
        /// </summary>
        [Field("Path")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public string Path
        {
            // Per the summary, Path is empty when IsSystemTask is true; a system task has no
            // user-defined path.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the TaskSubType value
        /// </summary>
        [Field("TaskSubType")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public Guid TaskSubType
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the task type (System)
        /// </summary>
        [Field("TaskType")]
        [FieldValidFlags((int)FieldFlags.Modifiable)]
        public Guid TaskType
        {
            // TaskType and TaskSubType are both Guid fields, and each is read and written
            // independently.
            get => GetField<Guid>();
            set => SetField(value);
        }
        /// <summary>
        /// Initializes a new instance of the UserTaskEntity class.
        /// </summary>
        public UserTaskEntity() : base("UserTasks")
        {
        }

        /// <summary>
        /// Initializes a new instance of the UserTaskEntity class.
        /// </summary>
        /// <param name="source">The source entity to copy field and Guid from</param>
        public UserTaskEntity(IEntity source) : base(source)
        {
        }
    }
}
