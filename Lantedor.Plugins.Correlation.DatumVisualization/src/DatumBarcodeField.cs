/*
 * Text-valued barcode field. Its internal setter stores the string under the base lock and then
 * marks the field loaded, which raises Loaded the first time.
 */
namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public sealed class DatumBarcodeField : DatumFieldValue
    {
        public string Text
        {
            get
            {
                lock (Lock) return _value;
            }

            internal set
            {
                lock (Lock) _value = value;
                IsLoaded = true;
            }
        }

        private string _value;
        public override FieldType FieldType => FieldType.Barcode;
    }
}
