using Lantedor.Plugins.Correlation.DatumVisualization.Caching;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using Lantedor.Plugins.Correlation.DatumVisualization.Parsing;
using Lantedor.Plugins.Correlation.DatumVisualization.Resources;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Provide evaluation of <see cref="CorrelatedDatum"/> elements provided by a registered
    /// <see cref="IDatasourcePlugin"/> implementation.
    /// </summary>
    /// <typeparam name="TImageOutput">The type of the image output.</typeparam>
    /// <remarks>
    /// Localization provides a way to replace a key when identified. That replacement is made in-line with the
    /// <see cref="DatumFieldValue"/> evaluation.
    /// </remarks>
    public abstract class DatumTemplator<TImageOutput> : DatumTemplator
    {
        /// <summary>
        /// Regular expression to capture localization keys in this implementation.
        /// </summary>
        /// <remarks>This expression will also match optional inline fallback strings.</remarks>
        private static readonly Regex CaptureLocalizeKey = new Regex(@"{{\s*(?'key'[^{}]+)\s*}}", RegexOptions.Compiled);

        /// <summary>
        /// Provides <see cref="Regex"/> to extract key and inline fallback strings from localization key expression.
        /// </summary>
        private static readonly Regex CaptureKeyFallback = new Regex(@"(?'key'\w*)(\|)?(?'fallback'.*)?", RegexOptions.Compiled);

        /// <summary>
        /// A dictionary used to cache all datums image that were parsed.
        /// </summary>
        private static readonly Dictionary<string, TImageOutput> ImagesCache = new Dictionary<string, TImageOutput>();

        private readonly List<DatasourceRegistration> _registrations;
        private readonly Dictionary<System.Guid, DatumDescriptor> _overriddenDescriptors = new Dictionary<Guid, DatumDescriptor>();
        private readonly Dictionary<DatumTypeKey, DatumTemplate<TImageOutput>> _descriptorCache;
        private readonly Dictionary<DatumTypeKey, DatumIcon> _iconCache;
        private readonly IRegistrationService _registrationService;
        private readonly ISecurityCenterSdk _securityCenterSdk;

        /// <summary>
        /// Delegate to convert a byte array into an image that can be displayed.
        /// </summary>
        /// <param name="data">Original byte array.</param>
        /// <returns>The provided image.</returns>
        protected abstract TImageOutput ExtractImage(byte[] data);

        /// <summary>
        /// Initializes a new instance of the <see cref="DatumTemplator{TImageOutput}"/> class.
        /// </summary>
        /// <param name="registrationService">The registration service.</param>
        /// <param name="securityCenterSdk">The Security Center SDK.</param>
        /// <param name="enableCaching">If response caching is enabled.</param>
        /// <param name="enableCachingTimeouts">If cached responses expire.</param>
        protected DatumTemplator(IRegistrationService registrationService, ISecurityCenterSdk securityCenterSdk, bool enableCaching = true, bool enableCachingTimeouts = true) : base(enableCaching, enableCachingTimeouts)
        {
            // Each cache is created before the event is hooked and before LoadRegistrations runs,
            // because the handler and the first load both write to them.
            _registrations = new List<DatasourceRegistration>();
            _descriptorCache = new Dictionary<DatumTypeKey, DatumTemplate<TImageOutput>>();
            _iconCache = new Dictionary<DatumTypeKey, DatumIcon>();
            _registrationService = registrationService ?? throw new ArgumentNullException(nameof(registrationService));
            _securityCenterSdk = securityCenterSdk;
            // The handler is hooked before the first load; a change raised meanwhile reloads under
            // the same lock, so the last load to run determines what is held.
            _registrationService.RegistrationsChanged += OnRegistrationsChanged;
            LoadRegistrations();
        }

        private IList<FormattedDatum<TImageOutput>> EvaluateImp(IList<CorrelatedDatum> datums)
        {
            var results = new List<FormattedDatum<TImageOutput>>();
            foreach (var datum in datums)
            {
                // A datum whose evaluation throws is skipped, so the returned list can be shorter
                // than the input and indexes do not line up with it.
                if (TryGetEvaluatedInformation(datum, out var title, out var description, out var group, out var fields, out var icon, out var letter))
                {
                    var formattedDatum = new FormattedDatum<TImageOutput>(datum)
                    {
                        Title = title,
                        Description = description,
                        Group = group,
                        Fields = fields.ToList(),
                        Icon = icon,
                        FirstLetter = letter
                    };
                    results.Add(formattedDatum);
                }
            }
            return results;
        }

        private DatumTemplate<TImageOutput> GetDefaultDatumTemplate()
        {
            return DatumTemplate<TImageOutput>.FromDescriptor(new DatumDescriptor
            {
                Icon = "base64:iVBORw0KGgoAAAANS/UhEUgAAABAAAAAQCAMAAAAoLQ9TAAAAkFBMVEX///8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAABQUFCZmZnExMT29vb///8AaLbX19ff39/v7+/R0dH8/PwAfMKUlJSioqKlpaW4uLi/v78Ah8wAjszd3d0AodTn5+dZkcl0stl/f3+ApdI0ou14AAAAGXRSTlMABwgQExUbLUBDR0xRV11jaW90eX+Akb3bqdU1FQAAAINJREFUeF5lyNcOwjAUA1B3QOlIN5R7ky725v//jlbNQyKOZVky/gQbS4CQLSEitkSImb8zfcRImF/vKfy5nI7MCcQwSHmVclgIpETjYwqdD3ciSpF13W3WLTLkT0uOom3b/VQ9BUqlml2jlJ4SVd/3c/VUEPXWUAs43srgOXD9tcF3f+3CFl/+R/bDAAAAAElFTkSuQmCC",
                IsVisible = false
            }, GenerateBitmap);
        }

        internal static DatumDescriptor GetDefaultDatumDescriptor()
        {
            return new DatumDescriptor
            {
                IsVisible = false,
                Icon = "base64:iVBORw0KGgoAAAANS/UhEUgAAABAAAAAQCAMAAAAoLQ9TAAAAkFBMVEX///8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAABQUFCZmZnExMT29vb///8AaLbX19ff39/v7+/R0dH8/PwAfMKUlJSioqKlpaW4uLi/v78Ah8wAjszd3d0AodTn5+dZkcl0stl/f3+ApdI0ou14AAAAGXRSTlMABwgQExUbLUBDR0xRV11jaW90eX+Akb3bqdU1FQAAAINJREFUeF5lyNcOwjAUA1B3QOlIN5R7ky725v//jlbNQyKOZVky/gQbS4CQLSEitkSImb8zfcRImF/vKfy5nI7MCcQwSHmVclgIpETjYwqdD3ciSpF13W3WLTLkT0uOom3b/VQ9BUqlml2jlJ4SVd/3c/VUEPXWUAs43srgOXD9tcF3f+3CFl/+R/bDAAAAAElFTkSuQmCC"
            };
        }

        private void LoadRegistrations()
        {
            // Every cache rebuild and every lookup locks _registrations, so the registration list,
            // _descriptorCache and _iconCache change together as one unit.
            lock (_registrations)
            {
                _registrations.Clear();
                _registrations.AddRange(_registrationService.ListRegistrations());
                // Both caches are cleared here, so entries added by GetTemplate for unregistered
                // keys are dropped and rebuilt on the next lookup.
                _descriptorCache.Clear();
                _iconCache.Clear();

                foreach (var tuple in _registrations
                    .Select(reg =>
                    {
                        var key = new DatumTypeKey(reg);
                        DatumDescriptor descriptor = null;
                        try
                        {
                            // An override registered through OverrideDescriptor wins over the
                            // registration's own JSON descriptor, matched by correlated datum type
                            // only, whatever the source role.
                            lock (_overriddenDescriptors)
                            {
                                // A registration with no override and a blank Descriptor leaves
                                // descriptor null, so the Where below filters it out and
                                // GetTemplate later falls back to the default template.
                                if (!_overriddenDescriptors.TryGetValue(key.CorrelatedDatumType, out descriptor) && !string.IsNullOrWhiteSpace(reg.Descriptor))
                                {
                                    descriptor = Newtonsoft.Json.JsonConvert.DeserializeObject<DatumDescriptor>(reg.Descriptor);
                                }
                            }
                        }
                        catch { }
                        return new Tuple<DatumTypeKey, DatumDescriptor>(key, descriptor);
                    })
                    .Where(a => a.Item2 != null))
                {
                    // Add throws if two registrations share the same DatumTypeKey, which would
                    // abort the rebuild part way, with the lock still held until the exception
                    // leaves it.
                    _descriptorCache.Add(tuple.Item1, DatumTemplate<TImageOutput>.FromDescriptor(tuple.Item2, GenerateBitmap));
                    var icon = GenerateIcon(tuple.Item2);
                    _iconCache.Add(tuple.Item1, icon);
                }
            }
        }

        private async Task LoadEntityFields(List<DatumEntityField> entityFields)
        {
            var entities = entityFields
                .Select(s => (s.Entity, s.Field))
                .Distinct()
                .ToList();
            try
            {
                // All distinct (entity, field) pairs are fetched in parallel; results keep the
                // same order as entities, which the indexed loop below relies on.
                var results = await Task.WhenAll(entities.Select(async e =>
                {
                    try
                    {
                        // When the SDK is disconnected, or a fetch throws, the result is null and
                        // every matching field is still set, to null.
                        if (_securityCenterSdk.IsConnected)
                        {
                            return await _securityCenterSdk.GetEntityFieldAsync(e.Entity, e.Field);
                        }
                        return null;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }));
                for (var i = 0; i < results.Length; i++)
                {
                    var (id, field) = entities[i];
                    // Duplicate fields that share an entity and field all receive the same fetched
                    // value, so each pair is fetched only once.
                    foreach (var f in entityFields.Where(f => f.Entity == id && f.Field == field))
                    {
                        SetValue(f, results[i]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async Task LoadEntityIconFields(List<DatumEntityIconField<TImageOutput>> iconFields)
        {
            var entityIcons = iconFields
                .Select(s => s.Entity)
                .Distinct()
                .ToList();
            try
            {
                // Icons are fetched once per distinct entity; results[i] lines up with
                // entityIcons[i].
                var results = await Task.WhenAll(entityIcons.Select(async e =>
                {
                    try
                    {
                        if (_securityCenterSdk.IsConnected)
                        {
                            return await _securityCenterSdk.GetEntityIconInBase64Async(e);
                        }
                        return null;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }));
                for (var i = 0; i < results.Length; i++)
                {
                    var id = entityIcons[i];
                    foreach (var f in iconFields.Where(f => f.Entity == id))
                    {
                        SetValue(f, results[i]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

#pragma warning disable S1172 // Unused method parameters should be removed
        /// <summary>
        /// Override this method to convert a custom icon using a shape instead of a 16x16 resolution image.
        /// </summary>
        /// <param name="data">Original source data to parse for icon extraction.</param>
        /// <returns>
        /// Expected to return null if custom shape is not supported, otherwise should return
        /// a shape handled by a <see cref="ICustomIconExtractor"/>
        /// </returns>
        protected virtual object ExtractShape(string data)
        {
            return null;
        }
#pragma warning restore S1172 // Unused method parameters should be removed

        /// <summary>
        /// Evaluates a Base64 encoded raw value into an image to be displayed.
        /// </summary>
        /// <param name="raw">The Base64 encoded data. (Optional image/* prefix removed in case).</param>
        /// <returns>The image.</returns>
        protected TImageOutput GenerateBitmap(string raw)
        {
            TImageOutput image = default;
            if (!string.IsNullOrWhiteSpace(raw))
            {
                // The prefix is optional; a bare Base64 string is decoded the same way.
                if (raw.StartsWith(Base64Prefix))
                {
                    raw = raw.Substring(Base64Prefix.Length);
                }

                // Invalid Base64 or an ExtractImage failure yields default(TImageOutput) rather
                // than an exception.
                try
                {
                    var data = Convert.FromBase64String(raw);
                    image = ExtractImage(data);
                }
                catch (Exception)
                {
                }
            }
            return image;
        }

        /// <summary>
        /// Evaluates the <see cref="DatumIcon"/> object from a <see cref="DatumDescriptor"/> icon definition.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor that contains icon definition.
        /// <para>
        ///     - For a byte array, use base64: &lt;data&gt;.
        /// </para>
        /// <para>
        ///     - For a shape expression, use shape: &lt;data&gt;, which will trigger an image creation from custom shapes
        ///       via an <see cref="ICustomIconExtractor"/>.
        /// </para>
        /// <para>
        ///     - For a resource reference, use image: &lt;data&gt;, which will match exisiting resource via <see cref="ResourcesProvider"/>.
        /// </para>
        /// <para>
        ///     - For a C# expression (Evaluate Expressions Evaluation), use the expression key directly.
        /// </para>
        /// </param>
        /// <returns>The icon extracted.</returns>
        protected virtual DatumIcon GenerateIcon(DatumDescriptor descriptor)
        {
            object icon = null;
            var iconType = IconType.None;
            // Colours are resolved before the icon, so they survive even when icon parsing throws
            // and the icon stays null with IconType.None.
            var background = DatumTemplator.GenerateColor(descriptor.BackgroundColor, DatumTemplator.DefaultBackgroundColor);
            var foreground = DatumTemplator.GenerateColor(descriptor.ForegroundColor, DatumTemplator.DefaultForegroundColor);
            try
            {
                var raw = descriptor.Icon;
                if (!string.IsNullOrWhiteSpace(raw))
                {
                    if (raw.StartsWith(Base64Prefix))
                    {
                        raw = raw.Substring(Base64Prefix.Length);
                        var data = Convert.FromBase64String(raw);
                        icon = ExtractImage(data);
                        iconType = IconType.Image;
                    }
                    else if (raw.StartsWith(ShapePrefix))
                    {
                        raw = raw.Substring(ShapePrefix.Length);
                        icon = ExtractShape(raw);
                    }
                    else if (raw.StartsWith(ImagePrefix))
                    {
                        raw = raw.Substring(ImagePrefix.Length);
                        icon = RetrieveImage(raw);
                        iconType = IconType.Image;
                    }
                    else if (DatumTemplator.IsExpression(raw, out var key))
                    {
                        raw = key;
                        // For an expression the icon holds the expression key itself, to be
                        // evaluated later against the datum rather than here.
                        icon = raw;
                        iconType = IconType.Expression;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new DatumIcon(icon, iconType, background, foreground);
        }

        /// <summary>
        /// Evaluates a Datum to request the extended information from the <see cref="IDatasourcePlugin"/> and update
        /// the related <see cref="DatumFieldValue"/> fields.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <param name="formattedDatum">The formatted datum to update after the request is completed.</param>
        protected async Task<bool> LoadExtendedFields(CorrelatedDatum datum, FormattedDatum<TImageOutput> formattedDatum)
        {
            // Create a request for extended information plugin callback to resolve
            var term = new ExtendedInformationQueryTerm
            {
                OriginalId = datum.SourceId,
                PluginTypeGuid = datum.SourceRole,
                DatasourceTypeGuid = datum.CorrelatedDatumType,
                AcceptedKeys = new List<string>()
            };

            // Extended keys are de-duplicated exactly here, but cache lookups and field matching
            // below compare them case-insensitively.
            var extendedFields = formattedDatum.GetExtendedFields();
            foreach (var datumFieldValue in extendedFields.Select(f => f.ExtendedKey).Distinct())
            {
                term.AcceptedKeys.Add(datumFieldValue);
            }

            // Only proceed if extended fields are asked
            if (term.AcceptedKeys.Any())
            {
                // The false result only reports a disconnected SDK while extended keys are
                // pending; with no extended fields it returns true without contacting the SDK.
                if (!_securityCenterSdk.IsConnected)
                {
                    return false;
                }

                var toQuery = new List<string>();
                foreach (var key in term.AcceptedKeys)
                {
                    // Cache entries are keyed per datum and per extended key; keys that hit are
                    // applied at once, and only the misses are sent in the query.
                    if (ExtendedInfoCache.Retrieve(new ExtendedInfoCacheKey(new DatumKey(term.DatasourceTypeGuid, term.PluginTypeGuid, term.OriginalId), key), out string cachedValue))
                    {
                        foreach (var field in extendedFields)
                        {
                            if (string.Equals(field.ExtendedKey, key, StringComparison.OrdinalIgnoreCase))
                            {
                                SetValue(field, cachedValue);
                            }
                        }
                    }
                    else
                    {
                        toQuery.Add(key);
                    }
                }

                if (toQuery.Any())
                {
                    // The term is narrowed to the cache misses, so the SDK is never asked again
                    // for values already applied from the cache.
                    term.AcceptedKeys = toQuery;
                    var terms = new List<ExtendedInformationQueryTerm> { term };
                    var responses = await _securityCenterSdk.QueryExtendedDatumInformation(terms);
                    if (CachingEnabled)
                    {
                        foreach (var response in responses ?? new List<ExtendedInformationQueryResponse>())
                        {
                            var responseKey = new DatumKey(response.DatasourceTypeGuid, response.PluginTypeGuid, response.OriginalId);
                            var key = response.Key;
                            if (CacheTimeout)
                            {
                                // With timeouts on, entries expire one hour after caching: a value
                                // cached at 10:00 UTC is refetched on the first request after
                                // 11:00 UTC.
                                ExtendedInfoCache.CacheLimited(new ExtendedInfoCacheKey(responseKey, key), response.Content, DateTime.UtcNow + TimeSpan.FromHours(1));
                            }
                            else
                            {
                                ExtendedInfoCache.CacheForever(new ExtendedInfoCacheKey(responseKey, key), response.Content);
                            }
                        }
                    }

                    // Responses are applied whether or not caching is enabled; a null response
                    // list is treated as empty.
                    foreach (var response in responses ?? new List<ExtendedInformationQueryResponse>())
                    {
                        foreach (var field in extendedFields)
                        {
                            if (string.Equals(field.ExtendedKey, response.Key, StringComparison.OrdinalIgnoreCase))
                            {
                                SetValue(field, response.Content);
                            }
                        }
                    }

                    // Any extended field still unloaded after the responses is set to null, so the
                    // UI can stop waiting on it; this only happens on a query pass, not when every
                    // key came from the cache.
                    foreach (var notLoadedField in extendedFields.Where(f => !f.IsLoaded))
                    {
                        // Setting a field to null also goes through SetValue, so image fields
                        // become default(TImageOutput) rather than staying untouched.
                        SetValue(notLoadedField, null);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Evaluates a collection of Datums to request the extended information from the <see cref="IDatasourcePlugin"/> and update
        /// the related <see cref="DatumFieldValue"/> fields.
        /// </summary>
        /// <param name="items">The datums with the formatted datums to update after the request is completed.</param>
        protected async Task<bool> LoadExtendedFields(IList<(CorrelatedDatum Datum, FormattedDatum<TImageOutput> Formatted)> items)
        {
            // Create a request for extended information plugin callback to resolve
            var terms = new List<ExtendedInformationQueryTerm>();
            bool ok = false;
            foreach (var tuple in items)
            {
                var datum = tuple.Datum;
                var datumKey = datum.DatumKey;
                // The batch overload caches a whole datum's responses under an empty extended key
                // as serialized JSON, which is separate from the per-key entries of the
                // single-datum overload.
                if (ExtendedInfoCache.Retrieve(new ExtendedInfoCacheKey(datumKey, string.Empty), out string cachedValue))
                {
                    // A cached "null" deserializes to null and is treated as an empty response
                    // list, so that datum counts as done with nothing applied.
                    var responses = JsonConvert.DeserializeObject<List<ExtendedInformationQueryResponse>>(cachedValue) ?? new List<ExtendedInformationQueryResponse>();
                    foreach (var response in responses)
                    {
                        foreach (var field in tuple.Formatted.GetExtendedFields())
                        {
                            if (string.Equals(field.ExtendedKey, response.Key, StringComparison.OrdinalIgnoreCase))
                            {
                                SetValue(field, response.Content);
                            }
                        }
                    }
                    // ok records that at least one datum was served from the cache, so the method
                    // returns true even if the query below returns nothing.
                    ok = true;
                    continue;
                }

                // AcceptedKeys is left empty in batch terms; what the SDK returns for an empty key
                // list is up to that service.
                var term = new ExtendedInformationQueryTerm
                {
                    OriginalId = datum.SourceId,
                    PluginTypeGuid = datum.SourceRole,
                    DatasourceTypeGuid = datum.CorrelatedDatumType,
                    AcceptedKeys = new List<string>()
                };
                terms.Add(term);
            }

            // Only proceed if extended fields are asked
            if (terms.Any())
            {
                // Unlike the single-datum overload, this one does not check IsConnected before
                // querying.
                var responses = await _securityCenterSdk.QueryExtendedDatumInformation(terms);
                if (responses != null && responses.Any())
                {
                    foreach (var kvp in responses.GroupBy(g => new DatumKey(g.DatasourceTypeGuid, g.PluginTypeGuid, g.OriginalId)))
                    {
                        var datumKey = kvp.Key;
                        var groupResponses = kvp.ToList();
                        if (CachingEnabled)
                        {
                            if (CacheTimeout)
                            {
                                ExtendedInfoCache.CacheLimited(new ExtendedInfoCacheKey(datumKey, string.Empty), JsonConvert.SerializeObject(groupResponses), DateTime.UtcNow + TimeSpan.FromHours(1));
                            }
                            else
                            {
                                ExtendedInfoCache.CacheForever(new ExtendedInfoCacheKey(datumKey, string.Empty), JsonConvert.SerializeObject(groupResponses));
                            }
                        }
                        // Responses are matched back to items by DatumKey equality; when several
                        // items share a key, only the first item's fields are updated.
                        var correlatedKind = items.Where(i => i.Datum.DatumKey == datumKey).ToList();
                        if (correlatedKind.Any())
                        {
                            var extendedFields = correlatedKind[0].Formatted.GetExtendedFields();
                            foreach (var response in groupResponses)
                            {
                                foreach (var field in extendedFields)
                                {
                                    if (string.Equals(field.ExtendedKey, response.Key, StringComparison.OrdinalIgnoreCase))
                                    {
                                        SetValue(field, response.Content);
                                    }
                                }
                            }
                            foreach (var notLoadedField in extendedFields.Where(f => !f.IsLoaded))
                            {
                                SetValue(notLoadedField, null);
                            }
                        }
                    }
                    // Returns true once any response arrives, even if some queried datums got no
                    // response; their fields stay unloaded and are not reset to null.
                    return true;
                }
            }
            return ok;
        }

        /// <summary>
        /// Performs a classic localization resolution.
        /// </summary>
        /// <param name="key">The key to resolve localized value for.</param>
        /// <param name="value">Resulting localized value if known, otherwise just return the <paramref name="key"/> as-is.</param>
        /// <returns>
        /// A boolean value indicating whether the candidate <see cref="key"/> was successfully localized.
        /// </returns>
        protected virtual bool TryLocalize(string key, out string value)
        {
            // The base implementation never localizes: it echoes the key and returns false, so
            // GetLetter uses the inline fallback when one is given.
            value = key;
            return false;
        }

        /// <summary>
        /// Sets the value of a given <see cref="DatumFieldValue"/>.
        /// </summary>
        /// <param name="field">The field to modify.</param>
        /// <param name="value">The raw value that is supposedly transformed based on <see cref="FieldType"/>.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Unknown datum field type</exception>
        protected void SetValue(DatumFieldValue field, string value)
        {
            // A field whose runtime class does not match its FieldType falls through to break and
            // is left unchanged; only an unlisted FieldType throws.
            switch (field.FieldType)
            {
                case FieldType.Text:
                    if (field is DatumTextField datumTextField)
                    {
                        datumTextField.Text = value;
                        return;
                    }
                    break;

                case FieldType.Image:
                    if (field is DatumImageField<TImageOutput> datumImageField)
                    {
                        // Image and entity icon fields go through GenerateBitmap, so a null or
                        // invalid value gives default(TImageOutput) instead of throwing.
                        datumImageField.Image = GenerateBitmap(value);
                        return;
                    }
                    break;

                case FieldType.Link:
                    if (field is DatumLinkField datumLinkField)
                    {
                        datumLinkField.LinkPath = value;
                        return;
                    }
                    break;

                case FieldType.Clipboard:
                    if (field is DatumClipboardField datumClipboardField)
                    {
                        datumClipboardField.LinkPath = value;
                        return;
                    }
                    break;

                case FieldType.WebView:
                    if (field is DatumWebViewField datumWebViewField)
                    {
                        datumWebViewField.Uri = value;
                        return;
                    }
                    break;

                case FieldType.SoundPlayer:
                    if (field is DatumSoundPlayerField datumSoundPlayerField)
                    {
                        datumSoundPlayerField.Uri = value;
                        return;
                    }
                    break;

                case FieldType.Entity:
                    if (field is DatumEntityField datumEntityField)
                    {
                        datumEntityField.Value = value;
                        return;
                    }
                    break;

                case FieldType.EntityIcon:
                    if (field is DatumEntityIconField<TImageOutput> datumEntityIconField)
                    {
                        datumEntityIconField.Image = GenerateBitmap(value);
                        return;
                    }
                    break;

                case FieldType.Barcode:
                    if (field is DatumBarcodeField barcodeField)
                    {
                        barcodeField.Text = value;
                        return;
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(field.FieldType), field.FieldType, "Unknown datum field type");
            }
        }

        /// <summary>
        /// Evaluates a collection of datums forming a local representation of <see cref="FormattedDatum{TImageOutput}"/>.
        /// </summary>
        /// <param name="datums">The datums to evaluate.</param>
        public async Task<IList<FormattedDatum<TImageOutput>>> EvaluateAsync(IList<CorrelatedDatum> datums)
        {
            // Create an awaitable task to ensure evaluation isn't blocking your thread UI
            IList<FormattedDatum<TImageOutput>> result = null;
            // Evaluation runs on a pool thread; result is captured inside the lambda and read only
            // after the await completes.
            await Task.Run(() => result = EvaluateImp(datums));
            return result;
        }

        /// <summary>
        /// Gets the descriptor that matches the datum provided.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>
        /// The registration associated with the datum (null if none is registered), the datum metadata
        /// and the icon associated with the datum specified.
        /// </returns>
        public (DatasourceRegistration Registration, DatumDescriptor Datum, DatumIcon Icon) GetDescriptor(CorrelatedDatum datum)
        {
            var (m, d, i) = GetTemplate(datum.SourceRole, datum.CorrelatedDatumType);
            return (m, d?.Descriptor, i);
        }

        /// <summary>
        /// Gets the descriptor that matches the datum provided.
        /// </summary>
        /// <param name="sourceRole">The source role.</param>
        /// <param name="datumType">The associated datum type.</param>
        /// <returns>
        /// The registration associated with the datum (null if none is registered), the datum metadata
        /// and the icon associated with the datum specified.
        /// </returns>
        public (DatasourceRegistration Registration, DatumDescriptor Datum, DatumIcon Icon) GetDescriptor(Guid sourceRole, Guid datumType)
        {
            var (m, d, i) = GetTemplate(sourceRole, datumType);
            return (m, d?.Descriptor, i);
        }

        /// <summary>
        /// Gets the template that matches associate the informations provided.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>
        /// A valid descriptor is returned if a combination of
        /// <see cref="IDatasourcePlugin.RoleGuid"/> and
        /// <see cref="DatumDescriptor.CorrelatedDatumType"/> is registered; otherwise the default
        /// <see cref="DatumTemplate{TImageOutput}"/> is returned to allow display of unregistered datum.
        /// </returns>
        public (DatasourceRegistration Registration, DatumTemplate<TImageOutput> Template, DatumIcon Icon) GetTemplate(CorrelatedDatum datum)
        {
            return GetTemplate(datum.SourceRole, datum.CorrelatedDatumType);
        }

        /// <summary>
        /// Gets the template that matches associate the informations provided.
        /// </summary>
        /// <param name="sourceRole">The source role.</param>
        /// <param name="datumType">The associated datum type.</param>
        /// <returns>
        /// A valid descriptor is returned if a combination of
        /// <see cref="IDatasourcePlugin.RoleGuid"/> and
        /// <see cref="DatumDescriptor.CorrelatedDatumType"/> is registered; otherwise the default
        /// <see cref="DatumTemplate{TImageOutput}"/> is returned to allow display of unregistered datum.
        /// </returns>
        public (DatasourceRegistration Registration, DatumTemplate<TImageOutput> Template, DatumIcon Icon) GetTemplate(Guid sourceRole, Guid datumType)
        {
            var key = new DatumTypeKey(sourceRole, datumType);
            return GetTemplate(key);
        }

        /// <summary>
        /// Gets the template that matches associate the informations provided.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// A valid descriptor is returned if a combination of
        /// <see cref="IDatasourcePlugin.RoleGuid"/> and
        /// <see cref="DatumDescriptor.CorrelatedDatumType"/> is registered; otherwise the default
        /// <see cref="DatumTemplate{TImageOutput}"/> is returned to allow display of unregistered datum.
        /// </returns>
        public (DatasourceRegistration Registration, DatumTemplate<TImageOutput> Template, DatumIcon Icon) GetTemplate(DatumTypeKey key)
        {
            DatasourceRegistration registration = null;
            DatumTemplate<TImageOutput> template;
            DatumIcon icon;
            lock (_registrations)
            {
                // The registration is looked up separately from the template cache, so a
                // registration whose descriptor failed to load is still returned alongside the
                // default template.
                var find = _registrations.FirstOrDefault(r => r.PluginId == key.SourceRole && r.PluginDatasourceType == key.CorrelatedDatumType);
                if (find != null)
                {
                    registration = find;
                }

                // A miss, or a null entry, is filled with a default template and stored, so later
                // lookups for the same key reuse it rather than building it again.
                if (!_descriptorCache.TryGetValue(key, out template) || template == null)
                {
                    // Provide a default descriptor to allow ease of use of default templating values.
                    template = GetDefaultDatumTemplate();
                    // No icon is stored for a defaulted key, so _iconCache.TryGetValue below
                    // returns null for unregistered datum types.
                    _descriptorCache.Add(key, template);
                }
                // A missing icon leaves icon as null; GetIcon passes that null through unchanged.
                _iconCache.TryGetValue(key, out icon);
            }
            return (registration, template, icon);
        }

        /// <summary>
        /// Gets the field type associated with an expression, which allows UI to determine what
        /// kind of rendering any given fields are supposed to have.
        /// </summary>
        /// <param name="expression">The expression to parse.</param>
        /// <returns>The type of this field.</returns>
        public static FieldType GetFieldType(string expression)
        {
            // The field is parsed against an empty value dictionary only to learn its type; the
            // "test" key is a placeholder and the result value is thrown away.
            var parser = new TemplatedField<TImageOutput>("test", expression, null);
            if (parser.ProcessFieldValue(new Dictionary<string, object>(0), out var fieldValue))
            {
                return fieldValue.FieldType;
            }
            // Expressions that fail to parse are reported as Text, the same type used for fallback
            // fields elsewhere.
            return FieldType.Text;
        }

        /// <summary>
        /// Overrides the <see cref="DatumDescriptor"/> for any given correlated datum type.
        /// </summary>
        /// <param name="correlatedDatumType">The correlated datum type.</param>
        /// <param name="descriptor">The descriptor to apply.</param>
        /// <returns>
        /// A boolean value indicating if the <see cref="DatumDescriptor"/> was applied.
        /// </returns>
        public bool OverrideDescriptor(Guid correlatedDatumType, DatumDescriptor descriptor)
        {
            var result = false;
            lock (_overriddenDescriptors)
            {
                // The first override for a type wins; a later call for the same type returns false
                // and does not replace it. Overrides only take effect on the next
                // LoadRegistrations.
                if (!_overriddenDescriptors.ContainsKey(correlatedDatumType))
                {
                    _overriddenDescriptors.Add(correlatedDatumType, descriptor);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves an image from the local images cache, or from the raw image data returned by
        /// the <see cref="ResourcesProvider"/>.
        /// </summary>
        /// <param name="key">The key for the resource to retrieve.</param>
        /// <returns>The image, or default if it could not be retrieved.</returns>
        public TImageOutput RetrieveImage(string key)
        {
            TImageOutput instance;
            // ImagesCache is static, so it is shared by all templator instances with the same
            // TImageOutput, and the lock serializes ExtractImage calls across them.
            lock (ImagesCache)
            {
                if (!ImagesCache.TryGetValue(key, out instance))
                {
                    var raw = ResourcesProvider.RetrieveImage(key);
                    if (raw != null)
                    {
                        instance = ExtractImage(raw);
                        // A failed extraction is not cached, so later calls retry the resource
                        // lookup and decode.
                        if (instance != null)
                        {
                            ImagesCache.Add(key, instance);
                        }
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Tries the get evaluated information.
        /// </summary>
        /// <param name="datum">The datum to evaluate.</param>
        /// <param name="title">[Out] The title that is evaluated.</param>
        /// <param name="description">[Out] The description that is evaluated.</param>
        /// <param name="group">The group.</param>
        /// <param name="fields">[Out] The fields that were evaluated.</param>
        /// <param name="icon">[Out] The icon of the datum.</param>
        /// <param name="firstLetter">[Out] The first letter of the datum type name.</param>
        /// <returns>
        /// True if the evaluation succeeded.
        /// </returns>
        public bool TryGetEvaluatedInformation(CorrelatedDatum datum,
            out DatumFieldValue title,
            out DatumFieldValue description,
            out DatumFieldValue group,
            out List<DatumFieldValue> fields,
            out DatumIcon icon,
            out string firstLetter)
        {
            title = null;
            description = null;
            fields = null;
            group = null;
            (var mapping, var template, DatumIcon datumIcon) = GetTemplate(datum);
            icon = datumIcon;
            // Substring(0, 1) throws on an empty PluginDatatypeName; it runs inside the try, so
            // the throw goes to the catch below and the method returns false.
            firstLetter = null;
            bool result;
            try
            {
                firstLetter = mapping?.PluginDatatypeName?.Substring(0, 1);
                // Every failure from here on, whether in the expressions or in field building,
                // makes the method return false, and the caller skips or rejects the datum.
                var raw = datum.ToDictionary();
                if (!template.Title.ProcessFieldValue(raw, out title))
                {
                    // An unevaluable title falls back to the registration's type name, which is
                    // null for unregistered datums.
                    title = new DatumTextField
                    {
                        Display = template.Title.Key,
                        Text = mapping?.PluginDatatypeName
                    };
                }
                if (!template.Description.ProcessFieldValue(raw, out description))
                {
                    // The description and group fallbacks show the raw expression text rather than
                    // an evaluated value.
                    description = new DatumTextField
                    {
                        Text = template.Description.Expression,
                        Display = template.Description.Key
                    };
                }
                if (!template.Group.ProcessFieldValue(raw, out group))
                {
                    group = new DatumTextField
                    {
                        Text = template.Group.Expression,
                        Display = template.Group.Key
                    };
                }

                // Template fields take precedence; the legacy search term path and the raw dump
                // below only run when the template defines none.
                if (template.Fields?.Any() == true)
                {
                    fields = new List<DatumFieldValue>(template.Fields.Count);
                    foreach (var field in template.Fields)
                    {
                        if (field.ProcessFieldValue(raw, out var value))
                        {
                            fields.Add(value);
                        }
                        else
                        {
                            fields.Add(new DatumTextField { Text = field.Expression, Display = field.Key });
                        }
                    }
                }
                else
                {
                    if (mapping != null)
                    {
                        // this is [Deprecated] comment but this allows for SecurityCenter to interop
                        // its legacy implementation with extended attributes.
                        var extendeds = mapping.SupportedSearchTerms.Where(x => x.IsDisplayed).ToList();
                        // Legacy path: only displayed search terms that are not hyperlink media
                        // types, and whose display name is present in AdditionalParameters, become
                        // text fields.
                        fields = new List<DatumFieldValue>(extendeds.Count);
                        foreach (var term in extendeds)
                        {
                            var display = term.SearchValueDisplayName;
                            var innerType = term.ExtendedAttributeSearchValueType;
                            if (innerType != ExtendedAttributeSearchValueType.HyperlinkImage &&
                                innerType != Searching.ExtendedAttributeSearchValueType.HyperlinkAudio &&
                                innerType != ExtendedAttributeSearchValueType.HyperlinkVideo &&
                                innerType != ExtendedAttributeSearchValueType.HyperlinkWebPage &&
                                innerType != ExtendedAttributeSearchValueType.HyperlinkLocalFile &&
                                !string.IsNullOrEmpty(display) &&
                                datum.AdditionalParameters.TryGetValue(display, out var rawValue))
                            {
                                fields.Add(new DatumTextField
                                {
                                    Display = display,
                                    Text = rawValue
                                });
                            }
                        }
                    }
                    else
                    {
                        // With neither template fields nor a registration, every raw datum value
                        // is shown, sorted by key so the order is stable between calls.
                        fields = raw.OrderBy(x => x.Key)
                            .Select(a => TemplatedField<TImageOutput>.ConvertItem(a))
                            .ToList();
                    }
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Gets the evaluated datum type <see cref="FormattedDatum{TImageOutput}"/> from a correlated datum.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>The evaluated result.</returns>
        /// <exception cref="Exception">Unable to format datum</exception>
        public async Task<FormattedDatum<TImageOutput>> GetFormattedDatumAsync(CorrelatedDatum datum)
        {
            // Throws where EvaluateImp skips, so a single caller gets an exception rather than a
            // missing item.
            if (!TryGetEvaluatedInformation(datum, out var title, out var description, out var group, out var fields, out var icon, out var letter))
            {
                throw new Exception("Unable to format datum");
            }

            var corrDatum = new FormattedDatum<TImageOutput>(datum)
            {
                Title = title,
                Description = description,
                Group = group,
                Fields = fields.ToList(),
                Icon = icon,
                FirstLetter = letter
            };

            // Extended fields are loaded before returning; a false result from a disconnected SDK
            // is ignored and the fields stay as evaluated.
            await LoadExtendedFields(datum, corrDatum);
            return corrDatum;
        }

        /// <summary>
        /// Gets the evaluated datum type <see cref="FormattedDatum{TImageOutput}"/> from a correlated datum.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>The evaluated result.</returns>
        /// <exception cref="Exception">Unable to format datum</exception>
        public FormattedDatum<TImageOutput> GetFormattedDatumDelayLoaded(CorrelatedDatum datum)
        {
            if (!TryGetEvaluatedInformation(datum, out var title, out var description, out var group, out var fields, out var icon, out var letter))
            {
                throw new Exception("Unable to format datum");
            }

            var corrDatum = new FormattedDatum<TImageOutput>(datum)
            {
                Title = title,
                Description = description,
                Group = group,
                Fields = fields.ToList(),
                Icon = icon,
                FirstLetter = letter
            };

            // Fire-and-forget: StartNew with an async lambda returns a wrapped task that is
            // discarded, so exceptions from LoadExtendedFields are never observed and fields fill
            // in after this returns.
            _ = Task.Factory.StartNew(async () =>
            {
                await LoadExtendedFields(datum, corrDatum);
            });

            return corrDatum;
        }

        /// <summary>
        /// Gets the formatted datums delay loaded from a list of correlated datums.
        /// </summary>
        /// <param name="datums">The datums.</param>
        /// <returns>The correlated datums formatted.</returns>
        public async Task<IList<FormattedDatum<TImageOutput>>> GetFormattedDatumsDelayLoaded(IList<CorrelatedDatum> datums)
        {
            var results = new List<FormattedDatum<TImageOutput>>();
            var prefetch = new List<(CorrelatedDatum, FormattedDatum<TImageOutput>)>();
            var evaluated = await EvaluateAsync(datums);
            if (evaluated != null)
            {
                foreach (var corrDatum in evaluated)
                {
                    results.Add(corrDatum);
                    prefetch.Add((corrDatum.Datum, corrDatum));
                }
            }
            // Runs even when prefetch is empty; the batch load then makes no query and returns
            // false.
            _ = Task.Factory.StartNew(async () =>
            {
                await LoadExtendedFields(prefetch);
            });

            return results;
        }

        /// <summary>
        /// Gets the icon for the specified datum.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>The icon resolved, or default if not found.</returns>
        public virtual DatumIcon GetIcon(CorrelatedDatum datum)
        {
            var descriptor = GetDescriptor(datum);
            var datumIcon = descriptor.Icon;
            if (datumIcon != null)
            {
                bool modified = false;
                var datumDescriptor = descriptor.Datum;
                var background = datumIcon.Background;
                // Only expression colours are evaluated per datum; constant colours were already
                // resolved once when the icon was cached.
                if (datumDescriptor != null && DatumTemplator.IsExpression(datumDescriptor.BackgroundColor, out var _))
                {
                    background = DatumTemplator.GenerateColor(datumDescriptor.BackgroundColor, datum, DatumTemplator.DefaultBackgroundColor);
                    modified = true;
                }
                var foreground = datumIcon.Foreground;
                if (datumDescriptor != null && DatumTemplator.IsExpression(datumDescriptor.ForegroundColor, out var _))
                {
                    foreground = DatumTemplator.GenerateColor(datumDescriptor.ForegroundColor, datum, DatumTemplator.DefaultForegroundColor);
                    modified = true;
                }
                if (modified)
                {
                    // A new DatumIcon is built so the cached instance shared by every datum of
                    // this type is never mutated.
                    datumIcon = new DatumIcon(datumIcon.Icon, datumIcon.IconType, background, foreground);
                }
            }
            return datumIcon;
        }

        /// <summary>
        /// Gets the first letter of the localized datum type name for the specified datum.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <returns>The letter resolved, or "?" if not found.</returns>
        public virtual string GetLetter(CorrelatedDatum datum)
        {
            string name = GetDescriptor(datum).Registration?.PluginDatatypeName;
            string firstLetter = "?";
            if (!string.IsNullOrEmpty(name))
            {
                // Each {{key|fallback}} is replaced by the localized text, or else by the
                // fallback; a match with neither becomes empty, because Replace treats a null
                // result as an empty string.
                var raw = CaptureLocalizeKey.Replace(name, match =>
                {
                    var key = match.Groups["key"].Value;
                    string fallback = null, keyToResolve = null;
                    // The key group matches word characters only, so a key containing spaces or
                    // punctuation is cut short and the rest is treated as fallback text.
                    var keyAndFallback = CaptureKeyFallback.Match(key);
                    if (keyAndFallback.Success)
                    {
                        keyToResolve = keyAndFallback.Groups["key"].Value;
                        fallback = keyAndFallback.Groups["fallback"].Value;
                    }
                    string resolved = null;
                    if (!string.IsNullOrWhiteSpace(keyToResolve) && TryLocalize(keyToResolve, out var localized))
                    {
                        resolved = localized;
                    }
                    if (resolved == null && !string.IsNullOrWhiteSpace(fallback))
                    {
                        resolved = fallback;
                    }
                    return resolved;
                });
                // If every placeholder resolved to empty and nothing else remains, the letter
                // stays "?".
                if (!string.IsNullOrWhiteSpace(raw))
                {
                    firstLetter = raw.Substring(0, 1);
                }
            }
            return firstLetter;
        }

        /// <summary>
        /// Runs on whatever thread raises RegistrationsChanged; LoadRegistrations takes the
        /// _registrations lock, so readers in GetTemplate never see a half-rebuilt cache.
        /// </summary>
        private void OnRegistrationsChanged(object sender, EventArgs e)
        {
            LoadRegistrations();
        }
    }
}
