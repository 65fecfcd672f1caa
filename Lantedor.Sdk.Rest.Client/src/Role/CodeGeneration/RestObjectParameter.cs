/*
 * Declares a RestParameter subtype that adds no members of its own.
 */
namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    public class RestObjectParameter : RestParameter
    {
        public RestObjectParameter()
        {
        }
    }
}
