/*
 * Turns a datum descriptor into a display template. Its title, description, group and each named
 * field are parsed into templated fields that all share one image builder. The file also defines
 * the three ways a field's text can be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Parsing
{
    public enum FieldTemplateType
    {
        String,
        Expression,
        Property
    }

    public sealed class DatumTemplate<TImageOutput>
    {
        public TemplatedField<TImageOutput> Title { get; set; }
        public TemplatedField<TImageOutput> Description { get; set; }
        public TemplatedField<TImageOutput> Group { get; set; }
        public List<TemplatedField<TImageOutput>> Fields { get; set; }
        public DatumDescriptor Descriptor { get; set; }

        /// <summary>
        /// Title, Description and Group are keyed by those literal names, and the other fields by
        /// their descriptor key. Fields stays null when the descriptor has no field map, and a null
        /// descriptor throws.
        /// </summary>
        public static DatumTemplate<TImageOutput> FromDescriptor(DatumDescriptor descriptor, Func<string, TImageOutput> imageBuilder)
        {
            return new DatumTemplate<TImageOutput>
            {
                Title = new TemplatedField<TImageOutput>("Title", descriptor.Title, imageBuilder),
                Description = new TemplatedField<TImageOutput>("Description", descriptor.Description, imageBuilder),
                Group = new TemplatedField<TImageOutput>("Group", descriptor.Group, imageBuilder),
                Fields = descriptor.Fields?.Select(f => new TemplatedField<TImageOutput>(f.Key, f.Value, imageBuilder)).ToList(),
                Descriptor = descriptor
            };
        }
    }
}
