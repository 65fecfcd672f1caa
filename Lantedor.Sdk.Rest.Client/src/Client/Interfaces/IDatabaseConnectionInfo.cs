/*
 * Field object carrying a database instance, a database name and a connection string.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;
public interface IDatabaseConnectionInfo : IFieldObject
{
    string DatabaseInstance { get; set; }
    string DatabaseName { get; set; }
    string ConnectionString { get; set; }
}
