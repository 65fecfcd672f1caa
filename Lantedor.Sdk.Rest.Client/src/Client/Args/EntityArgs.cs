using System;
using Lantedor.Sdk.Rest.Client.Client.Action;

namespace Lantedor.Sdk.Rest.Client.Client.Args
{
    /// <summary>
    /// Tells that the server created an entity.
    /// </summary>
    public class EntityAddedArgs : EventArgs
    {
        public Guid Id { get; private set; }
        public string EntityType { get; private set; }

        public EntityAddedArgs(Guid id, string entityType)
        {
            Id = id;
            EntityType = entityType;
        }
    }

    /// <summary>
    /// Tells that the server deleted an entity.
    /// </summary>
    public class EntityRemovedArgs : EventArgs
    {
        public Guid Id { get; private set; }
        public string EntityType { get; private set; }

        public EntityRemovedArgs(Guid id, string entityType)
        {
            Id = id;
            EntityType = entityType;
        }
    }

    /// <summary>
    /// Tells that some data of an entity changed on the server; Flags holds the validity flags of
    /// the changed field groups, matched against each field's FieldValidFlags.
    /// </summary>
    public class EntityInvalidatedArgs : EventArgs
    {
        public Guid Id { get; private set; }
        public string EntityType { get; private set; }
        public uint Flags { get; private set; }

        public EntityInvalidatedArgs(Guid id, string entityType, uint flags)
        {
            Id = id;
            EntityType = entityType;
            Flags = flags;
        }
    }

    /// <summary>
    /// Carries one action received from the server, already built into its action type.
    /// </summary>
    public class ActionReceivedArgs : EventArgs
    {
        public ActionBase Action { get; private set; }

        public ActionReceivedArgs(ActionBase action)
        {
            Action = action;
        }
    }

    /// <summary>
    /// A console command that the server asks this client to run: the request id to answer to,
    /// the command group and method, and up to three parameters.
    /// </summary>
    public class ConsoleCommandRequestReceivedArgs : EventArgs
    {
        public Guid RequestId { get; private set; }
        public string Group { get; private set; }
        public string Method { get; private set; }
        public string Param1 { get; private set; }
        public string Param2 { get; private set; }
        public string Param3 { get; private set; }

        public ConsoleCommandRequestReceivedArgs(Guid requestId, string group, string method, string param1, string param2, string param3)
        {
            RequestId = requestId;
            Group = group;
            Method = method;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
        }
    }
}
