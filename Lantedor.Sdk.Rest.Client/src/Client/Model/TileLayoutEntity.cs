namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    
    /// <summary>
    /// Class that represents a TileLayout inside the Security Center.
    /// </summary>
    [EntityType("TileLayouts", typeof(ITileLayoutEntity), typeof(TileLayoutEntity))]
    public class TileLayoutEntity : Entity, ITileLayoutEntity
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="TileLayoutEntity"/>.
        /// </summary>
        public TileLayoutEntity() : base("TileLayouts")
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TileLayoutEntity"/>.
        /// </summary>
        public TileLayoutEntity(IEntity source) : base(source) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the content (entities and tile pattern) of the Tile Layout
        /// </summary>
        public Task<ITileLayoutContent> GetContentAsync()
        {
            // The "Content" relation holds both the pattern and the entity IDs; the second
            // argument is passed as true to the relation fetch.
            return GetDataRelationAsync<TileLayoutContent, ITileLayoutContent>("Content", true);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Defines a tile layout pattern.
        /// </summary>
        public class TilePattern : FieldObject, ITilePattern
        {
            /// <summary>
            /// Gets or sets the number of columns.
            /// </summary>
            [Field("Columns")]
            public int Columns
            {
                get => GetField<int>(nameof(Columns));
                set => SetField(value, nameof(Columns));
            }

            /// <summary>
            /// Gets or sets the column spans.
            /// </summary>
            [Field("ColumnSpans")]
            public IList<int> ColumnSpans
            {
                // Spans come back as a list of ints, with one entry per span as the server sends
                // it.
                get => GetFieldArray<int>(nameof(ColumnSpans));
                set => SetFieldArray(value, nameof(ColumnSpans));
            }

            /// <summary>
            /// Gets or sets the tile pattern name.
            /// </summary>
            [Field("Name")]
            public string Name
            {
                get => GetField<string>(nameof(Name));
                set => SetField(newValue: value, propertyName: nameof(Name));
            }

            /// <summary>
            /// Gets or sets the number of rows.
            /// </summary>
            [Field("Rows")]
            public int Rows
            {
                get => GetField<int>(nameof(Rows));
                set => SetField(value, nameof(Rows));
            }

            /// <summary>
            /// Gets or sets the row spans.
            /// </summary>
            [Field("RowSpans")]
            public IList<int> RowSpans
            {
                get => GetFieldArray<int>(nameof(RowSpans));
                set => SetFieldArray(value, nameof(RowSpans));
            }

            public override void InitializeAllFields()
            {
                // Every field gets a non-null default, so getters on a fresh pattern return zero,
                // an empty name or empty span lists instead of missing values.
                SetField((nameof(Columns)), 0);
                // An empty span list is the starting state; spans are set separately from the
                // Columns count.
                SetFieldArray((nameof(ColumnSpans)), new List<int>());
                SetField((nameof(Name)), "");
                SetField((nameof(Rows)), 0);
                SetFieldArray((nameof(RowSpans)), new List<int>());
            }
        }

        /// <summary>
        /// The content of a tile layout
        /// </summary>
        public class TileLayoutContent : FieldObject, ITileLayoutContent
        {
            /// <summary>
            /// Gets or sets the pattern.
            /// </summary>
            [Field("Pattern")]
            public ITilePattern Pattern
            {
                get
                {
                    // The pattern is read back as a nested TilePattern, so the server's pattern
                    // object keeps the same field names as TilePattern.
                    return this.GetFieldObject<TilePattern, ITilePattern>(nameof(Pattern));
                }
                set
                {
                    SetFieldObject<ITilePattern>(value, nameof(Pattern));
                }
            }

            /// <summary>
            /// Gets or sets the entities.
            /// </summary>
            [Field("Entities")]
            public IList<Guid> Entities
            {
                // Entity IDs are stored as an ordered array of GUIDs.
                get => GetFieldArray<Guid>(nameof(Entities));
                set => SetFieldArray(value, nameof(Entities));
            }

            public override void InitializeAllFields()
            {
                // Initializes the nested pattern before attaching it, so a fresh content object
                // holds a fully defaulted pattern rather than an empty one.
                TilePattern tilePattern = new TilePattern();
                tilePattern.InitializeAllFields();
                // Attaches the pattern only after its own fields are set, so it is never added
                // half-initialized.
                SetFieldObject(nameof(Pattern), tilePattern);

                // An empty list means the layout shows no entities, and getters return an empty
                // list instead of null.
                SetFieldArray((nameof(Entities)), new List<Guid>());
            }
        }

        #endregion
    }
}
