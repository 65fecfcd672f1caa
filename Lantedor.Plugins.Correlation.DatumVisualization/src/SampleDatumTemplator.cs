/*
 * Turns a correlated datum into display pieces: a title, a description, a group, a list of field
 * values, an icon and a one-character letter, all shaped by the current descriptor and
 * registration. TryGetEvaluatedInformation is the shared path. It builds a template from the
 * descriptor and evaluates it against the datum's dictionary. Where parts are missing it falls
 * back to fixed text, to the registration's displayed search terms or to the raw dictionary.
 * GetFormattedDatum, GetIconImage and GetLetter each run that evaluation and keep only what they
 * need, and GetFormattedDatum then overwrites entity and extended-key fields with fixed values.
 * Image text, either base64 or a resource key, becomes TImageOutput through the subclass's
 * ExtractImage, and resource images are kept in a static cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using Lantedor.Plugins.Correlation.DatumVisualization.Parsing;
using Lantedor.Plugins.Correlation.DatumVisualization.Resources;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.Searching;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Subclasses supply ExtractImage, which turns raw bytes into the platform's image type, and
    /// may override ExtractShape and GenerateIcon. Everything else, including template evaluation
    /// and field filling, is shared across all output types.
    /// </summary>
    public abstract class SampleDatumTemplator<TImageOutput>
    {
        /// <summary>
        /// General context of this datasource
        /// </summary>
        private DatasourceRegistration _registration;

        /// <summary>
        /// The active descriptor instructing how to compose the final datum
        /// </summary>
        private DatumDescriptor _descriptor;

        /// <summary>
        /// Guards only the swaps of _registration and _descriptor. Each property get or set locks
        /// on its own, so a caller that reads both properties can see values from two different
        /// updates. The static image cache uses its own lock.
        /// </summary>
        private readonly object _lock;

        protected SampleDatumTemplator()
        {
            // Each instance gets its own lock object, so two templators never block each other
            // when their registration or descriptor is read or replaced.
            _lock = new object();
            _registration = null;
        }

        /// <summary>
        /// Read once at the start of TryGetEvaluatedInformation into a local, so that call uses one
        /// consistent registration even if another thread replaces it midway.
        /// </summary>
        public DatasourceRegistration Registration
        {
            get
            {
                lock (_lock)
                    return _registration;
            }
            set
            {
                lock (_lock)
                    _registration = value;
            }
        }

        /// <summary>
        /// Supplies both the template and the icon for each evaluation. A replacement takes effect
        /// on the next call to TryGetEvaluatedInformation, because nothing is cached from it.
        /// </summary>
        public DatumDescriptor Descriptor
        {
            get
            {
                lock (_lock)
                    return _descriptor;
            }
            set
            {
                lock (_lock)
                    _descriptor = value;
            }
        }

        /// <summary>
        /// If needed, extract a XAML shape from some raw data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected virtual object ExtractShape(string data)
        {
            // Returns null by default, so a "shape:" icon yields a DatumIcon with a null item
            // unless a subclass overrides this.
            return null;
        }

        /// <summary>
        /// Extracts a bitmap of the desired type out of the base64 information
        /// </summary>
        /// <param name="raw"></param>
        /// <returns></returns>
        protected TImageOutput GenerateBitmap(string raw)
        {
            // Stays at default(TImageOutput) for blank input or for any decode or extraction
            // failure, so callers get no exception and must handle a default image.
            TImageOutput result = default;
            if (!string.IsNullOrWhiteSpace(raw))
            {
                // Check for this prefix to know it as base64 data
                if (raw.StartsWith("base64:"))
                {
                    // The prefix is optional. Text without "base64:" is still decoded as base64.
                    // With the prefix, Substring(7) drops the seven characters of "base64:" and
                    // decodes the rest.
                    raw = raw.Substring("base64:".Length);
                }
                try
                {
                    // Convert.FromBase64String throws FormatException on malformed text. That
                    // exception, and anything ExtractImage throws, is swallowed by the empty catch
                    // below.
                    var data = Convert.FromBase64String(raw);
                    result = ExtractImage(data);
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Generate the desired icon. It can either be an image (automatically extracted) or a custom shape
        /// </summary>
        /// <returns></returns>
        protected virtual DatumIcon GenerateIcon(DatumDescriptor descriptor)
        {
            // item and type keep these defaults when the icon text is blank, has an unrecognised
            // prefix or fails inside the try block. The result is then an icon with no item and
            // IconType.None.
            object item = null;
            var type = IconType.None;
            // Both colours are computed before the try block, so an exception here is not
            // swallowed and reaches the caller. Each call passes the descriptor's value with a
            // default constant as the second argument.
            var background = DatumTemplator.GenerateColor(descriptor.BackgroundColor, DatumTemplator.DefaultBackgroundColor);
            var foreground = DatumTemplator.GenerateColor(descriptor.ForegroundColor, DatumTemplator.DefaultForegroundColor);
            // The prefixes are tested in a fixed order and only the first match is used. Unlike
            // GenerateBitmap, text with no prefix is not treated as base64 here.
            try
            {
                var raw = descriptor.Icon;
                if (!string.IsNullOrWhiteSpace(raw))
                {
                    // Check for this prefix to know it as base64 data
                    if (raw.StartsWith("base64:"))
                    {
                        // Strips "base64:" and decodes the rest inline. If decoding throws, the
                        // catch leaves item null and type None, because type is only set after
                        // ExtractImage returns.
                        raw = raw.Substring("base64:".Length);

                        var data = Convert.FromBase64String(raw);
                        item = ExtractImage(data);
                        type = IconType.Image;
                    }
                    else if (raw.StartsWith("shape:"))
                    {
                        // The shape branch never changes type, so a shape icon is still reported
                        // as IconType.None, whatever ExtractShape returns.
                        raw = raw.Substring("shape:".Length);

                        item = ExtractShape(raw);
                    }
                    else if (raw.StartsWith("image:"))
                    {
                        raw = raw.Substring("image:".Length);

                        // The text after "image:" is a resource key. RetrieveImage loads it
                        // through the static cache, so repeated evaluations of the same descriptor
                        // decode the resource only once.
                        item = RetrieveImage(raw);
                        type = IconType.Image;
                    }
                    else if (raw.StartsWith("expression:"))
                    {
                        raw = raw.Substring("expression:".Length);

                        // The expression text is stored unevaluated as the item, for example
                        // "expression:abc" gives the string "abc" with IconType.Expression.
                        item = raw;
                        type = IconType.Expression;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Always returns a new DatumIcon, even when every branch failed, so GenerateIcon
            // itself never returns null.
            return new DatumIcon(item, type, background, foreground);
        }

        /// <summary>
        /// If needed, extract a image of the desired output
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected abstract TImageOutput ExtractImage(byte[] data);

        /// <summary>
        /// Generate the value of this field value
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        protected void SetValue(DatumFieldValue field, string value)
        {
            // The field is first dispatched on its declared FieldType and then type-checked. If
            // the declared type and the actual class disagree, the value is silently ignored
            // rather than assigned.
            switch (field.FieldType)
            {
                case FieldType.Text:
                    if (field is DatumTextField textField)
                        textField.Text = value;
                    return;
                // Image and EntityIcon values go through GenerateBitmap, so invalid base64 leaves
                // the image at default(TImageOutput) instead of throwing.
                case FieldType.Image:
                    if (field is DatumImageField<TImageOutput> imageField)
                        imageField.Image = GenerateBitmap(value);
                    return;
                case FieldType.Link:
                    if (field is DatumLinkField religField)
                        religField.LinkPath = value;
                    return;
                case FieldType.Clipboard:
                    if (field is DatumClipboardField climpboardField)
                        climpboardField.LinkPath = value;
                    return;
                case FieldType.WebView:
                    if (field is DatumWebViewField webViewField)
                        webViewField.Uri = value;
                    return;
                case FieldType.SoundPlayer:
                    if (field is DatumSoundPlayerField soundPlayerField)
                        soundPlayerField.Uri = value;
                    return;
                case FieldType.Entity:
                    if (field is DatumEntityField entityField)
                        entityField.Value = value;
                    return;
                case FieldType.EntityIcon:
                    if (field is DatumEntityIconField<TImageOutput> iconField)
                        iconField.Image = GenerateBitmap(value);
                    return;
                case FieldType.Barcode:
                    if (field is DatumBarcodeField barcode)
                        barcode.Text = value;
                    return;
                default:
                    // Any FieldType not listed above throws, which stops LoadExtendedFields and
                    // therefore GetFormattedDatum.
                    throw new ArgumentOutOfRangeException(nameof(FieldType), field.FieldType, "Unknown datum field type");
            }
        }

        /// <summary>
        /// Fed to GenerateBitmap by LoadExtendedFields for entity icon and image fields. The
        /// "base64:" prefix is stripped there before decoding.
        /// </summary>
        private const string SampleBase64 = "base64:iVBORw0KGgoAAAANSUhEUgAAAooAAAFVCAMAAABfKj7ZAAAABGdBTUEAALGPC/xhBQAAAAFzUkdCAK7OHOkAAAMAUExURf///5KAgP/327ra8Ojo6JWVlfr6+n9/f5GRkaenp/T09K2treLi4pubm+zs7H6Aj/79/d/1/ubl5b+/v8fHx4WFhbu7u////H9/hf7+//T+/42AgPr//4R/f36BlfH+/pSUk9DQ0P3////+9p6enqCgoImAf9zc3PPz8/z8/OT4/n+Otfj/////+f/+8urq6vn5+JeXl46t0X+Ai/Dw8JW02O7u7v/+6crKyszMzH6Bn8XExefn59nZ2a6NgX6Iq8nm98zo+5qamqOjo+n7/v7125aBgP/75ICOsbOysqWlpfb396vN6vfgv7qXgtHt/P/439fW1v/+7be3tqysrL6+vfPdu/3rzJ+BgNm5mbXX8P/+8H6Cmv7x1aqqqvn5+bq6ub/e9ZGx1Zy73cWjiNnx/YGStbSRgvrpyd31/u7UsZuCgJKSkn2CpOz+/oOdwuHDo6SGga+vsLva9LW1tbe3u7GRgf712MLh9qXE5OH5/tGvke7WtuPj49DZ4u/2/Ovs7IKZveHg4LLT7fLy8pa53Iaixfzw2v769ImLi+rQraDA4efLqJqMgajI5oqnzPrmxe7s6NzJtvLZuoCTuePHqPL4/Leklc2rjsHT49y+n5GhsMmmiOb7/sKdgtSzk6iHgYmbsuj3/cLCwtPT06mMgf/8+bG4v/jkwdzy/pypubDQ7eLw+eTf2uzv83+Hoqe5zMbl97ycgrfG166Vh/v277WXgp+30/HZtffw6/b5/czT24CFi83e7+fo7f715Z2dnejs8PTkzMbg9fHn2qWQhPvw35WboOzh066noIKXt86ujqvL5qOgmM7JvOC/nNfNvtPl86qbj9XGtNy7mY2XouHTwtjRytzq9ca/uL/K2bTO5aWWif/676bC2vzt04yFg7abh9W3k4iiyX+GlaGjqpWGgNjBp5qxxuPHo4CEf4aOmPP03J+WjPLv7KezuqvH3OzZwaygkdTa3rPL4M+3nd7h6ObazMKmkunWva60vsCqjcDRyuP07P/935Oy0M7b4XAAABCTSURBVHja7J15fBXFHcA3EHjiEdKIJkgIkgiIBUWiEC4LKgICKgJWDhW0WIpaKSKIcokooIBii1bQ4q2oiPXAWwG13kc9621bq7a1931+DHm7M3vM7M57L+9iv9//CLv73s5+38z8Zn4za1kAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAACQKfvv3nnPsSPGtYFm5uRZs/du6FZWjmImjBwzZb9dIKu0mtVvMaaF03rQiH0xJScc0W9/fNNySr/DUSR3nDmlDOfUNWLDweiRY2YfgndBlnTBjNyzb0Nr1PO1zWM9JXT02HZjui0YWArNS8WSQf3Gj2vlLuoupdjn5iBXlXjw+G69KJFsUl7RcISrYuxMiUgGybB5t27dKY8cUDpelvlYityhsyiUWRWURq7Y9SYh4yw6jEnaOSWyXzcKI5ccMsIp+TZ0iTx14nh+mznvGTnjZydT9o2l4UxGDaIs8lAxtrGLf0Q53We7w7LHQXiRD1o7jfSAuJdELzv1oQvD/nmifIrt4pKYF8Rsu07ExLzR3n4Gh8c7PaKbPaq9GCPy2EbvZk9Ix7oQtiYLgUGcvDJyK030gGQR7IkN+aXizGSHPb6zLiNbxb0ECgV7luHmuFeKu6NC3ntKyYGMLuUxvf9eB9NbLrD4Ma7TDDcnb5+s9kLg6KZnMS6md39ycsYJDQoBe/41nuO7hyRvfgEaFALtkwM6DbG8+X5N9761PRoUUAzZJpb3PoJZ+EKiLNlI9YrhrZcn42fStguFrbGd+CpNZikyvF0oJDN0borhnY9JrqpAAR5IvmkX2x9hQTdTXWJ452NjPutZcJyS3Egnhj2mccw/FxjJvbNimECbnGlil4zCIblDRx9uHPJNm7hWDnvEtTko8C7TgriquCsGFAy7xbX3joqoiIqAiqiIiqgIqIiKqIiKgIqoiIqoCKiIiqiIioCKqIiKqAioiIqoiIqAiqiIiqgIqIiKqIiKgIqoiIqoCKiIioCKqIiKqAioiIqoiIqAiqiIiqgIqIiKqIiKgIqoiIqoCKiYFxXLe40ceQpvfEHFvKp466Z3X/4k0cRjz962cJHJOQ+PaWjXSOe/V0cfWtZEn0dS+U7LkyeV3V0b/L/K35d56bNr6G9o+aZ+7QY0/MXgvnqWhbIIFbOq4tNXJ3y89d5VUSetFQdvPiD8yJ88Iw797TW1ht/pSfmdNk/z/+fHqxJBQn5Dw46yjxkc9bHbSxLhDEHF7Km47H5VkVfdE14B9D1DHntZ6JEHHua+7iU9zL6UW4lvdPL+5/HXa0156xpVHT20g/3fLSM+tu+JESYmDkXFbKlY+bmu0OufCjvvBNeRw/cJO3JuB89lTzP5VnXf9vwsjtWYpeLTa4KXa1FiqGLolVExqypO+rm+1NtuDDnxWuNWq4W3zas5wOBrzfd+k5ahV/Rzw41pq9iiBBXzpGLdvWHFfo7+xONKjJ+P//GuNogdjslExUTNsahYdCpOCC32efoTL/UceNZ3U3i8X98n8mt9s2NGKibqh2RNxYtRMSsqTnc98vo/LNy2dOmaTe/+TvzpVONqa2oqjzcyjLU2JDJTMVGzMUsqTt6IitlQ0SVUW9coywNvfJb84yjtmSd1TR7xG/v0y6Mfb1UiYYvfO+p72WMv8oyWEZVc915Ll7zygVuZ0/fJTMWJld2VpP5EUNGE0fLJeXv6lW9/Ft5XnOmcaLs4+YDox1u/yjRwWemMQnZNmKloj1+6h0fvzEzFc5rtiaCiCS+KgbtAX6/nlR1DWlJnqLD+ZecKF0U/3smvOAePsswGIv97RkoqWtafOqrHIlNXsSUq5lLF478X1tX78J2F2pmR6U4E8qVTb51dHfl4a/53vVng4lTWw78sSVFFVz3vqddQscBVFHHqhdUpfooTeF8mepttp0U+3rbnv2oUuFR+ywng/98hVRVlzyFxSS0qFo2K3093gMKpTquOFd26kIEfqaIT7IQHLstsAdt+p0XKtaJ14BznC/W/DhWLRsUTEmmWu9MMnt5DzurpG12h4td63msSuKwTUXkaKsrfV9UQVNz5VfyhrAkrf6R48joVrRkGgYvISDgvLRWHiTSNiai406vopFzV7+gfzohs5V0qCk9CAhdn+nl4p7RUFL8T9xQdKhaLiqem9hmOfS/siHbEZLQ/k0ulopxG0QYuIhBabaWn4gRULOKwpf+RqXyEaJNfavqnE+82NqjRKoqZxt5RYX3N+ZmqeBkqFo2KV6SWQ+gwV0S4XqF7G6go8hC1gcsFrqulpeJDih4DKha4iq6U5VRKfq13VFv0/yZfF62izOjRBC7HuVP/01JxHQ108akoxpIb49+njD+hbo5vlvdFRciqVVGopglcVrr/O7MGeh4qFo2KnkUBfzX9BHdnzjPKmDi7NlpFGeAqA5dJh7krzXRUFGOX7pk/VCx0FT0rSG64y+ykN/0Ta32dqWy78xiu4u2hXUtH62SmT0bjigxxF5OK0osm7rnK4BSRQyGb41+ELxXwqijSblSBi+gynGqlq+J81bAAKha8iiJedRac3mhsrytDUUTiP+gRraL165DAxZmktmu0jOagM0uHmIqKOVZx0hxfwvwddxnK68rbnnSLZpGoUsWhIbPWb3qdTkPFGcrc2dRVvKNp5wsfP0PF7Klo9b3Fv3pjfWiBD1Nls64LHZ/0qSjj9sHa0aWLrDRVHFqiSsxprrUtqU0FoGKKS/IVC6Fv+Kn+8IdUT0UkPion/3wqyri9t65Kcy6esorLjlLvWNFcy6ymomIWVbR6/i1Y5OvvihqK7K3uoP3YQEUR+PgDl7pjfIPTqar4r66aCqy5VGyJitlU0bK2KzZD+kKd3CA6et76YWZYYoVfRdme+wKX6f4uZ6SK7m9R+dzrru9/kYWKRaiiVXll1+BKYmUrvVK9Bl+kZ6t6UwEVxdG+wOUC//qGSBX/2Gdx01ZzAze98rznFn5Zi4pFqaJlLX8jKOP7wcPqtqhrP7mguqWBinJCxBO4iHSziZapijqGd7KyoaK4A1TMnoo7ZAxsovVR4KCPu2r6hCs11ZFSRTkM7elxrg3UuOmq+EInK1MV1+8dYMq5jzOYkwsVGyurt/19xsDsyau6SFn0IcXMdJiKYtDGHbiI0cnTrAxVfLDaylhFhrjzqWJjn/Efz3hnX3zrVYQtF2sja8UcSlBFOVXoOtqZfq6flpmKNY+HGMbEX5Go2Mhzq/Q7z8gZvuCSKjHLcWG1gYpiIFIGLkJmV35PGirW39fDQsWdQsXGaLqjdkxkgyYqsFx5iPXTDFSUKUGDA0G4QW6XTsX6OxZWZ2YYKhaQip5d3L1bG4sunmp+71rtxtwKFWUytwhcJii6oZEqVu1ls6LVr2579O7ajA1DxYJS0Zq0Rb21scy0XbGXnxX6jblVKopXBjiBy7ATFSZHqmi63xcqFqmKMhnWu//ItQkjhhioKLPTXvL2NT3pt2ktKEDFnUlF1260rh3CjisxU/FQExWv8FaiovN4uYWKqKjs+bnm5i41MzGwMbdSRfkyl6bR8unKxdSoiIpycbNU0b/9tnEqlVJF+TKspsDlRWVsjoqoaLXoEBgmPKmrqYqXm6goHvqOwEW0/astVERF9SM5XYwYzzQ10b8xt1pF2Qd4Sa538U0boiIqympKqCg6d/1vVO/d316McmuSBX0qjpaBy6Trw+tTVIyxiiKEFipGb7wkV9t7N+bWqCjfGTlktCYJHBVRUZGWPSFqwzDXELh3Y26NiiLNJ/HFfzRrAFERFeVQi9PWigUpIe9Qk9tBzTNRMRgHjbJQMZYqLnv+37rVVGIIUSQ3jDbZFnSD8jV+OhXFPo2acAcV46Jikwn3KPdzmFsS2O9B9APDthy7XZnoqFNR7oSosxwV46FicnO6toq3yi8TO6uLZSYifUG7zbE3EjnNREXfK+mDG8ujYkxUtKd9P73Pu2uTO2FRxM8zzF6HPCERkuoVXKTkfQVwcMed5ldxanMdiIpZUHHHmqJHFzl/ffi1VYrX5cpu3eDQa8r3OJ9noqL3tc93WtlXcf2eCsa/Vx048KM1FUqeqEXFLDXQDo89O+vcvUe8/ImnnhLNrHhRUGj77I68e5uoWHdM+IY0za+ipxfl3zLVK3vwtHiq8tmm2ogtOmeC38VXbK41anXv1+i+ly2L1aqzVrJpezs/1WaD8ZLtwxqEFWNdc0zG7hx8vj/lWzbKaa52ATW3WUiVsUWGYz5oErZg0/4+22ZiGcDxzGPB2yx2zX4CdGyWtdaz35kfK2A3iJz+0vtMfzIMvgQ4yPHJm7lw6fXY2r67TS6fWAsFK1StlkeDQFSZs0Fq5R0qLAgXK1sxaNf4EbLrBhkPHSJ7cp+tTWUnauq5HaayOYF7ZbRIsE/e/zXtpDX1iWNflqH+lyfBF8FIHoRRFzjbFtnwxbbPeE8r1XpJ3GIN4vsOH8Y4w0cZtnw1bvl1v0cF1DfBHB6a/n+zs1tiCbFLtQplHt+yjEyPzyL/sWkD2KGrN5c1X/sTp8D9/N/Q+8tJyqX1lL4yTX0qOfHXOqezX/xSqxxSGcmn6cp+yJ3Zc7Qo0XtUgMaG3W1Mav/Ekz7ceSmGO80kJ7OE5dVGevT3ij3m4j4uqwxGP1r8+hN1rcbIuRhYPf/dqJ2eX4t2LWUnOJ5eXZHkfcrK3HWQP9QOvLbJvsQKOMKmxXp9NQ2l7JlO0xF18Ei/HOl8YP5iuGOPlvDB3+e8W1QN7hyAoa/wi3stuKWkz1WyoeT/NAjn6ys4vmBPE/ZvJZrwybhmz5JiTtPSgVrq6G3wQ8kTrf/iiVYoX3pp6t3/Js9mTIndtfBqN0TH0sVndk5JyVNcZGnNGdp1lZQ+3SWt+Sw6XkOhO4Vkkd/zS/C9Dv0xKFLI5TrTHn7j1zRM/6V6Omd0f6/3Jp12K6BU9ZN2UamanN/0Zin3z7qlH1uBpfpTnXo1XLHdZbwhh8OUK8u2emdJQ5qU+K0Izjv90ZjF2d7/ufnZ9Muf0zqPHzatccoj+tqdqd3bx0k8zdwfMpbyb3j0spmQyvWk49Ir6GfXEb+v7NzKq6Lhs1/oF95+n8BSHk1Vr9RUdk1NC7XkC6Nhnsd2XGRvrbgbUq2vhmI0pZHKGyLLh0C6w9k6ovL0VH7xqqbdDZ7a8lkh6i06udW4M16MAAsf2zDqk0hRJ5e1JOyqlT/vyLw/2Jo2hl1OFyvULuOpbz/V1NVw4+V/EtvPKwZe+dhaPVY3+L2djRbPzxrxKxm5njXh7RkpJSpclFyBszGurwPFrWmQ+73fNVgrBOWsk9Fo9C5axO6gM7AlK3Kpy4FaY4lq/cbLKPWrblTjF0Uy0HzWyWi5VX8xdWeRvNrv3Q/9yKO0zvqnFbYhVYoYoZTxl9Z0rGXmW1TnvfwTjIMEHG5umAKoFlg2cpGlVY5VGzjtJwSZ98l+0S9SzC2IDnfqWb6yg/VBKenMeaVyjrp2fhHEfoplUbdWsFmLMStcOnJD5VV5RpVV92d2/jMpUr/+hqBKrJdmaz1RXuf3gpCcvGzr3/w/9eMgbbFMKp6HtxXVk+Y/P0dzoXj4vxT9H/mtTbmTy7H67+tpPPtu+KpeyrTBhzyPNnvk29N1//d2v/25uP3bmzDuv+z/ZSf+Ow3nD5r0tdsflRz9q8gkzgW3zmXDJ8Wf1b3M/Osz8kzvmlz2bm1r4/uQX55+K1VKPT0aQVWmqBn80S/jONxyVvBPzk6t/33gSqr6e6eW/Lbku0vaqRvhrVWX0u1uSzUO7IFkf+Z5LaR3gSTN9RMSOm/82vqbXNDsqqpnPHDj3Or9vNyr+UcjTqvCK1yu1nf8fzP7T3+68lzZTYTvuT5/tbqD2y6O1VjqCi1IFdz5OOtpDc9Zqd2dTn/5vPuuv2u/EC22L6xyJ4iz3Hqiv/8kjfOqz02S8bE8lvlm4ntx1XPXK3E0HwZk/m/Vnt15t+6dw0T23tlNzhFVQMOmkhz+v3LC//xfLttsdrbPtrdy2n70FxrSQ/PH1kyu7+/tbLpi7qHn1P2nfTXd/1OfG5s+LA0Ct7pO+tX8VPLvi3zz1LcM/bqc87x7vvt7b/bfO/M6/+fw+/fVvZbd/dwmz/M3+s8W7Zz5t9x86A3KPX3V/lvdDy0A8f8zPb3f8xqXXoV5j4e2xvQ8TfbGW/l9xvZ3O+S7Nnvt5dTqn3Mmp/v5v0z/ufr//dfPd9b/a7jcAz9X7v++dfl/5/C4/x/AAxhG+/+zQ2O7YO6x3xzq1ff+SVf5X+p0zl1zbt/pfhfMu1/eb7T37t3/+7R9bbf+7U/2s3jHnP3U3+c7G1PHbDU9d7e/tHK2eN/3wC39W/cNf3V0PvXPwzw++/frve9/f+6vJ7HbD+OaT31yk37d//7u1n+3+VCvO/5L9N/Pvzh2+T+zf/H7u/+zM/2vzdfrf0Z/V/+H/i/8X+3/P/s/PP/v3t/+P/f/3N/+j/3f+z/yf+L/5/5v/T/R/xP/L/sH8X/b/4P+f/T/w//P/E//z/6f/D/y//f/j/5P/n/y//j/z/8f/Z/t//b/w//f/3/8f/z/2f/n/7//D//f/X/7/+z/9////P/P//3/+f/v//P/7/7//j////+//f//////+f/5//f/3/+f/3/+///////////////////////////////////8/8/+//v/L/n/7/f7/xf//3H/7/+f////8////H/y//X/f/+f+3/3f/p//f////3////8////////v///9/P///+f/f//////////f+f/////////////++/+//////3////////////+f/3////3//v/f///v//////1//3//v8////3//f//////3/7+f/+/////////////b////+////////////////9/////9///////9///9//3////7f/3///f//f//39/v/7v/7///9///////7/9////f////////////f////////////f/////n///////3///+///9//3/v////////////+//////3/f/v//////////v///////+////////////v////+//////7////////v/////////////////////3////+//////////////////////////9//////////////////////////////////f//////////////////////////////////////////////////////////////////////////////////////////////////3/////////////////////////v/////////////////////////////////////////////////////////////////f//////////////////////////////////////////7/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////8=";
        /// <summary>
        /// Used for both link and web-view fields in LoadExtendedFields.
        /// </summary>
        private const string SampleUri = "https://google.ca";

        /// <summary>
        /// Runs after the evaluated fields are copied into the FormattedDatum and overwrites their
        /// values in place. Evaluated values for entity fields, entity icon fields and fields with
        /// a non-blank ExtendedKey are replaced by fixed ones. Exceptions here are not caught, so
        /// they reach GetFormattedDatum's caller.
        /// </summary>
        protected void LoadExtendedFields(FormattedDatum<TImageOutput> formattedDatum)
        {
            // formattedDatum.Fields must be non-null. GetFormattedDatum guarantees this because
            // each successful evaluation path assigns a list.
            foreach (var desired in formattedDatum.Fields)
            {
                // Check for specific extended fields
                if (desired is DatumEntityField entityField)
                {
                    // The text depends only on which entity property the field names, for example
                    // EntityField.Name gives "Entity XYZ". Every other property shares one generic
                    // text.
                    switch (entityField.Field)
                    {
                        case EntityField.Name:
                            entityField.Value = "Entity XYZ";
                            break;
                        case EntityField.Description:
                            entityField.Value = "The description of Entity XYZ";
                            break;
                        default:
                            entityField.Value = "Sample entity property";
                            break;
                    }
                }
                else if (desired is DatumEntityIconField<TImageOutput> entityIconField)
                {
                    // Entity icon fields are handled before the ExtendedKey check, so they always
                    // get the decoded image whether or not they carry a key.
                    entityIconField.Image = GenerateBitmap(SampleBase64);
                }
                // Check if this is a standard extended field
                else if (!string.IsNullOrWhiteSpace(desired.ExtendedKey))
                {
                    // Only fields with a non-blank ExtendedKey reach this switch. Other plain
                    // fields keep the values produced by template evaluation.
                    switch (desired.FieldType)
                    {
                        case FieldType.Text:
                            SetValue(desired, "Some long sample text");
                            break;
                        case FieldType.Image:
                            SetValue(desired, SampleBase64);
                            break;
                        case FieldType.Link:
                            SetValue(desired, SampleUri);
                            break;
                        case FieldType.Clipboard:
                            SetValue(desired, "copy data");
                            break;
                        case FieldType.WebView:
                            SetValue(desired, SampleUri);
                            break;
                        case FieldType.SoundPlayer:
                            SetValue(desired, "song.mp3");
                            break;
                        case FieldType.Barcode:
                            SetValue(desired, "Sample barcode");
                            break;
                        default:
                            // Entity and EntityIcon field types are not listed here, so a field of
                            // those types that is not the matching class and has an ExtendedKey
                            // throws.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Static in a generic class, so each closed TImageOutput type has its own cache shared by
        /// all instances. Entries are added but never removed, so the cache lasts for the process.
        /// </summary>
        private static readonly Dictionary<string, TImageOutput> s_imagesCache = new Dictionary<string, TImageOutput>();

        /// <summary>
        /// Returns the cached image for a key, loading and decoding it on first use. A key whose
        /// resource is missing or fails to extract is not cached, so every later call retries the
        /// lookup.
        /// </summary>
        public TImageOutput RetrieveImage(string key)
        {
            TImageOutput result;

            // extract the image out of the old image cache if there is one there for performance purpose
            lock (s_imagesCache)
            {
                // The whole look-up, load and add sequence runs under one lock. Two threads asking
                // for the same key therefore never both add it, which keeps Dictionary.Add from
                // throwing on a duplicate.
                if (!s_imagesCache.TryGetValue(key, out result))
                {
                    // Load out of the resource manager
                    var raw = ResourcesProvider.RetrieveImage(key);
                    // When no raw data comes back, result keeps the default that TryGetValue
                    // assigned on a miss.
                    if (raw != null)
                    {
                        result = ExtractImage(raw);
                        // Only a non-null extraction is cached, so a failed decode is retried next
                        // time instead of being stored.
                        if (result != null)
                        {
                            s_imagesCache.Add(key, result);
                        }
                    }
                }
            }

            // Exceptions from ResourcesProvider or ExtractImage are not caught here.
            // GenerateIcon's catch is what absorbs them for "image:" icons.
            return result;
        }

        /// <summary>
        /// Evaluates the datum against the current descriptor and registration and fills every out
        /// value. Returns false if any step inside the try block throws. The icon, the letter and
        /// any outs set before the failure are still assigned in that case, so callers rely only on
        /// the return value.
        /// </summary>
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

            // Stays true unless the try block throws. No partial result lowers it, because missing
            // title, description or group values are filled in below.
            var success = true;

            // Read into a local once, so the null checks and every later use see the same
            // registration.
            var registration = Registration;
            // The template is rebuilt on every call. GenerateBitmap is passed in so the template
            // can turn image values into TImageOutput the same way SetValue does.
            var template = DatumTemplate<TImageOutput>.FromDescriptor(Descriptor, GenerateBitmap);
            // Computed outside the try block, so its result is available even when evaluation
            // fails. GenerateIcon swallows its own errors in the icon-text handling.
            var realIcon = GenerateIcon(Descriptor);
            icon = realIcon;
            // Takes the first character of the datatype name, for example "Host" gives "H". It is
            // null when no registration is set.
            firstLetter = registration?.PluginDatatypeName.Substring(0, 1);

            try
            {
                // All template expressions below are evaluated against this one dictionary
                // snapshot of the datum.
                var dictionary = datum.ToDictionary();

                // If the title expression cannot be processed, the title falls back to the
                // template key as the label and the registration's datatype name as the text.
                if (!template.Title.ProcessFieldValue(dictionary, out title))
                    title = new DatumTextField
                    {
                        Display = template.Title.Key,
                        Text = registration?.PluginDatatypeName
                    };
                // The description and group fallbacks show the raw, unevaluated expression text,
                // so a broken expression stays visible rather than turning blank.
                if (!template.Description.ProcessFieldValue(dictionary, out description))
                    description = new DatumTextField
                    {
                        Text = template.Description.Expression,
                        Display = template.Description.Key
                    };
                if (!template.Group.ProcessFieldValue(dictionary, out group))
                    group = new DatumTextField
                    {
                        Text = template.Group.Expression,
                        Display = template.Group.Key
                    };

                // Fields come from one of three sources, tried in order: the template's own
                // fields, then the registration's displayed search terms, then the raw datum
                // dictionary.
                if (template.Fields?.Any() == true)
                {
                    fields = new List<DatumFieldValue>(template.Fields.Count);
                    foreach (var kvp in template.Fields)
                    {
                        // Each template field keeps its slot. A field that fails evaluation
                        // becomes a text field holding its expression, so the list length always
                        // equals template.Fields.Count.
                        if (kvp.ProcessFieldValue(dictionary, out var value))
                            fields.Add(value);
                        else
                        {
                            fields.Add(new DatumTextField
                            {
                                Text = kvp.Expression,
                                Display = kvp.Key
                            });
                        }
                    }
                }
                else if (registration != null)
                {
                    // Only search terms marked IsDisplayed are considered, and each one is kept
                    // only if the datum actually has a value for it.
                    var filteredFields = registration.SupportedSearchTerms
                        .Where(x => x.IsDisplayed).ToList();

                    fields = new List<DatumFieldValue>(filteredFields.Count);
                    foreach (var term in filteredFields)
                    {
                        var displayName = term.SearchValueDisplayName;

                        // A term is skipped if it is Generic, has no display name, or has no
                        // matching entry in AdditionalParameters. The display name doubles as the
                        // lookup key, so two terms with the same name produce two fields with the
                        // same value.
                        if (term.ExtendedAttributeSearchValueType == ExtendedAttributeSearchValueType.Generic
                            || string.IsNullOrEmpty(displayName) || !datum.AdditionalParameters.TryGetValue(displayName, out var searchTermStr))
                        {
                            continue;
                        }

                        fields.Add(new DatumTextField
                        {
                            Display = displayName,
                            Text = searchTermStr
                        });
                    }
                }
                else
                {
                    // With neither template fields nor a registration, every dictionary entry
                    // becomes a field, sorted by key so the order is stable from one call to the
                    // next.
                    fields = dictionary.OrderBy(x => x.Key).Select(a => TemplatedField<TImageOutput>.ConvertItem(a)).ToList();
                }
            }
            catch
            {
                // Any exception from evaluation or conversion makes the method return false. Outs
                // assigned before the failure keep those values.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns null when evaluation fails. Otherwise it returns a datum holding the evaluated
        /// values, with extended fields then overwritten by LoadExtendedFields.
        /// </summary>
        public FormattedDatum<TImageOutput> GetFormattedDatum(CorrelatedDatum datum)
        {
            if (!TryGetEvaluatedInformation(datum,
                out var title,
                out var description,
                out var group,
                out var fields,
                out var icon,
                out var firstLetter))
            {
                return null;
            }

            // On success the fields list is always non-null. ToList copies it, so
            // LoadExtendedFields changes the list held by the formatted datum, not the one built
            // during evaluation. The field objects themselves are shared.
            var formattedData = new FormattedDatum<TImageOutput>(datum)
            {
                Title = title,
                Fields = fields.ToList(),
                Group = group,
                Icon = icon,
                FirstLetter = firstLetter,
                Description = description,
            };

            // Runs after the object is fully built, because it reads Fields back from it. Any
            // exception it throws is not caught here.
            LoadExtendedFields(formattedData);

            return formattedData;
        }

        /// <summary>
        /// Runs the full evaluation only to get the icon. It returns null whenever evaluation
        /// fails, even though the icon was already built by then.
        /// </summary>
        public DatumIcon GetIconImage(CorrelatedDatum datum)
        {
            if (!TryGetEvaluatedInformation(datum,
                out _,
                out _,
                out _,
                out _,
                out var icon,
                out _))
            {
                return null;
            }
            return icon;
        }

        /// <summary>
        /// Like GetIconImage, this evaluates the whole template on every call. It returns null on
        /// failure or when no registration is set.
        /// </summary>
        public string GetLetter(CorrelatedDatum datum)
        {
            if (!TryGetEvaluatedInformation(datum,
                out _,
                out _,
                out _,
                out _,
                out _,
                out var firstLetter))
            {
                return null;
            }
            return firstLetter;
        }
    }
}
