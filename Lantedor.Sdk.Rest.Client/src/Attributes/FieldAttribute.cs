using System.Runtime.CompilerServices;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    public class FieldAttribute : RestParameterPropertyAttribute
    {
        public string Name { get; }
        /// <summary>
        /// Passes false to the base parameter attribute for every field. Without a name, the field
        /// takes the name of the member it marks.
        /// </summary>
        public FieldAttribute([CallerMemberName] string name = null) : base(false)
        {
            Name = name;
        }
    }
}
