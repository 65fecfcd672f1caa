/*
 * Sends pan, tilt, zoom, focus, iris and preset commands to the current video client. The public
 * methods wrap their work in ExecuteVideoClientTaskAsync, so commands run through the base class's
 * task synchronizer and are skipped when none is set or the instance is disposed.
 * InternalHandlePTZCommand maps each PTZCommand value either to a concrete command with a fixed
 * speed of 50, signed for direction, or to a parameterless command for the stop values. Each send
 * writes a Performance trace after the call finishes, and any exception is caught and traced under
 * Debug rather than passed to the caller.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations
{
    internal class VideoClientPTZControlImp : VideoClientImpBase, IVideoClientPTZControlImp
    {
        public VideoClientPTZControlImp(IEventAggregator eventAggregator) : base(eventAggregator) { }

        public async Task GoToPreset(int number)
        {
            await ExecuteVideoClientTaskAsync(() => InternalGoToPreset(number));
        }
        
        public async Task HandlePTZCommand(PTZCommand ptzCommand)
        {
            await ExecuteVideoClientTaskAsync(() => InternalHandlePTZCommand(ptzCommand));
        }

        private async Task InternalGoToPreset(int number)
        {
            try
            {
                // The trace below runs only after the camera call completes without throwing, so
                // each Performance entry marks a finished command.
                await VideoClient?.ControlPtzGoToPresetAsync(number);
                Microsoft.Maui.Controls.Application.Current.Trace(category: "Performance",
                    message: $"Executed PTZ go to preset {number}", extendedInfo: $"Camera: {VideoClient?.CameraId})",
                    caller: this);
            }
            catch (Exception e)
            {
                TracePtzError(e);
            }
        }

        private async Task InternalHandlePTZCommand(PTZCommand ptzCommand)
        {
            // Direction is carried by the sign: pan −50 is left and +50 is right, tilt +50 is up
            // and −50 is down, zoom +50 is in and −50 is out. A value with no matching case sends
            // nothing.
            switch (ptzCommand)
            {
                case PTZCommand.PanLeft:
                    await PanTilt(new PanTiltPtzCommand(-50, 0));
                    break;
                case PTZCommand.PanRight:
                    await PanTilt(new PanTiltPtzCommand(50, 0));
                    break;
                case PTZCommand.CloseIris:
                    await Iris(new IrisPtzCommand(IrisPtzCommand.IrisOperation.Close, 50));
                    break;
                case PTZCommand.FocusFar:
                    await Focus(new FocusPtzCommand(FocusPtzCommand.FocusDistance.Far, 50));
                    break;
                case PTZCommand.FocusNear:
                    await Focus(new FocusPtzCommand(FocusPtzCommand.FocusDistance.Near, 50));
                    break;
                case PTZCommand.OpenIris:
                    await Iris(new IrisPtzCommand(IrisPtzCommand.IrisOperation.Open, 50));
                    break;
                case PTZCommand.StopFocus:
                    // Each stop value sends the parameterless form of its command type.
                    await Focus(new FocusPtzCommand());
                    break;
                case PTZCommand.StopIris:
                    await Iris(new IrisPtzCommand());
                    break;
                case PTZCommand.StopPanTilt:
                    await PanTilt(new PanTiltPtzCommand());
                    break;
                case PTZCommand.StopZoom:
                    await Zoom(new ZoomPtzCommand());
                    break;
                case PTZCommand.TiltUp:
                    await PanTilt(new PanTiltPtzCommand(0, 50));
                    break;
                case PTZCommand.TiltDown:
                    await PanTilt(new PanTiltPtzCommand(0, -50));
                    break;
                case PTZCommand.ZoomIn:
                    await Zoom(new ZoomPtzCommand(50));
                    break;
                case PTZCommand.ZoomOut:
                    await Zoom(new ZoomPtzCommand(-50));
                    break;
            }
        }

        /// <summary>
        /// Focus, Iris, PanTilt and Zoom share one pattern: send the command through VideoClient,
        /// trace its values, and catch any failure. Because of the catch, the returned task
        /// completes normally even when the camera call fails.
        /// </summary>
        private async Task Focus(Lantedor.Media.Gateway.Client.Interfaces.IFocusPtzCommand focusCmd)
        {
            try
            {
                await VideoClient?.ControlPtzFocusAsync(focusCmd);
                Microsoft.Maui.Controls.Application.Current.Trace(category: "Performance",
                    message: $"Executed PTZ focus", extendedInfo: $"Camera: {VideoClient?.CameraId} {Environment.NewLine}" +
                                                                  $"Speed: {focusCmd?.Speed}, Distance: {focusCmd?.Distance}",
                    caller: this);
            }
            catch (Exception e)
            {
               TracePtzError(e);
            }
        }
        
        private async Task Iris(Lantedor.Media.Gateway.Client.Interfaces.IIrisPtzCommand irisCmd)
        {
            try
            {
                await VideoClient?.ControlPtzIrisAsync(irisCmd);
                Microsoft.Maui.Controls.Application.Current.Trace(category: "Performance",
                    message: $"Executed PTZ iris", extendedInfo: $"Camera: {VideoClient?.CameraId} {Environment.NewLine}" +
                                                                  $"Speed: {irisCmd?.Speed}, Operation: {irisCmd?.Operation}",
                    caller: this);
            }
            catch (Exception e)
            {
                TracePtzError(e);
            }
        }

        private async Task PanTilt(Lantedor.Media.Gateway.Client.Interfaces.IPanTiltPtzCommand panTilt)
        {
            try
            {
                await VideoClient?.ControlPtzPanTiltAsync(panTilt);
                Microsoft.Maui.Controls.Application.Current.Trace(category: "Performance",
                    message: $"Moved PTZ", extendedInfo: $"Camera: {VideoClient?.CameraId} {Environment.NewLine}" +
                                                      $"Pan: {panTilt?.Pan}{Environment.NewLine}" +
                                                      $"Tilt: {panTilt?.Tilt}",
                    caller: this);
            }
            catch (Exception e)
            {
                TracePtzError(e);
            }
        }

        private async Task Zoom(Lantedor.Media.Gateway.Client.Interfaces.IZoomPtzCommand zoom)
        {
            try
            {
                await VideoClient?.ControlPtzZoomAsync(zoom);
                Microsoft.Maui.Controls.Application.Current.Trace(category: "Performance",
                    message: $"Zoomed PTZ to {zoom?.Zoom}", extendedInfo: $"Camera: {VideoClient?.CameraId}",
                    caller: this);
            }
            catch (Exception e)
            {
                TracePtzError(e);
            }
        }
        
        /// <summary>
        /// Traced under Debug with the exception attached. The camera id appears empty in the
        /// message when no client is bound, because the null-conditional access yields null.
        /// </summary>
        private void TracePtzError(Exception e)
        {
            Microsoft.Maui.Controls.Application.Current.Trace(category: "Debug",
                message: $"An exception occurred while controlling PTZ for camera {VideoClient?.CameraId}", ex: e, caller: this);
        }
    }
}
