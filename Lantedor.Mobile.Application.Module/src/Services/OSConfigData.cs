using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Contains data related to the max major OS version that will be suppported according to a given last End of Support date.
/// <para>E.g. : If the max OS version supported is 12 and that it will be supported until the date this object was constructed with. </para>
/// </summary>
public sealed class OSConfigData
{
    /// <summary>
    /// The supported OS (Android,iOS,..) major version.
    /// </summary>
    public int MajorVersion { get; }

    /// <summary>
    /// The End of Support date of the OS of the OS.
    /// </summary>
    public DateTime EndOfSupportDate { get; }

    /// <summary>
    /// A blank or whitespace-only date gives DateTime.MinValue. An unparsable date throws. Parsing
    /// uses the current culture.
    /// </summary>
    public OSConfigData(int version, string date)
    {
        MajorVersion = version;
        var trimDate = date.Trim();
        if (!string.IsNullOrEmpty(trimDate))
        {
            bool ok = DateTime.TryParse(trimDate, out DateTime resultDate);
            if (!ok)
            {
                throw new Exception("An error has occurred while parsing the date " + trimDate);
            }

            EndOfSupportDate = resultDate;
        }
        else
        {
            EndOfSupportDate = DateTime.MinValue;
        }
    }

    private readonly char _toStringSeparator = '|';
    public override string ToString()
    {
        // Used as the persisted identity of a config, for example "12|<date>"; the date part
        // follows the current culture's format.
        return string.Join(_toStringSeparator, MajorVersion, EndOfSupportDate);
    }
}

/// <summary>
/// Compares two <see cref="OSConfigData"/> based on <see cref="OSConfigData.MajorVersion"/>.
/// </summary>
internal sealed class OSConfigDataMajorVersionComparer : IComparer<OSConfigData>
{
    /// <summary>
    /// Gets the singleton instance of the <see cref="OSConfigDataMajorVersionComparer"/> class.  
    /// Use this property to access a shared, thread-safe instance for comparing OSConfigData objects based on their major version.
    /// </summary>

    public static OSConfigDataMajorVersionComparer Default { get; } = new OSConfigDataMajorVersionComparer();

    /// <summary>
    /// Arguments are dereferenced without null checks, so the list must contain no null entries.
    /// </summary>
    public int Compare(OSConfigData x, OSConfigData y)
    {
        return x.MajorVersion.CompareTo(y.MajorVersion);
    }
}
