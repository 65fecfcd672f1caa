/*
 * Wraps an entity tagged with the "Alarms" entity name; Alarm gives null when the entity isn't an
 * alarm.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Alarms")]
public class AlarmItem : EntityItem
{
    public IAlarmEntity? Alarm => Entity as IAlarmEntity;

    public AlarmItem(IEntity entity) : base(entity)
    {
    }
}
