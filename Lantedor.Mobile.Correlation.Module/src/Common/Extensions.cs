using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using System;
using System.Security.Cryptography;

namespace Lantedor.Mobile.Correlation.Common;

public static class Extensions
{
    public static bool GetIsClusterable(this IDatum datum, ICorrelationService correlationService)
    {
        bool clusterable = true;
        IDatumDescriptor descriptor = correlationService.GetDescriptor(new DatumTypeKey(datum));

        if (descriptor is not null)
        {
            clusterable = descriptor.IsMapClusterable;
        }

        return clusterable;
    }

    /// <summary>
    /// One shared MD5 instance is used for every call.
    /// </summary>
    private static readonly MD5 s_md5 = MD5.Create();

    /// <summary>
    /// Gets the unique identifier for the specified datum based on its datum type and unique key to override
    /// </summary>
    public static Guid GetUniqueId(this IDatum datum)
    {
        // Generate a unique string representation of the datum
        var datumKey = new DatumKey(datum);

        // Compute an MD5 hash of the datum key in as a sequence of bytes, to be used as the unique identifier
        byte[] hashBytes = s_md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(datumKey.ToString()));

        // Convert the hash bytes to a GUID
        return new Guid(hashBytes);
    }
}
