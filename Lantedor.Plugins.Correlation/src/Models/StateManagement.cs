using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Enums;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    /// <summary>
    ///     Defines the rules to apply to state of results in the correlation map.
    /// </summary>
    [DataContract]
    public class StateManagement
    {
        /// <summary>
        /// StateManagement does not implement IExtensibleDataObject, so this property is never
        /// filled from unknown data members.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     The attribute associated with the Extended Attributing that will tell what state it is
        /// </summary>
        [DataMember]
        public string StateField { get; set; }

        /// <summary>
        ///     Max amount of time that result can stay inside its current state.
        ///     After timeout the result are either removed or turn invisible depending on the last state in the State property
        /// </summary>
        [DataMember]
        public TimeSpan Timeout { get; set; }

        /// <summary>
        ///     The list of states associated with the StateField
        /// </summary>
        [DataMember]
        public List<string> States { get; set; }

        /// <summary>
        ///     The list of StateBehavior associated with the states field
        /// </summary>
        [DataMember]
        public List<StateBehavior> StateBehaviors { get; set; }

    }
}
