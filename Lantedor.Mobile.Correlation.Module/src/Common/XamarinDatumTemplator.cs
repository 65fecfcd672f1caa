/*
 * Specializes the base datum templator to produce platform ImageSource images, SkiaSharp shapes
 * and localized text, with caching and caching timeouts switched on in the base. GetViewForDatum
 * wraps the title, description and fields of the base's formatted datum in FieldValue objects.
 */
using Lantedor.Mobile.Correlation.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.Contracts;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using SkiaSharp;

namespace Lantedor.Mobile.Correlation.Common;

public sealed class XamarinDatumTemplator : DatumTemplator<ImageSource>
{
    private readonly IDatumLocalizer _datumLocalizer;

    public XamarinDatumTemplator(IRegistrationService registrationService, ISecurityCenterSdk sdk, IDatumLocalizer datumLocalizer) : base(registrationService, sdk, enableCaching: true, enableCachingTimeouts: true)
    {
        _datumLocalizer = datumLocalizer;
    }

    public (FieldValue Title, FieldValue Description, List<FieldValue> Fields) GetViewForDatum(Lantedor.Plugins.Correlation.Models.CorrelatedDatum datum)
    {
        FormattedDatum<ImageSource> formatted = GetFormattedDatumDelayLoaded(datum);

        var title = new FieldValue(formatted.Title);
        var description = new FieldValue(formatted.Description);
        var values = formatted.Fields.Select(f => new FieldValue(f)).ToList();

        return (title, description, values);
    }

    protected override ImageSource ExtractImage(byte[] data)
    {
        // The factory opens a fresh MemoryStream over the same bytes on each call, so the image
        // can be loaded more than once.
        return ImageSource.FromStream(() => new MemoryStream(data));
    }

    protected override object ExtractShape(string data)
    {
        SKPath path = null;

        try
        {
            // Invalid SVG path text is swallowed and yields null instead of a shape.
            path = SKPath.ParseSvgPathData(data);
        }
        catch (Exception)
        {
        }

        return path;
    }

    protected override bool TryLocalize(string key, out string value)
    {
        // Waits synchronously for the localizer, and a null or empty result counts as not
        // localized.
        value = _datumLocalizer.ResolveKeyAsync(key).Result;
        return !string.IsNullOrEmpty(value);
    }
}
