/*
 * Represents one plate read as a bindable item, filled either from a read event through
 * FillFromRead or by copying a PlateResultItem. Both constructors end with Init, which fills
 * Address from the location's text or with "n/a" when no address was supplied. PlateText joins the
 * plate and its state for display, and the thumbnails are held as ImageSource values ready for
 * binding.
 */
using Lantedor.Client;
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AutoVu.Common;

/// <summary>
/// Plate read item
/// </summary>
public sealed class PlateRead : Bindable
{
    /// <summary>
    /// Resolved in each constructor and used to log field errors while filling from a read event.
    /// </summary>
    private readonly ILogger _logger;
    private string _address;
    private Guid _id;
    private GeoCoordinate _location;
    private string _plate;
    private string _plateState;

    private ImageSource _contextImage;
    private ImageSource _plateImage;
    private DateTime _timestamp;
    private bool _isManualRead;

    /// <summary>
    /// Reversed geocoded address
    /// </summary>
    public string Address
    {
        get => _address;
        set => SetProperty(ref _address, value);
    }

    /// <summary>
    /// Metadata
    /// </summary>
    public IDictionary<string, string> Attributes { get; private set; }

    /// <summary>
    /// Id
    /// </summary>
    public Guid Id
    {
        get => _id;
        set => SetProperty(ref _id, value);
    }

    /// <summary>
    /// Location
    /// </summary>
    public GeoCoordinate Location
    {
        get => _location;
        set => SetProperty(ref _location, value);
    }

    /// <summary>
    /// Plate
    /// </summary>
    public string Plate
    {
        get => _plate;
        set => SetProperty(ref _plate, value);
    }

    /// <summary>
    /// State
    /// </summary>
    public string PlateState
    {
        get => _plateState;
        set => SetProperty(ref _plateState, value);
    }

    /// <summary>
    /// Full plate text
    /// </summary>
    public string PlateText
    {
        get
        {
            // Example: Plate "ABC123" with state "QC" gives "ABC123 (QC)"; with a null or empty
            // state the result is the plate alone.
            var plateText = Plate;

            if (!string.IsNullOrEmpty(_plateState))
            {
                plateText += $" ({_plateState})";
            }

            return plateText;
        }
    }

    /// <summary>
    /// Context image
    /// </summary>
    public ImageSource ContextImage
    {
        get => _contextImage;
        set => SetProperty(ref _contextImage, value);
    }

    /// <summary>
    /// Plate image
    /// </summary>
    public ImageSource PlateImage
    {
        get => _plateImage;
        set => SetProperty(ref _plateImage, value);
    }

    /// <summary>
    /// Source
    /// </summary>
    public Guid SourceId { get; }

    /// <summary>
    /// Patroller
    /// </summary>
    public Guid PatrollerId { get; }

    /// <summary>
    /// PatrollerName
    /// </summary>
    public string PatrollerName { get; }

    /// <summary>
    /// UnitName
    /// </summary>
    public string UnitName { get; }

    /// <summary>
    /// Timestamp
    /// </summary>
    public DateTime Timestamp
    {
        get => _timestamp;
        set => SetProperty(ref _timestamp, value);
    }

    /// <summary>
    /// IsManualRead
    /// </summary>
    public bool IsManualRead
    {
        get => _isManualRead;
        set => SetProperty(ref _isManualRead, value);
    }

    /// <summary>
    /// SourceId and PatrollerId are read before FillFromRead's try block, so a
    /// FieldMissingException raised by them is not caught there.
    /// </summary>
    public PlateRead(ILprReadEvent source)
    {
        _logger = InstanceResolver.Resolve<ILogger<PlateRead>>();
        SourceId = source.SourceEntity;
        PatrollerId = source.PatrollerId;

        // FillFromRead has to run before Init, because Init chooses the Address fallback from the
        // Address and Location that FillFromRead sets.
        FillFromRead(source);
        Init();
    }

    /// <summary>
    /// Copies every field from the result item, including thumbnails that are already ImageSource
    /// values, then applies the same Address fallback.
    /// </summary>
    public PlateRead(PlateResultItem item)
    {
        _logger = InstanceResolver.Resolve<ILogger<PlateRead>>();
        Id = item.Id;
        SourceId = item.SourceId;
        PatrollerId = item.PatrollerId;
        Timestamp = item.Timestamp;
        Plate = item.Plate;
        PlateState = item.PlateState;
        Address = item.Address;
        Location = item.Location;
        Attributes = item.Attributes;
        PlateImage = item.LprThumbnailImage;
        ContextImage = item.ContextThumbnailImage;
        UnitName = item.UnitName;
        PatrollerName = item.PatrollerName;
        IsManualRead = item.IsManualRead;

        Init();
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"PlateRead: {Plate} ({PlateState})";
    }

    /// <summary>
    /// A non-empty Address is kept. Otherwise a location that is set, not unknown and not null
    /// supplies its ToString text, and every other case gives "n/a".
    /// </summary>
    private void Init()
    {
        if (string.IsNullOrEmpty(Address))
        {
            if (Location is not null && !Location.IsUnknown && !Location.IsNull)
            {
                Address = Location.ToString();
            }
            else
            {
                Address = "n/a";
            }
        }
    }

    /// <summary>
    /// All fields are assigned in order inside one try, so a FieldMissingException keeps the values
    /// set before it and leaves the rest at their defaults, Attributes included; the error is
    /// logged instead of thrown.
    /// </summary>
    private void FillFromRead(ILprReadEvent read)
    {
        try
        {
            Id = read.Id;
            Timestamp = read.Timestamp;
            Plate = read.Plate;
            PlateState = read.PlateState;
            IsManualRead = read.ManualRead;

            var location = read.LocationValue;

            // Without a location value, Location and Address stay unset and Init later falls back
            // to "n/a".
            if (location is not null)
            {
                Location = new GeoCoordinate(location.Latitude, location.Longitude);
                Address = location.Address;
            }

            // A missing thumbnail leaves the image null instead of failing the read.
            PlateImage = read.LprThumbnailImage?.ToImageSource();
            ContextImage = read.ContextThumbnailImage?.ToImageSource();

            Attributes = PlateResultItem.ExtractMetadataValues(read.AttributesXml);
        }
        catch (FieldMissingException ex)
        {
            _logger.LogError(ex, "Failed while getting fields");
        }
    }
}
