/*
 * Records whether a datasource plugin type is installed and which instance Guids it has, and maps
 * that to a three-column table row. The two factories build the uninstalled case with an empty
 * instance list and the installed case with a list supplied by the caller. Instance Guids are
 * stored as one comma-separated text column and split back on read.
 */
namespace Lantedor.Plugins.Correlation.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Contracts;

    using Newtonsoft.Json;

    [DataContract]
    public sealed class DatasourceStatusModel : IDatatableBasedModel
    {
        #region Properties
        public ExtensionDataObject ExtensionData { get; set; }
        
        [DataMember]
        public Guid PluginTypeGuid { get; set; }


        [DataMember]
        public bool Installed { get; set; }
        [DataMember]
        public List<Guid> PluginInstanceGuids { get; set; } 
        #endregion
        public static DatasourceStatusModel NotInstalled( Guid id)
        {
            return new DatasourceStatusModel
                   {
                       Installed = false, PluginTypeGuid = id, PluginInstanceGuids = new List<Guid>()
                   };
        }

        /// <summary>
        /// Stores the passed list itself rather than a copy, so later changes the caller makes to
        /// that list show up here.
        /// </summary>
        public static DatasourceStatusModel IsInstalled(Guid id, List<Guid> instances)
        {
            return new DatasourceStatusModel
                   {
                       Installed = true, PluginTypeGuid = id, PluginInstanceGuids = instances
                   };
        }

        #region IDatatableBasedModel Implementations

        public object[] GetDataRow(JsonSerializerSettings jsonSettings)
        {
            // Guids use the default "D" format, so two instances give "guid1,guid2" and an empty
            // list gives an empty string.
            string instanceStr = string.Join(",", this.PluginInstanceGuids.Select(r => r.ToString()));
            return new object[]
                   {
                   this.PluginTypeGuid,
                   this.Installed,
                   instanceStr
                   };
        }
        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
        {
            this.PluginTypeGuid = loader.GetGuid(0);
            this.Installed = loader.GetBool(1);
            string instancesString = loader.GetString(2);
            // Null or empty text gives an empty list, because RemoveEmptyEntries drops blank
            // pieces. Any piece that is not a valid Guid makes Guid.Parse throw FormatException.
            this.PluginInstanceGuids = instancesString?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse).ToList() ?? new List<Guid>();
        }
        public IList<DataColumnSettings> ColumnTypes
        {
            get
            {
                var columnSettings = new List<DataColumnSettings>
                           {
                               new DataColumnSettings(nameof(this.PluginTypeGuid),    typeof(Guid)),
                               new DataColumnSettings(nameof(this.Installed),         typeof(bool)),
                               new DataColumnSettings(nameof(this.PluginInstanceGuids), typeof(string))
                           };
                return columnSettings;
            }
        }

        #endregion
    }
}
