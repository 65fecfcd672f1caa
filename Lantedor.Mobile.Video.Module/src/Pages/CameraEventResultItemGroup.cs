/*
 * Groups event rows under a date-time header for a grouped list. The constructor adds any initial
 * items in their given order, and a null sequence leaves the group empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Lantedor.Mobile.Core.Extensions;

namespace Lantedor.Mobile.Video.Pages;

[DebuggerDisplay("{Header.ToString}")]
public sealed class CameraEventResultItemGroup : ObservableCollection<CameraEventResultItem>
{
    public CameraEventResultItemGroup(DateTime header, IEnumerable<CameraEventResultItem> items = null)
    {
        Header = header;

        items?.ForEach(Add);
    }

    public DateTime Header { get; set; }
}
