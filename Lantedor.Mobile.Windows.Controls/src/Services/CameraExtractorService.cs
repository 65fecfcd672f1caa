/*
 * Resolves a mix of entities into the cameras they contain through the workspace REST client. The
 * public ExtractCamerasAsync hands the entities to QueryCamerasAsync. That method keeps cameras as
 * they are and queues member or content queries for sequences, tile layouts, doors, access points,
 * areas and intrusion areas. It returns the cameras found together with the ids of entities still
 * to be resolved. Those ids are fetched and fed back into ExtractCamerasAsync, and the combined
 * list is deduplicated by camera Id. The field list built in the constructor is shared by every
 * fetch and member query.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <inheritdoc />
    public class CameraExtractorService : ICameraExtractorService
    {
        /// <summary>
        /// Built once from the client's default fields plus the camera properties added in the
        /// constructor, and used wherever entities or members are requested.
        /// </summary>
        private readonly string[] _cameraFields;

        private readonly IWorkspaceSecurityCenterClient _client;

        /// <inheritdoc />
        public CameraExtractorService(IWorkspaceSecurityCenterClient client)
        {
            _client = client;
            var fieldList = new FieldList(client.DefaultFields);
            fieldList.AddField(nameof(ICameraEntity.HiddenFromUI));
            fieldList.AddField(nameof(ICameraEntity.IsFederatedDirectory));
            fieldList.AddField(nameof(ICameraEntity.CameraSubType));
            fieldList.AddField(nameof(ICameraEntity.ThumbnailId));
            fieldList.AddField(nameof(ICameraEntity.UrlDisplayMode));
            fieldList.AddField(nameof(ICameraEntity.RunningState));
            fieldList.AddField(nameof(ICameraEntity.RecordingState));
            fieldList.AddField(nameof(ICameraEntity.EncryptionEnabled));
            fieldList.AddField(nameof(ICameraEntity.Maintenance));
            fieldList.AddField(nameof(ICameraEntity.IsPrivacyProtected));
            _cameraFields = fieldList.ToArray();
        }

        /// <inheritdoc />
        public Task<IEnumerable<ICameraEntity>> ExtractCamerasAsync(IEnumerable<IEntity> entities, CancellationToken cancellationToken = default)
        {
            // The public entry point always starts in recursive mode.
            return ExtractCamerasAsync(entities, true, cancellationToken);
        }

        /// <summary>
        /// With recursive false, only the given entities are resolved: their sub-entity ids are
        /// collected but never fetched.
        /// </summary>
        private async Task<IEnumerable<ICameraEntity>> ExtractCamerasAsync(IEnumerable<IEntity> entities, bool recursive = false, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var cameras = new List<ICameraEntity>();
            try
            {
                // The token is not passed into the query, so cancellation is observed only at the
                // checks before and after it.
                CameraEntitiesResult camerasResult = await QueryCamerasAsync(entities, _cameraFields);
                cameras.AddRange(camerasResult.Entities);

                if (recursive && camerasResult.SubEntities.Any())
                {
                    // Sub-entity ids are loaded as full entities with the camera fields, so the
                    // type switch in QueryCamerasAsync can act on them.
                    List<IEntity> subEntities = await _client.GetEntitiesAsync<IEntity>(camerasResult.SubEntities, _cameraFields);
                    // Non-area entities, such as sequence cameras or tile layout contents, recurse
                    // fully. Area entities recurse once more with recursive false, so an area
                    // found inside another yields its direct cameras while its own non-camera
                    // members are not followed.
                    var subEntitiesNonArea = subEntities.Where(x => x is not IAreaEntity).ToList();

                    cameras.AddRange(await ExtractCamerasAsync(subEntitiesNonArea, true, cancellationToken));

                    var subEntitiesArea = subEntities.Where(x => x is IAreaEntity).ToList();

                    cameras.AddRange(await ExtractCamerasAsync(subEntitiesArea, false, cancellationToken));
                }

                cancellationToken.ThrowIfCancellationRequested();

                // Removes duplicates by Id, keeping the first occurrence. For example, a camera
                // passed directly and also listed in an area appears once.
                cameras = cameras.Distinct(new CameraEntityEqualityComparer()).ToList();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is traced and rethrown to the caller rather than swallowed like
                // other errors.
                Application.Current.Trace("Debug", "ExtractCamerasAsync operation cancelled by user.", string.Empty, this);
                throw;
            }
            catch (Exception exception)
            {
                // Any other failure is traced and swallowed, and the cameras gathered so far are
                // returned. These may contain duplicates, because the Distinct step was not
                // reached.
                Application.Current.Trace("An error occured while extracting cameras from entities", exception, this);
            }

            return cameras;
        }

        private async Task<CameraEntitiesResult> QueryCamerasAsync(IEnumerable<IEntity> entities, params string[] cameraFields)
        {
            var cameras = new List<ICameraEntity>();
            var subEntities = new List<Guid>();

            // One transaction serves all entities. Each case queues a request with a callback that
            // appends to the local cameras and subEntities lists.
            using (Transaction transaction = _client.CreateTransaction())
            {
                // The same field filter is used for the door, access point, area and intrusion
                // area member queries, so returned cameras carry the extra camera fields.
                var cameraFieldsFilter = new QueryFilter(cameraFields);
                foreach (IEntity entity in entities)
                {
                    switch (entity)
                    {
                        case ICameraEntity camera:
                            cameras.Add(camera);
                            break;

                        case ISequenceEntity sequence:
                            // Sequences yield only camera ids, which the caller fetches on its
                            // next pass.
                            await transaction.QueueAsync(sequence.GetSequenceMembersAsync(), members =>
                            {
                                if (members is not null)
                                {
                                    IEnumerable<Guid> result = members.Select(member => member.CameraId);
                                    subEntities.AddRange(result);
                                }

                                return Task.CompletedTask;
                            });
                            break;

                        case ITileLayoutEntity tileLayout:
                            // Tile layout content yields entity ids of any kind, resolved by the
                            // caller's next pass.
                            await transaction.QueueAsync(tileLayout.GetContentAsync(), content =>
                            {
                                if (content is not null)
                                {
                                    subEntities.AddRange(content.Entities);
                                }

                                return Task.CompletedTask;
                            });
                            break;

                        case IDoorEntity door:
                            // Door and access point queries keep only members that are cameras;
                            // other members are dropped, not followed.
                            await transaction.QueueAsync(door.GetMembersAsync(cameraFieldsFilter), members =>
                            {
                                if (members is not null)
                                {
                                    cameras.AddRange(members.OfType<ICameraEntity>());
                                }

                                return Task.CompletedTask;
                            });
                            break;

                        case IAccessPointEntity accessPoint:
                            await transaction.QueueAsync(accessPoint.GetCamerasAsync(cameraFieldsFilter), accessPointCameras =>
                            {
                                if (accessPointCameras is not null)
                                {
                                    cameras.AddRange(accessPointCameras.OfType<ICameraEntity>());
                                }

                                return Task.CompletedTask;
                            });
                            break;

                        // Areas split their members: cameras are taken now, and every other
                        // member's id is returned for the caller to resolve.
                        case IAreaEntity area:
                            await transaction.QueueAsync(area.GetMembersAsync(cameraFieldsFilter), members =>
                            {
                                if (members is not null)
                                {
                                    IEnumerable<ICameraEntity> camerasFiltered = members.OfType<ICameraEntity>();
                                    // Except also drops repeated members under their default
                                    // equality.
                                    IEnumerable<IEntity> subEntitiesFiltered = members.Except(camerasFiltered);

                                    cameras.AddRange(members.OfType<ICameraEntity>());
                                    subEntities.AddRange(subEntitiesFiltered.Select(member => member.Id));
                                }
                                return Task.CompletedTask;
                            });
                            break;

                        case IIntrusionAreaEntity intrusionArea:
                            await transaction.QueueAsync(intrusionArea.GetMembersAsync(cameraFieldsFilter), members =>
                            {
                                if (members is not null)
                                {
                                    IEnumerable<ICameraEntity> camerasFiltered = members.OfType<ICameraEntity>();
                                    IEnumerable<IEntity> subEntitiesFiltered = members.Except(camerasFiltered);

                                    cameras.AddRange(members.OfType<ICameraEntity>());
                                    subEntities.AddRange(subEntitiesFiltered.Select(member => member.Id));
                                }
                                return Task.CompletedTask;
                            });
                            break;

                        // Other entity types contribute nothing.
                        default: break;
                    }

                    // Runs inside the loop, so the transaction executes after each entity before
                    // the next one is inspected. A null result in any callback simply adds
                    // nothing.
                    await transaction.ExecuteAsync();
                }
            }

            return new CameraEntitiesResult(cameras, subEntities);
        }
    }
}
