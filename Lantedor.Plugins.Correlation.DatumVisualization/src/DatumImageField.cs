namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Holds an image of the host's TImage type. GetValue and MigrateTo must use the same TImage,
    /// or the field reads as "Unknown".
    /// </summary>
    public sealed class DatumImageField<TImage> : DatumFieldValue
    {
        /// <summary>
        /// Get or set the image used as a value 
        /// </summary>
        public TImage Image
        {
            get
            {
                lock (Lock) return _image;
            }

            internal set
            {
                // The value is stored before IsLoaded is set, so a Loaded handler sees the new
                // image.
                lock (Lock) _image = value;
                IsLoaded = true;
            }
        }

        private TImage _image;
        public override FieldType FieldType => FieldType.Image;
    }
}
