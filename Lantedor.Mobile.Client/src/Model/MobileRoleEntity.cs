/*
 * Exposes the plugin role's mobile server configuration as a typed MobileConfig property. Both
 * accessors parse SpecificXml as JSON into a PluginRoleConfig. The getter converts its
 * ConfigToolData string into a MobileConfig. The setter replaces only ConfigToolData with the
 * value's string form and writes the whole config back, so other fields are kept.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace Lantedor.Mobile.Client.Model
{
    /// <summary>
    /// Represents a header for the Mobile Server configurations option in config tool.
    /// </summary>
    [EntityType(typeof(IMobileRoleEntity), typeof(MobileRoleEntity))]
    public class MobileRoleEntity : PluginRoleEntity, IMobileRoleEntity
    {
        /// <summary>
        /// MobileServer's Configurations.
        /// </summary>
        [FieldValidFlags(2)]
        public MobileConfig MobileConfig
        {
            get
            {
                var config = new PluginRoleConfig();
                // SpecificXml must hold JSON text here, otherwise JObject.Parse throws.
                config.LoadFields(JObject.Parse(SpecificXml));
                var base64Str = config.ConfigToolData;
                return RestParameter.BuildParam<MobileConfig>(base64Str);
            }
            set
            {
                var config = new PluginRoleConfig();
                config.LoadFields(JObject.Parse(SpecificXml));
                config.ConfigToolData = value.ToString();
                SpecificXml = config.ToString();
            }
        }

        public MobileRoleEntity()
        {
        }

        public MobileRoleEntity(Entity source) : base(source)
        {
        }
    }
}
