namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Data for a text field
    /// </summary>
    public sealed class DatumTextField : DatumFieldValue
    {
        /// <summary>
        /// Get or set the text used as a value 
        /// </summary>
        public string Text
        {
            get
            {
                lock (Lock) return _value;
            }

            internal set
            {
                // The text is written under the lock first. Only then is IsLoaded set, which fires
                // Loaded on the first assignment.
                lock (Lock) _value = value;
                IsLoaded = true;
            }
        }

        private string _value;
        public override FieldType FieldType => FieldType.Text;
    }
}
