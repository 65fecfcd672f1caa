/*
 * Turns intrusion entity state strings into visual changes on map object views: icons, tint
 * colors, bypass flags and alarm halos. Each public method first rejects a null view through
 * ViewIsInvalid, then parses or converts its input and writes a single property on the view. When
 * parsing fails or the view lacks the needed interface, the method traces an error and leaves the
 * view as it was. A tint color is found by taking the id from the enum member's
 * StateColorAttribute and matching it against the map object's configured state colors, with the
 * attribute's default color as a fallback.
 */
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.IntrusionDetection.Converters;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Views;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Color = Microsoft.Maui.Graphics.Color;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    public class IntrusionEntityMapObjectViewUpdater : IIntrusionEntityMapObjectViewUpdater
    {
        private readonly IScFontIconService _scFontIconService;
        private readonly IntrusionInputDeviceTypeToIconConverter _inputDeviceIconConverter;

        /// <summary>
        /// When no configured color matches this state id, the miss is not traced.
        /// </summary>
        private const int _unknownStateId = 0;

        public IntrusionEntityMapObjectViewUpdater(IScFontIconService scFontIconService)
        {
            // The converter is created here rather than injected, and maps an input type string to
            // an icon.
            _inputDeviceIconConverter = new IntrusionInputDeviceTypeToIconConverter();
            _scFontIconService = scFontIconService;
        }

        public void SetFontIcon(IMapObjectView view, Icons icon)
        {
            if (ViewIsInvalid(view))
                return;

            view.Icon = _scFontIconService.GetBufferedImage(icon); 
        }

        public void SetFontIconFromInputType(IMapObjectView view, string inputType)
        {
            if (ViewIsInvalid(view))
                return;

            var icon = _inputDeviceIconConverter.Convert(inputType);
            view.Icon = _scFontIconService.GetBufferedImage(icon);
        }

        public void SetTintColorFromStateId<T>(IMapObjectView view, string stateString) where T : Enum
        {
            if (ViewIsInvalid(view))
                return;

            // With a string argument, IsDefined only accepts an exact, case-sensitive member name,
            // so a numeric string is rejected here before Enum.Parse can run.
            if (!Enum.IsDefined(typeof(T), stateString))
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater), "Error", $"Unable to get stateId {stateString} from T");
                return;
            }

            var parsedEnum = (T)Enum.Parse(typeof(T), stateString);
            // The id comes from the StateColorAttribute on the parsed member, not from the enum's
            // numeric value, and it is the key the map object's StateColors are matched against.
            var stateId = parsedEnum.GetAttributeValue<StateColorAttribute, int>(attribute => attribute.Id);
            var states = view?.MapObject?.StateColors;

            if (states == null)
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater), 
                    "Error", 
                    "Unable to retrieve state colors for view",
                    $"ViewName: {view.Name}{Environment.NewLine}{nameof(stateString)}: {stateString}{Environment.NewLine}{nameof(stateString)}: {stateString}{nameof(stateId)}: {stateId}");
                return;
            }

            // If several configured entries share the id, only the first one is used.
            var state = states
                .Where(stateColor => stateColor.State == stateId)
                .FirstOrDefault();

            Color? tintColor = null;
            if (state == null)
            {
                // This is the fallback when the map object has no color for this state; if the
                // attribute gives no default either, tintColor stays null and the view keeps its
                // current tint.
                var colorStr = parsedEnum.GetAttributeValue<StateColorAttribute, string>(attribute => attribute.DefaultColor);
                if (colorStr != null)
                {
                    tintColor = Color.FromArgb(colorStr);
                }

                // The miss is traced only for a nonzero id, and only when the view has some
                // configured colors or is not a polygon. For example, a polygon view with no
                // configured colors and stateId 3 gives (false || false) && true, so nothing is
                // traced.
                var shouldLog = (states.Any() || view is not IPolygonMapObjectView) && stateId != _unknownStateId;
                if (shouldLog)
                {
                    Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                        "Error",
                        $"Unable to find the state colors with id {stateId}.",
                        $"ViewName: {view.Name}{Environment.NewLine}State String: {stateString}{Environment.NewLine}Available States: {string.Join(", ", states.Select(state => $"{state.State}-{state.Color}"))}{Environment.NewLine}Default Color: {colorStr}"
                        );
                }
            } 
            else
            {
                // A configured color for the state always takes precedence over the attribute's
                // default.
                tintColor = Color.FromArgb(state.Color);
            }

            // A null here means neither source gave a color, so the existing tint is kept rather
            // than cleared.
            if (tintColor != null)
            {
                view.TintColor = tintColor;
            }
        }

        public void SetBypassFromBypassState(IMapObjectView view, string bypassedState)
        {
            if (ViewIsInvalid(view))
                return;

            // This overload of TryParse matches member names case-sensitively and also accepts
            // numeric strings.
            if (!Enum.TryParse(bypassedState, out BypassStateId bypassStateId))
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                               "Error", "Unable to parse bypassedState " + bypassedState);
                return;
            }

            if (view is not IBypassableMapObjectView intrusionAreaMapObjectView)
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                       "Error", $"View {view.GetType()} does not extend {nameof(IBypassableMapObjectView)}");
                return;
            }

            // Only Bypassed sets the flag; every other parsed value clears it.
            intrusionAreaMapObjectView.IsBypassed = (bypassStateId == BypassStateId.Bypassed);
        }

        public void SetAlarmHaloFromAlarmState(IMapObjectView view, string alarmState)
        {
            if (ViewIsInvalid(view))
                return;

            if (!Enum.TryParse(alarmState, out AlarmStateId bypassStateId))
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                               "Error", "Unable to parse alarmState " + alarmState);
                return;
            }

            if (view is not IHaloMapObjectView intrusionAreaMapObjectView)
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                       "Error", $"View {view.GetType()} does not extend {nameof(IHaloMapObjectView)}");
                return;
            }

            // Only InAlarm shows the halo; any other parsed alarm state hides it.
            intrusionAreaMapObjectView.HaloVisible = (bypassStateId == AlarmStateId.InAlarm);
        }

        /// <summary>
        /// Returns true and traces when the view is null; each caller returns without doing any
        /// work in that case.
        /// </summary>
        private bool ViewIsInvalid(IMapObjectView view)
        {
            if (view == null)
            {
                Microsoft.Maui.Controls.Application.Current.Trace(nameof(IntrusionEntityMapObjectViewUpdater),
                                   "Error", "Null view was passed");

                return true;
            }
            return false;
        }
    }
}
