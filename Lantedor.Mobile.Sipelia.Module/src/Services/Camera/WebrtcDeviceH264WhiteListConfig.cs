/*
 * Whitelist entries from cloud config for the outgoing H.264 video decision.
 */
namespace Lantedor.Mobile.Sipelia.Services.Camera;

public record WebrtcDeviceH264WhiteListConfig(List<string> WhiteListedOs, List<string> WhiteListedManufacturer, List<string> WhiteListedModels);
