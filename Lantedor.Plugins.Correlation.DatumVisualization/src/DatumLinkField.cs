/*
 * Four string-valued field kinds: link, clipboard, web view and sound player. Each keeps its
 * string in a private field read and written under the base class lock. Each sets IsLoaded from
 * its internal setter, so callers outside the assembly can only read the value and watch Loaded.
 */
namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public sealed class DatumLinkField : DatumFieldValue
    {
        /// <summary>
        /// Get or set the link used as a value
        /// </summary>
        public string LinkPath
        {
            get
            {
                lock (Lock) return _value;
            }

            internal set
            {
                // Writing under Lock and marking loaded only after the lock is released means
                // Loaded handlers run without this field's lock held. A handler reading LinkPath
                // still sees the new value, because the write has finished.
                lock (Lock) _value = value;
                IsLoaded = true;
            }
        }
        private string _value;
        public override FieldType FieldType => FieldType.Link;
    }

    public sealed class DatumClipboardField : DatumFieldValue
    {
        /// <summary>
        /// Get or set the value that will be copied when right-clicking
        /// </summary>
        public string LinkPath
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
        public override FieldType FieldType => FieldType.Clipboard;
    }

    public sealed class DatumWebViewField : DatumFieldValue
    {
        public string Uri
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
        public override FieldType FieldType => FieldType.WebView;
    }

    public sealed class DatumSoundPlayerField : DatumFieldValue
    {
        public string Uri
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
        public override FieldType FieldType => FieldType.SoundPlayer;
    }
}
