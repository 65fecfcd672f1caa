/*
 * Holds one pass of camera extraction: the cameras found directly, plus the ids of further
 * entities whose cameras still have to be fetched.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    internal class CameraEntitiesResult
    {
        public IEnumerable<ICameraEntity> Entities { get; }

        public IEnumerable<Guid> SubEntities { get; }

        public CameraEntitiesResult(IEnumerable<ICameraEntity> cameraEntities, IEnumerable<Guid> subEntities)
        {
            Entities = cameraEntities;
            SubEntities = subEntities;
        }
    }
}
