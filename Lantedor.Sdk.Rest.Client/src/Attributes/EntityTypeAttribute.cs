using System;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Specify the REST path prefix of the entity it is attached to
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class EntityTypeAttribute : Attribute
    {
        public string EntityType { get; }
        public Type InterfaceType { get; }
        public Type ModelType { get; }

        public EntityTypeAttribute(string entityType, Type interfaceType, Type modelType)
        {
            EntityType = entityType;
            InterfaceType = interfaceType;
            ModelType = modelType;
        }

        /// <summary>
        /// Sets the entity type to null. Must be used on classes to which we can't attribute an EntityType or EntityFamily
        /// </summary>
        public EntityTypeAttribute(Type interfaceType, Type modelType)
        {
            EntityType = null;
            InterfaceType = interfaceType;
            ModelType = modelType;
        }
    }
}
