using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Defines the <see cref="FileEntity" />.
    /// </summary>
    [EntityType("Files", typeof(IFileEntity), typeof(FileEntity))]
    public class FileEntity : Entity, IFileEntity
    {
        /// <summary>
        /// Gets or sets the Cache Guid.
        /// </summary>
        [Field("CacheGuid")]
        public Guid CacheGuid
        {
            // The getter reads the stored "CacheGuid" field through the generic overload, so the
            // value comes back as a Guid rather than as text.
            get => GetField<Guid>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the file category.
        /// </summary>
        [Field("FileCategory")]
        public string FileCategory
        {
            // The non-generic getter returns the stored field as a string and the setter writes it
            // back under the same name.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the XmlInfo.
        /// </summary>
        [Field("XmlInfo")]
        public string XmlInfo
        {
            // XmlInfo is held as a plain string here; nothing in this class parses or checks its
            // contents.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileEntity"/> class.
        /// </summary>
        public FileEntity()
            : base("Files")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileEntity"/> class.
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The entity to copy.</param>
        public FileEntity(IEntity source)
            : base(source)
        {
        }
    }
}
