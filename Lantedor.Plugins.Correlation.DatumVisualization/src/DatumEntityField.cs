/*
 * Two field kinds tied to an entity by Guid: one holds a string value and an EntityField selector,
 * the other holds an image of caller-chosen type TImage. In each, only the internal value setter
 * locks and marks the field loaded. Entity and Field are plain auto-properties, so changing them
 * neither takes the lock nor raises Loaded.
 */
using System;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public sealed class DatumEntityField : DatumFieldValue
    {
        public Guid Entity { get; set; }
        public EntityField Field { get; set; }

        public string Value
        {
            get
            {
                lock (Lock) return _value;
            }

            internal set
            {
                // The value is stored under Lock, and IsLoaded is set after the lock is released,
                // so Loaded handlers run without this field's lock held.
                lock (Lock) _value = value;
                IsLoaded = true;
            }
        }

        private string _value;

        public override FieldType FieldType => FieldType.Entity;
    }

    public sealed class DatumEntityIconField<TImage> : DatumFieldValue
    {
        public Guid Entity { get; set; }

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
                lock (Lock) _image = value;
                IsLoaded = true;
            }
        }

        private TImage _image;
        public override FieldType FieldType => FieldType.EntityIcon;
    }
}
