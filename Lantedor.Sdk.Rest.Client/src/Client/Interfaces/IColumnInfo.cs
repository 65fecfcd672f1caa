/*
 * Read-only column description: position, name and type name.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IColumnInfo
    {
        int Index { get; }
        string Name { get; }
        string Type { get; }
    }
}
