/*
 * Represents an operator's mobile application as a clusterable map object, together with the user
 * tied to it. It can be built from either of two server shapes, and in both GuidValue also serves
 * as EntityId and Source. PrefetchEntityAsync loads the application entity and then its logged-in
 * user, or the last logged user, and raises Prefetched once. It also stores the map service that
 * SetRunningStateAsync later uses to reload the user when the application's running state changes.
 * TryLoadPictureAsync builds the user's picture from the thumbnail, going through the cache first.
 * The _isPrefetching flag keeps a second prefetch from starting while a load or reload is in
 * progress.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using static Lantedor.Sdk.Rest.Client.Client.Model.MapEntity;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Maps;

/// <summary>
/// Custom map object used to show operators position on the map
/// </summary>
public sealed partial class MobileMapObject : IEntitiesMapObject, IClusterableMapObject
{
    #region Fields
    private IMobileApplicationEntity _mobileApplicationEntity;

    /// <summary>
    /// True while PrefetchEntityAsync or SetRunningStateAsync is loading. PrefetchEntityAsync does
    /// nothing while it is set.
    /// </summary>
    private bool _isPrefetching;
    /// <summary>
    /// Holds the service from the latest PrefetchEntityAsync call, even a null one.
    /// SetRunningStateAsync relies on it to reload the user.
    /// </summary>
    private IMapService _mapService;
    #endregion
    #region Properties
    public Guid GuidValue { get; set; }
    public string Data { get; set; }
    public Guid ProviderId { get; }

    /// <summary>
    /// Link always mirrors EntityId, and assigning it throws NotSupportedException.
    /// </summary>
    public Guid? Link
	{
		get => EntityId;
		set => throw new NotSupportedException();
	}

	public double FovWidth { get; set; }
    public double FovDistance { get; set; }
    public double FovMaxDistance { get; set; }
    public double FovElevation { get; set; }
    public double FovOrientation { get; set; }
    /// <summary>
    /// The type is always the mobile application entity type, and assigning it throws.
    /// </summary>
    public Guid Type { get => EntityTypeId.MobileApp; set => throw new NotSupportedException(); }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public double RelativeHeight { get; set; }
    public double RelativeWidth { get; set; }
    /// <summary>
    /// A new list is built on each read. It stays empty until IsPrefetched is set, then holds User
    /// followed by the application entity. Either entry can be null, for example when there is no
    /// associated user.
    /// </summary>
    public IList<IEntity> Entities
    {
        get
        {
            var entities = new List<IEntity>();

            if(IsPrefetched)
            {
                entities.Add(User);
                entities.Add(_mobileApplicationEntity);
            }

            return entities;
        }
    }
	public double Rotation { get; set; }
	public bool ShowFov { get; set; }
	/// <summary>
	/// This list depends on the loaded entity rather than on IsPrefetched. It is empty until the
	/// application entity is loaded. After that it holds the user id, when a user is known, and
	/// then the application id: an application with no user gives one id.
	/// </summary>
	public IList<Guid> EntitiesIds
    {
        get
        {
            var entitiesIds = new List<Guid>();

            if (_mobileApplicationEntity is not null)
            {
                if (User is not null)
                {
                    entitiesIds.Add(User.Id);
                }

                entitiesIds.Add(_mobileApplicationEntity.Id);
            }

            return entitiesIds;
        }
    }
    public IEntity Entity => _mobileApplicationEntity;
    public Guid EntityId { get; }
    public double Heading { get; set; }
    public bool IsClusterable => true;

    public event EventHandler Prefetched;
    public event PropertyChangedEventHandler PropertyChanged;
    public bool IsPrefetched { get; set; }
    public IUserEntity User { get; private set; }
    public Microsoft.Maui.Controls.ImageSource UserPicture { get; private set; }
    public object Source { get; }
    public string Name { get; set; }
    public IList<IStateColor> StateColors { get; set; }
    public Guid? File { get; set; }
    public IReadOnlyDictionary<string, FieldValue> Fields { get; }
    public bool IsDirty { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="MobileMapObject" /> class.
    /// </summary>
    /// <param name="providerId">An identifier descriptor of the provider of the map object.</param>
    /// <param name="mo">The mobile map object provided by mobileserver</param>
    public MobileMapObject(
        Guid providerId,
        IMobileMapObject mo)
    {
        // The server object's GuidValue becomes both the entity id and the Source. Heading starts
        // at 0.
        GuidValue = mo.GuidValue;
        ProviderId = providerId;
        EntityId = mo.GuidValue;
        Source = EntityId;
        Latitude = mo.Latitude;
        Longitude = mo.Longitude;
        Heading = default;
        Name = mo.Name;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MobileMapObject" /> class.
    /// </summary>
    /// <param name="providerId">An identifier descriptor of the provider of the map object.</param>
    /// <param name="mo">The mapObject provided by LocationUpdate</param>
    public MobileMapObject(
        Guid providerId,
        MapObject mo)
    {
        // Same setup as the other constructor, except that Name is not copied, so it stays null
        // until assigned.
        GuidValue = mo.GuidValue;
        ProviderId = providerId;
        EntityId = mo.GuidValue;
        Source = EntityId;
        Latitude = mo.Latitude;
        Longitude = mo.Longitude;
        Heading = default;
    }

    #endregion
    #region Methods

    // Prefetch entity if possible, if not yield
    public async Task PrefetchEntityAsync(IMapService mapService)
    {
        // Happens when mapobject is added to the map, per design, entity must be already loaded. In this rendering we
        // store the mapservice to defer the prefetch when time comes
        _mapService = mapService;

        // The service is stored above even when this guard skips the load. A load already running,
        // an earlier successful prefetch or a null service all skip it.
        if (!_isPrefetching && !IsPrefetched && mapService is not null)
        {
            try
            {
                _isPrefetching = true;
                _mobileApplicationEntity = await mapService.PrefetchEntityAsync<IMobileApplicationEntity>(EntityId, new string[] { "LoggedUser", "LastLoggedUser", "RunningState" });

                // The logged-in user wins, and the last logged user is the fallback. For example,
                // LoggedUser empty and LastLoggedUser X gives X. When both are empty, User is set
                // to null and no user fetch happens.
                Guid associatedUser = _mobileApplicationEntity.LoggedUser != Guid.Empty
                    ? _mobileApplicationEntity.LoggedUser
                    : _mobileApplicationEntity.LastLoggedUser;
                if (associatedUser != Guid.Empty)
                {
                    User = await mapService.PrefetchEntityAsync<IUserEntity>(
                    associatedUser, new string[] { "ThumbnailId", "FirstName", "LastName", "Description" });
                }
                else
                {
                    User = null;
                }

                // Reached only on success. After an exception IsPrefetched stays false, so a later
                // call tries again, and finally always clears _isPrefetching.
                OnPrefetched();
            }
            catch (Exception e)
            {
                // Failures are traced and not rethrown, so callers see the method complete
                // normally.
                Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, "An error has occurred while prefetching", e, this);
            }
            finally
            {
                _isPrefetching = false;
            }
        }
    }

    // If the running state changed, reload the entity and the associated user
    public async Task SetRunningStateAsync(string runningState)
    {
        try
        {
            // Nothing happens until the application entity has been loaded, or when the running
            // state is unchanged.
            if (_mobileApplicationEntity is not null
                && _mobileApplicationEntity.RunningState != runningState)
            {
                // Force reprefetch of the User
                IsPrefetched = false;
                // IsPrefetched is cleared first so OnPrefetched raises Prefetched again after the
                // reload. Setting _isPrefetching blocks PrefetchEntityAsync from starting a
                // concurrent load until finally resets it.
                _isPrefetching = true;
                await _mobileApplicationEntity.ReloadAsync(false);
                Guid associatedUser = _mobileApplicationEntity.LoggedUser != Guid.Empty
                    ? _mobileApplicationEntity.LoggedUser
                    : _mobileApplicationEntity.LastLoggedUser;
                // This uses the service stored by PrefetchEntityAsync, so that method must have
                // run first. Any exception here is traced below.
                User = await _mapService.PrefetchEntityAsync<IUserEntity>(
                    associatedUser, new string[] { "ThumbnailId", "FirstName", "LastName", "Description" });

                OnPrefetched();
            }
        }
        catch (Exception e)
        {
            Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, "An error has occurred while SetRunningState (mobileapplication)", e, this);
        }
        finally
        {
            _isPrefetching = false;
        }
    }

    /// <summary>
    /// Only a user entity replaces User. Any call, even with another entity or null, marks the
    /// object as prefetched without raising Prefetched, which also makes later PrefetchEntityAsync
    /// calls skip their load.
    /// </summary>
    public void SetEntity(IEntity entity)
    {
        if (entity is IUserEntity associatedUser)
        {
            User = associatedUser;
        }

        IsPrefetched = true;
    }
    /// <summary>
    /// Prefers the loaded entity's name, then the id, then the bare type name. For example, a
    /// loaded app named "Tablet 3" gives "MobileMapObject: Tablet 3".
    /// </summary>
    public override string ToString()
    {
        var type = GetType();

        if (Entity is not null)
        {
            return $"{type.Name}: {Entity.Name}";
        }
        else if (EntityId != Guid.Empty)
        {
            return $"{type.Name}: {EntityId}";
        }
        return type.Name;
    }

    /// <summary>
    /// Returns early when there is no user or the thumbnail id is empty. Bytes come from the cache
    /// when present; otherwise they come from the user's file cache and are stored in the cache
    /// under the thumbnail id with a "jpg" key. Errors are traced, not thrown.
    /// </summary>
    public async Task TryLoadPictureAsync(ICachingService cachingService)
    {
        if (User is null)
            return;

        try
        {
            Guid thumbnailId = User.ThumbnailId;
            if (thumbnailId == Guid.Empty)
                return;

            Microsoft.Maui.Controls.ImageSource picture = null;
            var cacheKey = new EntityCacheKey(thumbnailId, "jpg");
            if (cachingService is not null)
            {
                byte[] pictureData = await cachingService.TryRetrieveAsync(cacheKey);
                if (pictureData is null)
                {
                    IFileCacheItem fileItem = await User.GetFilesCacheAsync(thumbnailId);
                    pictureData = fileItem.Data;
                    if (pictureData is not null)
                    {
                        await cachingService.InsertAsync(cacheKey, pictureData);
                    }
                }

                picture = Core.Extensions.ImageSourceExtensions.ToImageSource(pictureData);
            }

            // Assigned even when no caching service was given, so UserPicture becomes null in that
            // case and any earlier picture is cleared.
            UserPicture = picture;
        }
        catch (Exception e)
        {
            Core.ApplicationExtensions.Trace(Microsoft.Maui.Controls.Application.Current, "Error occured while retrieving user's picture", e, null);
        }
    }

    /// <summary>
    /// Raises Prefetched only on the change to prefetched. If SetEntity already set IsPrefetched,
    /// no event fires here.
    /// </summary>
    private void OnPrefetched()
    {
        if (IsPrefetched)
            return;

        IsPrefetched = true;
        Prefetched?.Invoke(this, EventArgs.Empty);
    }
    #endregion
}
