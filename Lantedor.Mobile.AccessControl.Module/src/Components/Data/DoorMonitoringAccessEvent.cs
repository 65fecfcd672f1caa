using System;
using System.IO;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Services;

#nullable enable

namespace Lantedor.Mobile.AccessControl.Components.Data
{
    /// <summary>
    ///     Represents a door monitoring access event containing cardholder information and access details.
    /// </summary>
    public class DoorMonitoringAccessEvent : Bindable
    {
        /// <summary>
        /// New events start as read; callers mark incoming events unread explicitly.
        /// </summary>
        private bool _isRead = true;
        private string? _cardholderName;
        private string? _accessEventDescription;
        private ImageSource? _cardholderImage;
        private string? _dateTime;
        private Guid _cardholderId;
        /// <summary>
        /// Derived from the description in the parameterized constructor; the parameterless
        /// constructor leaves it false.
        /// </summary>
        private bool _accessGranted;

        /// <summary>
        /// Gets or sets a value indicating whether the event has been read.
        /// </summary>
        public bool IsRead
        {
            get => _isRead;
            set => SetProperty(ref _isRead, value);
        }

        /// <summary>
        ///     Gets or sets the full name of the cardholder.
        /// </summary>
        public string? CardholderName
        {
            get => _cardholderName;
            set => SetProperty(ref _cardholderName, value);
        }

        /// <summary>
        ///     Gets or sets the description of the access event (e.g., "AccessGranted", "AccessDenied").
        /// </summary>
        public string? AccessEventDescription
        {
            get => _accessEventDescription;
            set => SetProperty(ref _accessEventDescription, value);
        }

        /// <summary>
        ///     Gets or sets the image source for the cardholder's photo.
        /// </summary>
        public ImageSource? CardholderImage
        {
            get => _cardholderImage;
            set => SetProperty(ref _cardholderImage, value);
        }

        /// <summary>
        ///     Gets or sets the date and time of the access event as a formatted string.
        /// </summary>
        public string? AccessTime
        {
            get => _dateTime;
            set => SetProperty(ref _dateTime, value);
        }

        /// <summary>
        ///     Gets or sets the unique identifier of the cardholder.
        /// </summary>
        public Guid CardholderId
        {
            get => _cardholderId;
            set => SetProperty(ref _cardholderId, value);
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the access was granted.
        /// </summary>
        public bool AccessGranted
        {
            get => _accessGranted;
            set => SetProperty(ref _accessGranted, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorMonitoringAccessEvent"/> class.
        /// </summary>
        public DoorMonitoringAccessEvent()
        {

        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoorMonitoringAccessEvent" /> class with the specified parameters.
        /// </summary>
        /// <param name="cardholderName">The name of the cardholder who attempted access.</param>
        /// <param name="accessEventType">The type of access event that occurred.</param>
        /// <param name="imageData">The base64-encoded image data of the cardholder.</param>
        /// <param name="accessTime">The date and time when the access event occurred.</param>
        /// <param name="cardholderId">The unique identifier of the cardholder.</param>
        public DoorMonitoringAccessEvent(string? cardholderName, string? accessEventType, string? imageData, DateTime accessTime, Guid cardholderId)
        {
            CardholderName = cardholderName;
            AccessEventDescription = accessEventType;
            CardholderId = cardholderId;
            // Only the exact, case-sensitive description "AccessGranted" counts as granted; any
            // other value, including null, is treated as not granted.
            AccessGranted = accessEventType == "AccessGranted";

            // The formatter is resolved from the container at construction; if it is not
            // registered, AccessTime stays null instead of throwing.
            AccessTime = InstanceResolver.Resolve<ITimeFormatService>()?.ToTimeString(accessTime, true, true);
            // Null, empty or whitespace image data leaves CardholderImage null so the view can
            // fall back to no photo rather than decoding an empty stream.
            CardholderImage = imageData is { } pictureValue && !string.IsNullOrWhiteSpace(pictureValue)
                ? ImageSource.FromStream(() => GetImageStream(pictureValue))
                : null;
        }

        /// <summary>
        /// Called lazily by the image source each time it needs the stream, so a fresh MemoryStream
        /// is produced per load and bad base64 surfaces as a FormatException then, not in the
        /// constructor.
        /// </summary>
        private MemoryStream GetImageStream(string imageData)
        {
            var imageBytes = System.Convert.FromBase64String(imageData);
            return new MemoryStream(imageBytes);
        }
    }

    /// <summary>
    /// Placeholder door monitoring access event.
    /// </summary>
    public class PlaceholderDoorMonitoringAccessEvent : DoorMonitoringAccessEvent
    {
        /// <summary>
        /// Carries no data of its own; lists can tell it apart from real events by its type.
        /// </summary>
        public PlaceholderDoorMonitoringAccessEvent()
        {
        }
    }
}
