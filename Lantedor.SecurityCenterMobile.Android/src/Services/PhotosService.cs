/*
 * Saves encoded image bytes to the device photo gallery. The bytes are decoded into a bitmap, the
 * bitmap is inserted through the MediaStore inside a callback that the injected thread service
 * runs on the main thread, and the outcome comes back as an already-completed task holding true or
 * false.
 */
using Android.Provider;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Media;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    internal sealed class PhotosService : IPhotosService
    {
        private readonly ILogger _logger;
        private readonly IThreadService _threadService;

        public PhotosService(ILogger<PhotosService> logger, IThreadService threadService)
        {
            _logger = logger;
            _threadService = threadService;
        }

        public Task<bool> SaveToPhotosAlbumAsync(byte[]? bytes, string? contentTitle, string? contentMessage)
        {
            // Null bytes yield false without touching the gallery, and so do bytes that fail to
            // decode into a bitmap, through the null check in SaveImageAsync.
            if (bytes is null)
            {
                return Task.FromResult(false);
            }

            var bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);

            return SaveImageAsync(bitmap, contentTitle, contentMessage);
        }

        private Task<bool> SaveImageAsync(Bitmap? bitmap, string? contentTitle, string? contentMessage)
        {
            if (bitmap is null)
                return Task.FromResult(false);

            bool success = false;
            try
            {
                // The flag is set to true only after InsertImage returns inside the main-thread
                // callback. The contentTitle and contentMessage arguments are not used; the fixed
                // "Snapshot" strings are passed instead.
                _threadService.InvokeOnMainThread(() =>
                {
                    MediaStore.Images.Media.InsertImage(Application.Context.ContentResolver, bitmap, "Snapshot", "Snapshot taken");
                    success = true;
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while saving image");
            }
            return Task.FromResult(success);
        }
    }
}
