/*
 * Models an agent as a typed entity: each property maps to a named field through the Field
 * attribute and reads or writes it via the base Entity's GetField and SetField. The EntityType
 * attribute links "Agents" to IAgentEntity and this class, and the database status is loaded as a
 * separate relation.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("Agents", typeof(IAgentEntity), typeof(AgentEntity))]
    public class AgentEntity : Entity, IAgentEntity
    {
        /// <summary>
        /// Only a getter is defined, so AgentType cannot be set through this class.
        /// </summary>
        [Field("AgentType")]
        public string AgentType
        {
            get => GetField();
            
        }

        [FieldValidFlags(2u)]
        [Field("RoleId")]
        public Guid RoleId
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        [FieldValidFlags(128u)]
        [Field("ServerId")]
        public Guid ServerId
        {
            get => GetField<Guid>();
            set => SetField(value);
        }

        [FieldValidFlags(128u)]
        [Field("ServerInfo")]
        public string ServerInfo
        {
            get => GetField();
            set => SetField(value);
        }

        [FieldValidFlags(2u)]
        [Field("SpecificConfigXml")]
        public string SpecificConfigXml
        {
            get => GetField();
            set => SetField(value);
        }

        [FieldValidFlags(2u)]
        [Field("XmlData")]
        public string XmlData
        {
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Passes the same "Agents" name that the EntityType attribute declares, so the two stay
        /// consistent.
        /// </summary>
        public AgentEntity()
            : base("Agents")
        {
        }
        
        public AgentEntity(IEntity source)
            : base(source)
        {
        }

        /// <summary>
        /// Reads the "DatabaseStatus" relation as a FieldObject exposed through IFieldObject.
        /// </summary>
        public Task<IFieldObject> GetAgentDatabaseStatusAsync() => GetDataRelationAsync<FieldObject, IFieldObject>("DatabaseStatus", false);
    }
}
