/*
 * Field object holding a database's server and name, plus the username and password for it.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDatabaseInfo : IFieldObject
{
    string Database { get; set; }
    string Server { get; set; }
    string Username { get; set; }
    string Password { get; set; }
}
