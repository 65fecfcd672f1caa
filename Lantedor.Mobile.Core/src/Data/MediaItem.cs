using System.Windows.Input;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Core.Data
{
    /// <summary>
    /// A picture or video document shown in a media list: its name and description, its file
    /// bytes and the image drawn for it, and whether it is still being sent or fetched.
    /// </summary>
    public class MediaItem : Bindable
    {
        private Guid _documentId;
        private string _name;
        private string _description;
        private string _extension;
        private DateTime _dateModified;
        private MediaType _mediaType;
        private ImageSource _imageSource;
        private byte[] _rawBytes;
        private bool _isUploading;
        private bool _isDownloading;
        private bool _isModifying;
        private bool _isInflated;

        /// <summary>
        /// Creates an item; <paramref name="tapCommand"/> runs when the item is tapped (may be null).
        /// </summary>
        public MediaItem(ICommand tapCommand)
        {
            TapCommand = tapCommand;
        }

        /// <summary>Gets the command run when the item is tapped.</summary>
        public ICommand TapCommand { get; }

        /// <summary>Gets or sets the id of the document on the server; empty until it is sent.</summary>
        public Guid DocumentId
        {
            get => _documentId;
            set => SetProperty(ref _documentId, value);
        }

        /// <summary>Gets or sets the name, without extension.</summary>
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, () => RaisePropertyChanged(nameof(FullName)));
        }

        /// <summary>Gets or sets the file extension, with its leading dot (".jpg").</summary>
        public string Extension
        {
            get => _extension;
            set => SetProperty(ref _extension, value, () => RaisePropertyChanged(nameof(FullName)));
        }

        /// <summary>Gets the file name: the name followed by the extension.</summary>
        public string FullName => $"{Name}{Extension}";

        /// <summary>Gets or sets the description.</summary>
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>Gets or sets when the document was last written on the server.</summary>
        public DateTime DateModified
        {
            get => _dateModified;
            set => SetProperty(ref _dateModified, value, () => RaisePropertyChanged(nameof(DateAdded)));
        }

        /// <summary>Gets when the document was added: the last time it was written on the server.</summary>
        public DateTime DateAdded => DateModified;

        /// <summary>Gets or sets whether this is a picture or a video.</summary>
        public MediaType MediaType
        {
            get => _mediaType;
            set => SetProperty(ref _mediaType, value);
        }

        /// <summary>Gets or sets the image drawn for the item (the picture or the video's thumbnail).</summary>
        public ImageSource ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }

        /// <summary>Gets or sets the bytes of the file (or of its thumbnail until it is inflated).</summary>
        public byte[] RawBytes
        {
            get => _rawBytes;
            set => SetProperty(ref _rawBytes, value);
        }

        /// <summary>Gets or sets whether the item is being sent to the server.</summary>
        public bool IsUploading
        {
            get => _isUploading;
            set => SetProperty(ref _isUploading, value, () => RaisePropertyChanged(nameof(IsLoading)));
        }

        /// <summary>Gets or sets whether the item's bytes are being fetched from the server.</summary>
        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value, () => RaisePropertyChanged(nameof(IsLoading)));
        }

        /// <summary>Gets whether the item is being sent or fetched.</summary>
        public bool IsLoading => IsUploading || IsDownloading;

        /// <summary>Gets or sets whether the pending send updates an existing document.</summary>
        public bool IsModifying
        {
            get => _isModifying;
            set => SetProperty(ref _isModifying, value);
        }

        /// <summary>Gets or sets whether the full-size image has been fetched.</summary>
        public bool IsInflated
        {
            get => _isInflated;
            set => SetProperty(ref _isInflated, value);
        }
    }
}
