/*
 * Carries an untyped group and item pair to handlers of an activities update, both fixed at
 * construction.
 */
using Lantedor.Mobile.MissionControl.Data;
using System;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public class ActivitiesUpdateEventArgs : EventArgs
    {
        public object Group { get; }

        public Object Item { get; }

        public ActivitiesUpdateEventArgs(object group, object item)
        {
            Group = group;
            Item = item;
        }
    }
}
