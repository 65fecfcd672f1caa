/*
 * Turns plate recognition results from the REST client into bindable items for display, and
 * defines the navigation parameter that carries one read. An item built from a single read is
 * filled straight from that read. An item built from a hit takes its top-level fields from the
 * hit's first read, then FillReads builds one child item per read and wraps each in a PlateRead.
 * Thumbnails arrive as base64 strings and are decoded to bytes in the constructors. They become
 * ImageSource objects only when their property is first read, and are cached after that. Attribute
 * XML is flattened into a name-to-value dictionary by ExtractMetadataValues.
 */
using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AutoVu.Pages
{
    using Client = Lantedor.Client;

    public sealed class PlateResultItem : Bindable
    {
        /// <summary>
        /// Cached name of the preferred key attribute on each metadata element; a lowercase "name"
        /// attribute is the fallback.
        /// </summary>
        private static readonly XName XNameAttribute = XName.Get("Name");

        /// <summary>
        /// Decoded bytes kept until ContextThumbnailImage is first read; null when the source had
        /// no thumbnail.
        /// </summary>
        private byte[]? _rawContextThumbnailImage;

        private byte[]? _rawLprThumbnailImage;

        /// <summary>
        /// Built lazily from the raw bytes and stays null while those bytes are null.
        /// </summary>
        private ImageSource? _contextThumbnailImage;

        private ImageSource? _lprThumbnailImage;

        private bool _isSelected;

        /// <summary>
        /// Left unassigned (null) when the source has neither a formatted address nor a non-zero
        /// civic number with a street.
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Assigned only when the source has non-empty attribute XML, so it can be null.
        /// </summary>
        public IDictionary<string, string> Attributes { get; private set; }

        public ImageSource? ContextThumbnailImage
        {
            get
            {
                // Converts once and later calls return the cached image; if ToImageSource yields
                // null, the conversion is tried again on the next access.
                if (_contextThumbnailImage == null && _rawContextThumbnailImage is not null)
                {
                    _contextThumbnailImage = _rawContextThumbnailImage.ToImageSource();
                }

                return _contextThumbnailImage;
            }
        }

        /// <summary>
        /// Assigned only by the hit constructor; items built from a single read keep 0.
        /// </summary>
        public int HitType { get; private set; }

        public Guid Id { get; private set; }

        public bool IsHit { get; private set; }

        public Client.GeoCoordinate Location { get; private set; } = null!;

        public string Plate { get; private set; } = null!;

        public string? PlateState { get; private set; }

        public ImageSource? LprThumbnailImage
        {
            get
            {
                if (_lprThumbnailImage == null && _rawLprThumbnailImage is not null)
                {
                    _lprThumbnailImage = _rawLprThumbnailImage.ToImageSource();
                }

                return _lprThumbnailImage;
            }
        }

        public Guid RuleId { get; private set; }

        public Guid SourceId { get; private set; }

        public Guid PatrollerId { get; private set; }

        /// <summary>
        /// The public constructors set Transparent; because the property is init-only, an object
        /// initializer on those constructors can still replace it.
        /// </summary>
        public Color RuleColor { get; init; }

        public string? RuleName { get; init; }

        public string UnitName { get; private set; } = null!;

        public string PatrollerName { get; private set; } = null!;

        public DateTime Timestamp { get; private set; }

        public bool IsManualRead { get; private set; }
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Assigned only by FillReads, so items built from a single read, and the child items
        /// themselves, keep null here despite the null-forgiving default.
        /// </summary>
        public PlateRead Read1 { get; private set; } = null!;

        public PlateRead Read2 { get; private set; } = null!;

        /// <summary>
        /// Parses the XML and takes each direct child of the root as one entry: the key is its Name
        /// or name attribute and the value is its text. For example, &lt;A&gt;&lt;M
        /// Name="Color"&gt;Red&lt;/M&gt;&lt;M name="Make"&gt;X&lt;/M&gt;&lt;M
        /// Name="Color"&gt;Blue&lt;/M&gt;&lt;/A&gt; gives Color=Red and Make=X. A null or empty
        /// string gives an empty dictionary, and malformed XML makes XElement.Parse throw.
        /// </summary>
        public static Dictionary<string, string> ExtractMetadataValues(string xml)
        {
            var metadataValues = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(xml))
            {
                return metadataValues;
            }

            var element = XElement.Parse(xml);
            foreach (var metadataTag in element.Elements())
            {
                var nameAttribute = metadataTag.Attribute(XNameAttribute);
                // An empty Name attribute is treated like a missing one, so the lowercase
                // attribute is checked next.
                if (nameAttribute is null || string.IsNullOrEmpty(nameAttribute.Value))
                {
                    nameAttribute = metadataTag.Attribute(XName.Get("name"));
                    if (nameAttribute is null || string.IsNullOrEmpty(nameAttribute.Value))
                    {
                        // Elements with no usable key attribute are dropped.
                        continue;
                    }
                }

                var key = nameAttribute.Value;
                // The first element with a given key wins, and later duplicates are ignored rather
                // than throwing from Add.
                if (!metadataValues.ContainsKey(key))
                {
                    metadataValues.Add(key, metadataTag.Value);
                }
            }

            return metadataValues;
        }

        /// <summary>
        /// Used only by FillReads, whose object initializers can set the private setters because
        /// they run inside this class.
        /// </summary>
        private PlateResultItem()
        {
        }

        /// <summary>
        /// A single read gives a non-hit item: IsHit is false and RuleId, HitType and both
        /// PlateRead properties stay at their defaults.
        /// </summary>
        public PlateResultItem(Sdk.Rest.Client.Client.Interfaces.IRead read, string patrollerName, string unitName)
        {
            RuleColor = Colors.Transparent;

            Id = read.ReadId;
            SourceId = read.LprCameraDeviceId;
            PatrollerId = read.PatrollerId;
            IsHit = false;
            Plate = read.Plate;
            PlateState = read.PlateState;
            Timestamp = read.TimestampUtc;
            Location = new Client.GeoCoordinate(read.Y, read.X);
            PatrollerName = patrollerName;
            UnitName = unitName;
            IsManualRead = read.IsManualRead;

            // The formatted address wins; otherwise the civic number and street are joined, so
            // CivicNumber 120 with Street "Main St" gives "120 Main St". A civic number of 0
            // counts as absent.
            if (!string.IsNullOrEmpty(read.FormattedAddress))
            {
                Address = read.FormattedAddress;
            }
            else if (read.CivicNumber != 0 && !string.IsNullOrEmpty(read.Street))
            {
                Address = $"{read.CivicNumber} {read.Street}";
            }

            var attributesXml = read.AttributesXml;
            if (!string.IsNullOrEmpty(attributesXml))
            {
                Attributes = ExtractMetadataValues(attributesXml);
            }

            var thumbnail = read.ContextThumbnailImage;
            if (!string.IsNullOrEmpty(thumbnail))
            {
                // Decoding happens here, so an invalid base64 string throws FormatException when
                // the item is constructed rather than when the image is shown.
                _rawContextThumbnailImage = Convert.FromBase64String(thumbnail);
            }

            var lprThumbnail = read.LprThumbnailImage;
            if (!string.IsNullOrEmpty(lprThumbnail))
            {
                _rawLprThumbnailImage = Convert.FromBase64String(lprThumbnail);
            }
        }

        /// <summary>
        /// Id is the hit's own id, while location, plate, state, time and source come from the
        /// first read.
        /// </summary>
        public PlateResultItem(Sdk.Rest.Client.Client.Interfaces.IHit hit, string patrollerName, string unitName)
        {
            RuleColor = Colors.Transparent;

            Id = hit.HitId;
            SourceId = hit.Read1LprCameraDeviceId;
            PatrollerId = hit.Read1PatrollerId;
            Location = new Client.GeoCoordinate(hit.Read1Y, hit.Read1X);
            IsHit = true;
            HitType = hit.HitType;
            Plate = hit.Read1Plate;
            PlateState = hit.Read1PlateState;
            Timestamp = hit.Read1TimestampUtc;
            RuleId = hit.LprRuleId;
            IsManualRead = hit.Read1IsManualRead;

            // Address fallback order is Read1 formatted, Read2 formatted, Read1 civic plus street,
            // then Read2 civic plus street.
            if (!string.IsNullOrEmpty(hit.Read1FormattedAddress))
            {
                Address = hit.Read1FormattedAddress;
            }
            else if (!string.IsNullOrEmpty(hit.Read2FormattedAddress))
            {
                Address = hit.Read2FormattedAddress;
            }
            else if (hit.Read1CivicNumber != 0 && !string.IsNullOrEmpty(hit.Read1Street))
            {
                Address = $"{hit.Read1CivicNumber} {hit.Read1Street}";
            }
            else if (hit.Read2CivicNumber != 0 && !string.IsNullOrEmpty(hit.Read2Street))
            {
                Address = $"{hit.Read2CivicNumber} {hit.Read2Street}";
            }

            // This is the hit-level attribute XML; each read's own Read1/Read2 attribute XML is
            // parsed separately in FillReads.
            var attributesXml = hit.AttributesXml;
            if (!string.IsNullOrEmpty(attributesXml))
            {
                Attributes = ExtractMetadataValues(attributesXml);
            }

            var thumbnail = hit.Read1ContextThumbnailImage;
            if (!string.IsNullOrEmpty(thumbnail))
            {
                _rawContextThumbnailImage = Convert.FromBase64String(thumbnail);
            }

            var lprThumbnail = hit.Read1LprThumbnailImage;
            // Only null is excluded here, so an empty string decodes to an empty array, which
            // LprThumbnailImage still treats as present.
            if (lprThumbnail is not null)
            {
                _rawLprThumbnailImage = Convert.FromBase64String(lprThumbnail);
            }

            // Must be assigned before FillReads, because the child items copy UnitName and
            // PatrollerName from this instance and would otherwise get null.
            PatrollerName = patrollerName;
            UnitName = unitName;

            FillReads(hit);
        }

        /// <summary>
        /// Builds one child item per read of the hit. Each child carries that read's own id,
        /// camera, patroller, time, plate, location, address, attributes and thumbnails, and is
        /// then wrapped into Read1 or Read2. Children keep IsHit false, and their address uses only
        /// their own read's fields, with no fallback to the other read.
        /// </summary>
        private void FillReads(Sdk.Rest.Client.Client.Interfaces.IHit hit)
        {
            var plateResultItem = new PlateResultItem
            {
                Id = hit.Read1Id,
                SourceId = hit.Read1LprCameraDeviceId,
                PatrollerId = hit.Read1PatrollerId,
                Timestamp = hit.Read1TimestampUtc,
                Plate = hit.Read1Plate,
                PlateState = hit.Read1PlateState,
                Location = new Client.GeoCoordinate(hit.Read1Y, hit.Read1X),
                UnitName = UnitName,
                PatrollerName = PatrollerName,
                IsManualRead = hit.Read1IsManualRead,
            };

            if (!string.IsNullOrEmpty(hit.Read1FormattedAddress))
            {
                plateResultItem.Address = hit.Read1FormattedAddress;
            }
            else if (hit.Read1CivicNumber != 0 && !string.IsNullOrEmpty(hit.Read1Street))
            {
                plateResultItem.Address = $"{hit.Read1CivicNumber} {hit.Read1Street}";
            }

            var attributesXml = hit.Read1AttributesXml;
            if (!string.IsNullOrEmpty(attributesXml))
            {
                plateResultItem.Attributes = ExtractMetadataValues(attributesXml);
            }

            var thumbnail = hit.Read1ContextThumbnailImage;
            if (!string.IsNullOrEmpty(thumbnail))
            {
                plateResultItem._rawContextThumbnailImage = Convert.FromBase64String(thumbnail);
            }

            var lprThumbnail = hit.Read1LprThumbnailImage;
            if (lprThumbnail is not null)
            {
                plateResultItem._rawLprThumbnailImage = Convert.FromBase64String(lprThumbnail);
            }

            Read1 = new PlateRead(plateResultItem);

            // The same local variables are reused for the second read, and every field is
            // reassigned from the Read2 values.
            plateResultItem = new PlateResultItem
            {
                Id = hit.Read2Id,
                SourceId = hit.Read2LprCameraDeviceId,
                PatrollerId = hit.Read2PatrollerId,
                Timestamp = hit.Read2TimestampUtc,
                Plate = hit.Read2Plate,
                PlateState = hit.Read2PlateState,
                Location = new Client.GeoCoordinate(hit.Read2Y, hit.Read2X),
                UnitName = UnitName,
                PatrollerName = PatrollerName,
                IsManualRead = hit.Read2IsManualRead,
            };

            if (!string.IsNullOrEmpty(hit.Read2FormattedAddress))
            {
                plateResultItem.Address = hit.Read2FormattedAddress;
            }
            else if (hit.Read2CivicNumber != 0 && !string.IsNullOrEmpty(hit.Read2Street))
            {
                plateResultItem.Address = $"{hit.Read2CivicNumber} {hit.Read2Street}";
            }

            attributesXml = hit.Read2AttributesXml;
            if (!string.IsNullOrEmpty(attributesXml))
            {
                plateResultItem.Attributes = ExtractMetadataValues(attributesXml);
            }

            thumbnail = hit.Read2ContextThumbnailImage;
            if (!string.IsNullOrEmpty(thumbnail))
            {
                plateResultItem._rawContextThumbnailImage = Convert.FromBase64String(thumbnail);
            }

            lprThumbnail = hit.Read2LprThumbnailImage;
            if (lprThumbnail is not null)
            {
                plateResultItem._rawLprThumbnailImage = Convert.FromBase64String(lprThumbnail);
            }

            Read2 = new PlateRead(plateResultItem);
        }
    }

    /// <summary>
    /// Carries a PlateRead through navigation; Read can be null when no read was supplied.
    /// </summary>
    public sealed class ReadDetailsParameters : NavigationParameters
    {
        public PlateRead? Read { get; set; }
    }
}
