using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    public class FieldAttribute : RestParameterPropertyAttribute
    {
        public string Name { get; }
        /// <summary>
        /// Passes false to the base parameter attribute for every field.
        /// </summary>
        public FieldAttribute(string name) : base(false)
        {
            Name = name;
        }
    }
}
