namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    
    /// <summary>
    /// Class that represents a TilePlugin.
    /// </summary>
    [EntityType("TilePlugins", typeof(ITilePluginEntity), typeof(TilePluginEntity))]
    public class TilePluginEntity : Entity, ITilePluginEntity
    {
        #region Properties

        /// <summary>
        /// Gets the context.
        /// </summary>
        [Field("Context")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string Context
        {
            // Marked read-only through FieldValidFlags, yet the setter still writes the field
            // locally.
            get => GetField<string>(nameof(Context));
            set => SetField(newValue: value, propertyName: nameof(Context));
        }

        /// <summary>
        /// Gets the context ID.
        /// </summary>
        [Field("ContextId")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public Guid ContextId
        {
            // Read as a Guid, so it pairs with Context as the context's identifier.
            get => GetField<Guid>(nameof(ContextId));
            set => SetField(value, nameof(ContextId));
        }

        /// <summary>
        /// Gets the default plugin file.
        /// </summary>
        [Field("File")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public Guid File => GetField<Guid>(nameof(File));

        /// <summary>
        /// Gets the large image.
        /// </summary>
        [Field("RawLargeImage")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string RawLargeImage => GetField<string>(nameof(RawLargeImage));

        /// <summary>
        /// Gets the small image.
        /// </summary>
        [Field("RawSmallImage")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string RawSmallImage => GetField<string>(nameof(RawSmallImage));

        /// <summary>
        /// Gets the URL of the plugin.
        /// </summary>
        [Field("Url")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string Url
        {
            // Marked read-only through FieldValidFlags, yet the setter still writes the field
            // locally.
            get => GetField<string>(nameof(Url));
            set => SetField(newValue: value, propertyName: nameof(Url));
        }

        /// <summary>
        /// Gets or sets the URL display mode.
        /// </summary>
        [Field("UrlDisplayMode")]
        [FieldValidFlags(RestFieldValidFlags.Read)]
        public string UrlDisplayMode
        {
            // The display mode is kept as a string rather than an enum, so any value the server
            // sends is accepted unchanged.
            get => GetField<string>(nameof(UrlDisplayMode));
            set => SetField(newValue: value, propertyName: nameof(UrlDisplayMode));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="TilePluginEntity"/>.
        /// </summary>
        public TilePluginEntity() : base("TilePlugins") { }

        /// <summary>
        /// Initializes a new instance of <see cref="TilePluginEntity"/> from a source <paramref name="source"/>.
        /// </summary>
        /// <param name="source">The source <see cref="IEntity"/> to build from.</param>
        public TilePluginEntity(IEntity source) : base(source) { }

        #endregion
    }
}
