namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    /// <summary>
    /// Holds field name constants for agents, on top of those in EntityFields. Each string must
    /// match its IAgent property name, since it is used as the key to read or write that field.
    /// RoleId and ServerId name the role and server the agent is tied to.
    /// </summary>
    public class AgentEntityFields : EntityFields
    {
        /// <summary>
        /// Field name <see cref="IAgent.AgentType"/>.
        /// </summary>
        public const string AgentTypeField = "AgentType";

        /// <summary>
        /// Field name <see cref="IAgent.RoleId"/>.
        /// </summary>
        public const string RoleIdField = "RoleId";

        /// <summary>
        /// Field name <see cref="IAgent.ServerId"/>.
        /// </summary>
        public const string ServerIdField = "ServerId";

        /// <summary>
        /// Field name <see cref="IAgent.ServerInfo"/>.
        /// </summary>
        public const string ServerInfoField = "ServerInfo";

        /// <summary>
        /// Field name <see cref="IAgent.SpecificConfigXml"/>.
        /// </summary>
        public const string SpecificConfigXmlField = "SpecificConfigXml";

        /// <summary>
        /// Field name <see cref="IAgent.XmlData"/>.
        /// </summary>
        public const string XmlDataField = "XmlData";



    }
}
