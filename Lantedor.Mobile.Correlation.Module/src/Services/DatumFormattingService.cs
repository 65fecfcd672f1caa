/*
 * Turns correlation datums into what the mobile map and detail views show: icons, letters, titles,
 * descriptions and field lists, with their text passed through resource localization. Each public
 * method first converts the incoming datum to the plugin's CorrelatedDatum form and hands it to a
 * templator. The templator is rebuilt when the client connects and disposed when it disconnects;
 * while it is absent, icon, letter and view lookups give null or default results. Built icons are
 * cached per datum type or per resolved icon id until disconnect or dispose. A nested adapter lets
 * the templator read entity fields and run the extended-information report, and a separate
 * localizer replaces {{key|fallback}} placeholders with server or app resources.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using static Lantedor.Plugins.Correlation.Constants;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.ReportFilter;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Application = Microsoft.Maui.Controls.Application;
using Color = System.Drawing.Color;
using DatumIcon = Lantedor.Plugins.Correlation.DatumVisualization.DatumIcon;
using IDatum = Lantedor.Mobile.Interfaces.Data.IDatum;
using DatumTypeKey = Lantedor.Mobile.Interfaces.Data.DatumTypeKey;
using IEntity = Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity;

namespace Lantedor.Mobile.Correlation.Services
{
    /// <summary>
    /// Holds subscriptions on the client's Connected and Disconnected events, so Dispose must be
    /// called to remove them and release the templator.
    /// </summary>
    public sealed class DatumFormattingService : IDatumFormattingService, IDisposable
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ICorrelationService _correlationService;
        private readonly IDiagnosticTracer _diagnosticTracer;

        /// <summary>
        /// Created once and passed to every templator built in this class, including the ones built
        /// on reconnect.
        /// </summary>
        private DatumTemplateSdkWrapper _sdkWrapper;
        /// <summary>
        /// Replaced on each Connected event and set to null on Disconnected or Dispose, so it may
        /// be null between a disconnect and the next connect.
        /// </summary>
        private XamarinDatumTemplator _templator;
        private readonly DatumLocalizer _datumLocalizer;

        /// <summary>
        /// Keys are either a DatumTypeKey or a string icon id chosen in GetIcon; an entry is stored
        /// only once both an image source and a buffered image exist for it.
        /// </summary>
        private readonly ConcurrentDictionary<object, DatumIcon> _iconsCache  = new();

        public DatumFormattingService(IWorkspaceSecurityCenterClient scClient,
                                      ICorrelationService correlationService,
                                      IDiagnosticTracer diagnosticTracer,
                                      IReportResultsService reportResultsService)
        {
            _workspaceSecurityCenterClient = scClient;
            // These handlers are removed in Dispose; without that, the client's events would keep
            // this service reachable after disposal.
            _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;
            _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;
            _correlationService = correlationService;
            _diagnosticTracer = diagnosticTracer;

            _sdkWrapper = new DatumTemplateSdkWrapper(_workspaceSecurityCenterClient, reportResultsService);
            _datumLocalizer = new DatumLocalizer(scClient, _diagnosticTracer);
            // Built here as well as on Connected, so formatting works before the first Connected
            // event arrives.
            _templator = new XamarinDatumTemplator(
                correlationService,
                _sdkWrapper,
                _datumLocalizer);

            // Cultures load in the background; until that finishes the localizer's culture list is
            // empty, so numeric resource keys are fetched with an empty culture name. Setup
            // failures only reach the trace.
            _datumLocalizer.SetupAsync()
                .OnException(exception =>
                    {
                        Application.Current.Trace("Error when initializing datum localizer", exception);
                    })
                .FireAndForget();
        }

        /// <summary>
        /// Datums for which GetIcon returns null (no templator, an unbuildable icon or a swallowed
        /// error) are left out, so the result can be shorter than the input list.
        /// </summary>
        public IList<object> BuildMapObjectViews(IList<IDatum> datums)
        {
            List<object> mapDatums = new();

            foreach (IDatum datum in datums)
            {
                bool clusterable = datum.GetIsClusterable(_correlationService);

                DatumMapObject mapObject = new(datum, false, clusterable);
                DatumIcon icon = GetIcon(datum);
                if (icon is not null)
                {
                    DatumMapObjectView mapObjectView = new(mapObject, icon);
                    mapDatums.Add(mapObjectView);
                }
            }

            return mapDatums;
        }

        /// <summary>
        /// Only the evaluated title and description are used; the other outputs of the evaluation
        /// are discarded. A failed evaluation throws instead of returning defaults.
        /// </summary>
        public (FieldValue Title, FieldValue Description) GetDetails(IDatum datum)
        {
            CorrelatedDatum correlatedDatum = Convert(datum);
            if (!_templator.TryGetEvaluatedInformation(
                    correlatedDatum,
                    out DatumFieldValue evaluatedTitle,
                    out DatumFieldValue evaluatedDescription,
                    out DatumFieldValue evaluatedIconOrImage,
                    out List<DatumFieldValue> evaluatedFields,
                    out DatumIcon icon,
                    out string letter))
            {
                throw new Exception("Unable to format datum");
            }

            FormattedDatum<ImageSource> formattedDatum = new(correlatedDatum)
            {
                Title = evaluatedTitle,
                Description = evaluatedDescription
            };

            return (new FieldValue(formattedDatum.Title), new FieldValue(formattedDatum.Description));
        }

        /// <summary>
        /// Conversion or template errors are traced and leave the default tuple in place, which
        /// then still goes through localization; the returned fields list can be null.
        /// </summary>
        public async Task<(FieldValue Title, FieldValue Description, List<FieldValue> Values)> GetViewForDatumAsync(IDatum datum, CancellationToken cancellation = default)
        {
            (FieldValue title, FieldValue description, List<FieldValue> fields) result = (default, default, default);

            try
            {
                CorrelatedDatum legacyDatum = Convert(datum);

                // With no templator the result becomes the default tuple rather than throwing.
                result = _templator?.GetViewForDatum(legacyDatum) ?? (default, default, default);
            }
            catch (Exception ex)
            {
                Application.Current.Trace("Error occured while retrieving a view for the datum", ex);
            }

            // The private overload returns at once for a null field, so default title and
            // description pass through untouched.
            await LocalizeAsync(result.title, cancellation);
            await LocalizeAsync(result.description, cancellation);
            // Fields are null when the templator is missing or threw, so an empty list stands in
            // for the loop only.
            foreach (FieldValue field in result.fields ?? new List<FieldValue>())
            {
                await LocalizeAsync(field, cancellation);
            }

            return result;
        }

        /// <summary>
        /// Picks a cache key, then builds and caches a buffered icon for that key on first use. The
        /// key starts as the datum's type key; an expression icon from the templator can replace it
        /// with its raw "image:" string or with the id its expression evaluates to. Any exception
        /// is swallowed and whatever icon value was reached is returned.
        /// </summary>
        public DatumIcon GetIcon(IDatum datum)
        {
            DatumIcon icon = null;
            ImageSource imageSource = null;

            if (_templator != null)
            {
                try
                {
                    object key = new DatumTypeKey(datum);
                    CorrelatedDatum legacyDatum = Convert(datum);
                    var datumIcon = _templator.GetIcon(legacyDatum);
                    if (datumIcon is {IconType: IconType.Expression } 
                        && datumIcon.Icon is string iconString
                        && !string.IsNullOrEmpty(iconString))
                    {
                        // The prefix check ignores case, and the string is kept with its original
                        // casing as the key.
                        if (iconString.ToLowerInvariant().StartsWith("image:"))
                        {
                            key = iconString;
                        }
                        else
                        {
                            var expando = datum.ToExpando();
                            // The expression is evaluated against the datum's expando. If
                            // evaluation fails, the key stays the DatumTypeKey and the per-type
                            // branch below builds the icon. A successful id is lowercased, so for
                            // example "Car" and "car" share one cache entry.
                            if (ExpressionHelper.TryEvaluate(iconString, expando, null, out var iconId))
                            {
                                key = iconId.ToLowerInvariant();
                            }
                        }
                    }
                    // The lookup and build run under one lock, so two callers asking for the same
                    // key cannot both render and register the icon.
                    lock (_iconsCache)
                    {
                        if (!_iconsCache.TryGetValue(key, out icon))
                        {
                            BufferedImage bufferedImage = null;
                            var backgroundColor = DatumTemplator.DefaultBackgroundColor;
                            var foregroundColor = DatumTemplator.DefaultForegroundColor;
                            // Default buffered-image id built from the source role and data type
                            // GUIDs in "N" format, which is 32 hex digits with no hyphens.
                            var imageId = $"{datum.SourceRole:N}_{datum.DataType:N}";
                        
                            if (key is string)
                            {
                                // For string keys the key itself becomes the buffered-image id,
                                // replacing the GUID-based one.
                                imageId = (string)key;
                                // This check is case-sensitive. A string key without this exact
                                // lowercase prefix builds nothing, so no entry is cached and the
                                // method returns null for it.
                                if (imageId.StartsWith("image:"))
                                {
                                    // Strips the prefix: "image:abc" asks the templator for image
                                    // "abc".
                                    var customIconId = imageId["image:".Length ..];

                                    imageSource = this._templator.RetrieveImage(customIconId);
                                    // An existing buffered image under the same id is reused; a
                                    // new one is registered only when none exists and the source
                                    // is stream-based.
                                    bufferedImage = BufferedImageProvider.GetBufferedImage(imageId, null);
                                    if (bufferedImage == null
                                        && imageSource is StreamImageSource streamImageSource)
                                    {
                                        bufferedImage = BufferedImageProvider.AddBufferedImage(
                                            imageId,
                                            streamImageSource);
                                    }

                                    // The custom image takes its background and foreground colors
                                    // from the templator's icon for this datum, falling back to
                                    // the template defaults.
                                    var customIcon = _templator.GetIcon(legacyDatum);
                                    if (customIcon != null)
                                    {
                                        backgroundColor = customIcon.Background;
                                        foregroundColor = customIcon.Foreground;
                                    }
                                }
                            }
                            else if (key is DatumTypeKey)
                            {
                                // When the templator icon has no payload, a letter icon is drawn
                                // instead.
                                icon = _templator?.GetIcon(legacyDatum);
                                if (icon?.Icon == null)
                                {
                                    imageSource = CreateDefaultIcon(datum);
                                }
                                else
                                {
                                    bufferedImage = BufferedImageProvider.GetBufferedImage(imageId, null);
                                    // Path icons are rendered at a fixed 64 by 64 size.
                                    imageSource = GetImageSource(icon, new Size(64d, 64d));
                                }

                                if (icon is not null)
                                {
                                    backgroundColor = icon.Background;
                                    foregroundColor = icon.Foreground;
                                }

                                // Whenever the source is stream-based, the buffered image is
                                // reassigned from AddBufferedImage, including when one was already
                                // fetched above.
                                if (imageSource is StreamImageSource streamImageSource)
                                {
                                    bufferedImage = BufferedImageProvider.AddBufferedImage(
                                        imageId,
                                        streamImageSource);
                                }

                            }

                            // Both parts are required. Otherwise nothing is cached and the icon is
                            // returned as found, which in the type-key branch can be the
                            // templator's unbuffered icon.
                            if (imageSource != null && bufferedImage != null)
                            {
                                var wrapper = new DatumImageWrapper(imageSource, bufferedImage);
                                // Cached icons are always wrapped as BufferedImage, whatever type
                                // the templator reported.
                                icon = new DatumIcon(wrapper, IconType.BufferedImage, backgroundColor, foregroundColor);

                                _iconsCache.TryAdd(key, icon);
                            }
                        }
                    }
                }
                catch 
                {
                }
            }

            return icon;
        }

        /// <summary>
        /// Returns null when there is no templator.
        /// </summary>
        public string GetLetter(IDatum datum)
        {
            var legacyDatum = Convert(datum);
            return _templator?.GetLetter(legacyDatum);
        }

        /// <summary>
        /// An empty language makes the localizer use the current UI culture; the original text
        /// comes back when no replacement happened.
        /// </summary>
        public async Task<string> LocalizeAsync(string value, CancellationToken cancellation = default)
        {
            var result = await _datumLocalizer.LocalizeAsync(value, string.Empty, cancellation);
            return result.replaced ? result.output : value;
        }

        /// <summary>
        /// Only concrete Datum instances are converted; any other IDatum becomes null.
        /// </summary>
        private CorrelatedDatum Convert(IDatum datum)
        {
            return datum is Datum converter ? converter.ToPlugin() : null;
        }

        /// <summary>
        /// An ImageSource payload is returned as is and an SKPath is rendered; any other payload,
        /// or a null icon, gives null.
        /// </summary>
        private ImageSource GetImageSource(DatumIcon datumIcon, Size desiredSize)
        {
            ImageSource imageSource = null;

            object iconImageOrPath = datumIcon?.Icon;
            if (iconImageOrPath is ImageSource source)
            {
                imageSource = source;
            }
            else if (iconImageOrPath is SkiaSharp.SKPath path)
            {
                imageSource = DrawSvgPath(path, datumIcon.Foreground, desiredSize);
            }

            return imageSource;
        }

        /// <summary>
        /// Canvas transforms apply to the path in reverse order: the path's centre moves to the
        /// origin, is scaled to fill the bitmap, then moves to the bitmap centre. Each axis is
        /// scaled separately, so 32 by 16 bounds in a 64 by 64 bitmap scale by 2 and 4 and the
        /// aspect ratio is not kept.
        /// </summary>
        private ImageSource DrawSvgPath(SkiaSharp.SKPath svgPath, Color color, Size desiredSize)
        {
            svgPath.GetTightBounds(out SkiaSharp.SKRect bounds);

            var bitmap = new SkiaSharp.SKBitmap((int)desiredSize.Width, (int)desiredSize.Height);
            var info = bitmap.Info;
            var surface = SkiaSharp.SKSurface.Create(info);
            var canvas = surface.Canvas;

            canvas.Clear(SkiaSharp.SKColors.Transparent); // Clear with transparent background
            // ToArgb gives a signed int; the unchecked cast keeps the same bit pattern as the ARGB
            // uint that SKColor expects.
            SkiaSharp.SKColor skColor = new (unchecked((uint)color.ToArgb()));
            SkiaSharp.SKPaint paint = new()
            {
                Style = SkiaSharp.SKPaintStyle.StrokeAndFill,
                Color = skColor,
                StrokeWidth = 0
            };

            // Center image
            canvas.Translate(info.Width / 2f, info.Height / 2f);

            // Scale image
            canvas.Scale(info.Width / (bounds.Width + paint.StrokeWidth),
                         info.Height / (bounds.Height + paint.StrokeWidth));

            // Translate image bounds to 0,0
            canvas.Translate(-bounds.MidX, -bounds.MidY);

            // Draw image
            canvas.DrawPath(svgPath, paint);

            canvas.Flush();
            // The PNG is encoded once, and the stream factory opens a new stream over the same
            // data on each call.
            var data = surface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
            return ImageSource.FromStream(() => data.AsStream());
        }

        /// <summary>
        /// Draws the datum's letter in white on a transparent bitmap twice the measured text size;
        /// with no letter it returns null. For example, bounds from 1 to 15 wide and 17 high give a
        /// 30 by 34 bitmap, with the text at x 8 and its baseline at y 25.5.
        /// </summary>
        private ImageSource CreateDefaultIcon(IDatum datum)
        {
            ImageSource imageSource = null;
            var letter = GetLetter(datum);
            if(!string.IsNullOrEmpty(letter))
            {
                // measure the text
                using var paint = new SkiaSharp.SKPaint();
                using var font = new SkiaSharp.SKFont { Size = 24f };
                paint.Color = SkiaSharp.SKColors.White;
                var bounds = new SkiaSharp.SKRect();

                font.MeasureText(letter, out bounds, paint);

                // Casting to int truncates the measured sizes before they are doubled.
                var bitmap = new SkiaSharp.SKBitmap((int)bounds.Right * 2, (int)bounds.Height * 2);
                var info = bitmap.Info;
                var surface = SkiaSharp.SKSurface.Create(info);
                var canvas = surface.Canvas;

                canvas.Clear(SkiaSharp.SKColors.Transparent); // Clear with transparent background

                // draw the text
                canvas.DrawText(letter, (info.Rect.Width - bounds.Width) / 2f, (info.Rect.Height - bounds.Height) / 2f + bounds.Height, font, paint);

                canvas.Flush();
                var data = surface.Snapshot().Encode(SkiaSharp.SKEncodedImageFormat.Png, 100);
                imageSource = ImageSource.FromStream(() => data.AsStream());
            }

            return imageSource;
        }

        /// <summary>
        /// The header is always localized; the value only for Text or Link fields holding a string.
        /// Each is written back only when the output differs, because the localizer reports
        /// replaced for any non-empty result.
        /// </summary>
        private async Task LocalizeAsync(FieldValue field, CancellationToken cancellation = default)
        {
            if (field is null)
            {
                return;
            }

            var resultHeader = await _datumLocalizer.LocalizeAsync(field.Header, cancellation: cancellation);
            if (resultHeader.replaced && field.Header != resultHeader.output)
            {
                field.LocalizeHeader(resultHeader.output);
            }
            if ((field.FieldType == FieldType.Text || field.FieldType == FieldType.Link)
                && field.Value is string fieldValue)
            {
                var resultValue = await _datumLocalizer.LocalizeAsync(fieldValue, cancellation: cancellation);
                if (resultValue.replaced && fieldValue != resultValue.output)
                {
                    field.Value = resultValue.output;
                }
            }
        }

        /// <summary>
        /// Builds a new templator with the shared wrapper and localizer; the icon cache is left as
        /// it is and is only cleared on disconnect.
        /// </summary>
        private void OnWorkspaceSecurityCenterClientConnected(object sender, ConnectedEventArgs e)
        {
            _templator = new XamarinDatumTemplator(
                _correlationService,
                _sdkWrapper,
                _datumLocalizer);
        }

        /// <summary>
        /// Cached icons were built by the outgoing templator, so they are dropped with it. Until
        /// the next Connected event, lookups get null or default results.
        /// </summary>
        private void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs e)
        {
            _iconsCache.Clear();

            if (_templator != null)
            {
                _templator.
                    Dispose();
                _templator = null;
            }
        }

        /// <summary>
        /// Unhooks the client events that were subscribed in the constructor.
        /// </summary>
        public void Dispose()
        {
            _iconsCache.Clear();

            if (_templator != null)
            {
                _templator.Dispose();
                _templator = null;
            }

            if (_workspaceSecurityCenterClient != null)
            {
                _workspaceSecurityCenterClient.Connected -= OnWorkspaceSecurityCenterClientConnected;
                _workspaceSecurityCenterClient.Disconnected -= OnWorkspaceSecurityCenterClientDisconnected;
            }
         }

        /// <summary>
        /// Wraps the user mobile application to the ISecurityCenterSdk interface for DatumTemplate.
        /// </summary>
        internal sealed class DatumTemplateSdkWrapper : ISecurityCenterSdk
        {
            private readonly IWorkspaceSecurityCenterClient _sdk;
            private readonly IReportResultsService _reportResultsService;

            public DatumTemplateSdkWrapper(IWorkspaceSecurityCenterClient sdk, IReportResultsService reportResultsService)
            {
                _sdk = sdk;
                _reportResultsService = reportResultsService;
            }

            /// <summary>
            /// Only Name and Description are answered; any other field, or an entity that cannot be
            /// found, gives null.
            /// </summary>
            public async Task<string> GetEntityFieldAsync(Guid id, EntityField field)
            {
                var entity = await _sdk.GetEntityAsync<IEntity>(id);

                switch (field)
                {
                    case EntityField.Name: return entity?.Name;
                    case EntityField.Description: return entity?.Description;
                }

                return null;
            }

            public Task<string> GetEntityIconInBase64Async(Guid id)
            {
                // not implemented.
                return Task.FromResult<string>(null);
            }

            /// <summary>
            /// Being connected means the client is logged on; QueryExtendedDatumInformation checks
            /// this first.
            /// </summary>
            public bool IsConnected => _sdk.IsLoggedOn;

            /// <summary>
            /// Sends the terms as the filter of the extended-information custom report with a
            /// 30,000 ms timeout, then loads each result row into a response. Throws when not
            /// logged on or when no results come back.
            /// </summary>
            public async Task<List<ExtendedInformationQueryResponse>>
                QueryExtendedDatumInformation(List<ExtendedInformationQueryTerm> terms)
            {
                if (!IsConnected)
                {
                    throw new Exception("SDK not connected");
                }

                var report = new CustomReport
                {
                    CustomReportId = QueryIds.GetExtendedInformationQueryGuid,
                    Timeout = 30_000
                };

                var filter = new GetExtendedInformationReportFilter()
                {
                    SearchTerms = terms
                };

                // ISO dates and the invariant culture keep the filter text independent of the
                // device's culture.
                report.FilterData = Serialize(filter);

                var reportResult = await _reportResultsService.GetReportResults<MobileCustomReportResult>(report);

                if (reportResult?.Results != null)
                {
                    var results = new List<ExtendedInformationQueryResponse>();

                    foreach (var res in reportResult.Results)
                    {
                        var loader = new JObjectLoader(res);
                        var resp = new ExtendedInformationQueryResponse();
                        // Each row is populated with fresh default serializer settings.
                        resp.Populate(loader, new JsonSerializerSettings());
                        results.Add(resp);
                    }

                    return results;
                }
                else
                {
                    throw new Exception("Failed to create custom query");
                }
            }

            private string Serialize(object value)
            {
                var serializeSettings = new JsonSerializerSettings
                {
                    DateFormatHandling = DateFormatHandling.IsoDateFormat,
                    Culture = CultureInfo.InvariantCulture
                };
                return JsonConvert.SerializeObject(value, Formatting.None, serializeSettings);
            }
        }
    }

    /// <summary>
    /// Replaces {{key}} or {{key|fallback}} placeholders with server resources for numeric keys, or
    /// with app resources otherwise. The server's supported cultures are loaded by SetupAsync.
    /// </summary>
    internal sealed class DatumLocalizer : IDatumLocalizer
    {
        /// <summary>
        /// Captures the text between double braces after leading whitespace; trailing spaces stay
        /// in the capture, and braces are not allowed inside.
        /// </summary>
        private static readonly Regex CaptureLocalizeKey =
            new Regex(@"{{\s*(?'key'[^{}]+)\s*}}", RegexOptions.Compiled);

        /// <summary>
        /// Every part of this pattern is optional, so it matches any text, and the key is limited
        /// to word characters. For example, "1234|Unknown " gives key "1234" and fallback "Unknown
        /// ". A key with no pipe gets an empty fallback, so an unresolved placeholder is replaced
        /// by empty text.
        /// </summary>
        private static readonly Regex CaptureKeyFallback =
            new Regex(@"(?'key'\w*)(\|)?(?'fallback'.*)?", RegexOptions.Compiled);

        private readonly IDiagnosticTracer _diagnosticTracer;
        private readonly ISecurityCenterClient _client;
        /// <summary>
        /// Guards only the querying flag; the culture list is guarded by locking the list itself.
        /// </summary>
        private readonly object _syncRoot = new object();
        private readonly List<CultureInfo> _cultures = new List<CultureInfo>();

        public IReadOnlyList<CultureInfo> Cultures
        {
            get
            {
                lock (_cultures)
                {
                    // Callers get a snapshot, so they can enumerate it while SetupAsync replaces
                    // the contents.
                    return new List<CultureInfo>(_cultures); // copy
                }
            }
        }

        public bool IsQuerying
        {
            get
            {
                lock (_syncRoot)
                {
                    return this._querying;
                }
            }
            private set
            {
                lock (_syncRoot)
                {
                    this._querying = value;
                }
            }
        }

        private bool _querying = false;

        public DatumLocalizer(ISecurityCenterClient client,
                              IDiagnosticTracer diagnosticTracer)
        {
            _client = client;
            _diagnosticTracer = diagnosticTracer;
        }

        /// <summary>
        /// Skips the load when one is already running. Cultures are fetched only when the server
        /// version reaches the version constant; otherwise the list stays empty. Failures are
        /// traced as warnings, and the flag is reset in every case.
        /// </summary>
        internal async Task SetupAsync()
        {
            if (this.IsQuerying)
            {
                return;
            }

            this.IsQuerying = true;

            try
            {
                if (_client.SecurityCenterVersion >= Lantedor.Mobile.Client.Globals.SecurityCenterVersion510)
                {
                    List<CultureInfo> cultures = await ResourceTask.GetSupportedCulturesAsync(this._client);

                    lock (_cultures)
                    {
                        _cultures.Clear();
                        _cultures.AddRange(cultures);
                    }
                }
            }
            catch (Exception ex)
            {
                _diagnosticTracer.Trace("Warning", "Failed to retrieve cultures", ex);
            }
            finally
            {
                IsQuerying = false;
            }
        }

        /// <summary>
        /// Blank input is returned unchanged with replaced false. replaced is true whenever the
        /// replacement produced non-empty text, even when no placeholder was found. Any exception
        /// is traced and gives back the input with replaced false.
        /// </summary>
        public async Task<(bool replaced, string output)> LocalizeAsync(
            string input,
            string language = "",
            CancellationToken cancellation = default)
        {
            if (string.IsNullOrWhiteSpace(input))
                return (false, input);

            if (string.IsNullOrEmpty(language))
            {
                language = ResourcesProvider.CurrentCulture.TwoLetterISOLanguageName;
            }

            bool replaced = false;
            string newString = input;
            try
            {
                string result = await CaptureLocalizeKey.ReplaceAsync(input, async match =>
                {
                    string fullKey = match.Groups["key"].Value;
                    string key = null;
                    string fallback = null;

                    Match keyFallbackMatch = CaptureKeyFallback.Match(fullKey);
                    if (keyFallbackMatch.Success)
                    {
                        key = keyFallbackMatch.Groups["key"].Value;
                        fallback = keyFallbackMatch.Groups["fallback"].Value;
                    }

                    string localized = await ResolveKeyAsync(key, language, cancellation);
                    if (localized == null && fallback != null)
                    {
                        localized = fallback;
                    }

                    return localized;
                });

                if (!string.IsNullOrEmpty(result))
                {
                    newString = result;
                    replaced = true;
                }
            }
            catch (Exception ex)
            {
                _diagnosticTracer.Trace("Warning", "Failed to find resource", ex);
                newString = input;
                replaced = false;
            }

            return (replaced, newString);
        }

        /// <summary>
        /// A numeric key is looked up in server resources, using the loaded culture whose
        /// two-letter name matches the language, or an empty culture name when none matches.
        /// Non-numeric keys, and blank server results, fall back to app resources; a blank key
        /// gives null.
        /// </summary>
        public async Task<string> ResolveKeyAsync(
            string key,
            string language = "",
            CancellationToken cancellation = default)
        {
            string localized = null;
            if (!string.IsNullOrWhiteSpace(key))
            {
                if (int.TryParse(key, out int resourceId))
                {
                    CultureInfo scCulture = Cultures
                        .FirstOrDefault(culture => string.Equals(culture.TwoLetterISOLanguageName, language, StringComparison.OrdinalIgnoreCase));
                    localized = await ResourceTask.GetResourceAsync(_client, resourceId, string.Empty, scCulture?.Name ?? string.Empty, cancellation);
                }

                if (string.IsNullOrWhiteSpace(localized))
                {
                    // A key might was not found in SC resources. Try to find in app resources.
                    localized = ResourcesProvider.GetString(key, false);
                }
            }

            return localized;
        }
    }
}
