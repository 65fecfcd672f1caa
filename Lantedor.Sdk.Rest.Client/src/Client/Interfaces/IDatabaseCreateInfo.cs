/*
 * Field object with the settings for creating a database: server, database name, username and
 * password, data and log folders, and an overwrite flag.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDatabaseCreateInfo : IFieldObject
{
    bool Overwrite { get; set; }
    string Folder { get; set; }
    string LogFolder { get; set; }
    string Database { get; set; }
    string Server { get; set; }
    string Username { get; set; }
    string Password { get; set; }
}
