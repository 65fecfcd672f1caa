/*
 * Builds the map pin view for a mobile user. It starts with a generic user glyph tinted blue. Once
 * the map object reports its user data as prefetched, it swaps in the user's picture and fills the
 * display name, description and an initials abbreviation, then raises the update event so the pin
 * is redrawn. The prefetch handler runs from the constructor when data is already there, or later
 * through the base class override. On Android the redraw waits until the picture load has
 * finished.
 */
using System;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps
{
    internal sealed class MobileMapObjectView : EntityMapObjectView, IOverrideIconMapObjectView, INameAbbreviationSupport
    {
        #region Fields

        private readonly MobileMapObject _mapObject;
        private readonly ICachingService _cachingService;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// Default pin tint, applied in the constructor before any user data arrives.
        /// </summary>
        private readonly Color _tintColor = Colors.Blue;

        #endregion

        #region Properties

        #region INameAbbreviationSupport

        /// <summary>
        /// False until a prefetch has produced initials, and also when the name held no words to
        /// take a letter from; the pin then keeps the icon.
        /// </summary>
        public bool UseNameAbbreviationOnMapPin => !string.IsNullOrWhiteSpace(NameAbbreviation);

        public string NameAbbreviation { get; private set; }

        #endregion

        #region IOverrideIconMapObjectView

        public ImageSource OverridenIcon { get; private set; }

        #endregion
        #endregion

        #region Ctor

        public MobileMapObjectView(IMapService mapService, ICachingService cachingService, IDeviceInfoService deviceInfoService, MobileMapObject mapObject) : base(mapService, mapObject)
        {
            _cachingService = cachingService;
            _mapObject = mapObject;
            _deviceInfoService = deviceInfoService;
            // Placeholder icon shown until the prefetch handler supplies OverridenIcon.
            Icon = BufferedImageProvider.GetBufferedImage("pins/user_glyph.png");
            TintColor = _tintColor;

            // Covers data that arrived before this view was built; without this call the pin would
            // keep the generic glyph.
            if (_mapObject.IsPrefetched)
            {
                OnEntityMapObjectPrefetched();
            }
        }

        #endregion

        protected override void OnEntityMapObjectPrefetched()
        {
            OverridenIcon = _mapObject.UserPicture;

            var userEntity = _mapObject.User;
            if (userEntity != null)
            {
                if (!string.IsNullOrEmpty(userEntity.FirstName))
                {
                    // When FirstName is set, it is joined with LastName by one space. If LastName
                    // is empty the trailing space is trimmed away before splitting below.
                    Name = $"{userEntity.FirstName} {userEntity.LastName}";
                }
                else
                {
                    Name = userEntity.Name;
                }

                // Initials are the first character of up to three words, after upper-casing and
                // splitting on spaces and hyphens. For example, "north-west depot team" gives
                // "NWD", and the fourth word is dropped. A blank name gives an empty abbreviation.
                var names = Name.ToUpper().Trim().Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                NameAbbreviation = string.Empty;
                var max = Math.Min(3, names.Length);
                var index = 0;
                while (index < max)
                {
                    NameAbbreviation += names[index][0];
                    index++;
                }

                Description = userEntity.Description;

                if (_deviceInfoService.DeviceOS == DeviceOS.Android)
                {
                    //Android users are rounded before PrefetchUserDataAsync call has finished.
                    //For android we want to wait until the picture has loaded because
                    //it will affect the pin discarter when calling GetMapPinView && GetPinViewToImage later.
                    _mapObject.TryLoadPictureAsync(_cachingService).ContinueWith(task =>
                    {
                        // The continuation runs whether the load succeeds or fails, and it
                        // re-reads UserPicture in both cases before raising the update.
                        OverridenIcon = _mapObject.UserPicture;
                        RaiseUpdatedEvent();
                    });
                }
                else
                {
                    // Other platforms redraw at once with whatever picture is already held.
                    RaiseUpdatedEvent();
                }
            }
        }
    }
}
