/*
 * Wraps a system configuration entity. The constructor demands an ISystemConfigurationEntity, so
 * SystemConfiguration is non-null unless Entity is later replaced with another type.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("SystemConfigurations")]
public class SystemConfigurationItem : EntityItem
{
    public ISystemConfigurationEntity SystemConfiguration => Entity as ISystemConfigurationEntity;

    public SystemConfigurationItem(ISystemConfigurationEntity systemConfiguration) : base(systemConfiguration)
    {

    }
}
