/*
 * Takes entity type names by read-only reference and returns a string set.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IAllowedEntityTypeService
{
  ISet<string> RetrieveFrom(in ICollection<string> entityTypes);
}
