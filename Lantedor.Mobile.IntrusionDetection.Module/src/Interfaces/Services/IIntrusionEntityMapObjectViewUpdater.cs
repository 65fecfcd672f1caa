/*
 * Sets how a map object view looks from intrusion state strings. It covers a font icon, given
 * directly or from an input type, a tint chosen using enum type T, and bypass and alarm-halo
 * markers.
 */
using Lantedor.Client.Enums;
using Lantedor.Workspace.Components.Maps;
using System;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    public interface IIntrusionEntityMapObjectViewUpdater
    {
        void SetFontIcon(IMapObjectView view, Icons icon);

        void SetFontIconFromInputType(IMapObjectView view, string inputType);

        void SetTintColorFromStateId<T>(IMapObjectView view, string state) where T : Enum;

        void SetBypassFromBypassState(IMapObjectView view, string bypassedState);

        void SetAlarmHaloFromAlarmState(IMapObjectView view, string alarmState);
    }
}
