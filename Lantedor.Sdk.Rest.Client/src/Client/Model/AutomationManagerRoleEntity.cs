using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents an AutomationManager role entity.
    /// </summary>
    [EntityType(typeof(IAutomationManagerRoleEntity), typeof(AutomationManagerRoleEntity))]
    public class AutomationManagerRoleEntity : PluginRoleEntity, IAutomationManagerRoleEntity
    {
        #region Fields

        
        /// <summary>
        /// DefaultAutomationRole
        /// </summary>
        [Field("DefaultAutomationRole")]
        public Guid DefaultAutomationRole
        {
            get
            {
                // A role is referenced by its Guid here; the Guid is not checked against existing
                // roles on the client.
                return GetField<Guid>();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// DiscardIntervalSec
        /// </summary>
        [Field("DiscardIntervalSec")]
        public double DiscardIntervalSec
        {
            get
            {
                // The interval is held in seconds as a double, so fractions are kept: 0.5 means
                // half a second.
                return GetField<double>();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// MaximumQueueLength
        /// </summary>
        [Field("MaximumQueueLength")]
        public int MaximumQueueLength
        {
            get
            {
                // This is a plain int with no range check here; zero or negative values are sent
                // as given.
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        #endregion Fields

        
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationManagerRoleEntity" /> class.
        /// </summary>
        public AutomationManagerRoleEntity()
        {
        }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationManagerRoleEntity" /> class by copying each field of a source.
        /// </summary>
        /// <param name="source">Source entity</param>
        public AutomationManagerRoleEntity(IEntity source) : base(source)
        {
        }
    }
}
