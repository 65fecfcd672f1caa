/*
 * Keeps Instance pointed at the FFImageLoading image service registered in the current
 * application's MAUI service container. It resolves the service again whenever the application's
 * handler changes, and stops tracking those changes on Dispose.
 */
using System;
using FFImageLoading;
using FFImageLoading.Drawables;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Lantedor.Mobile.UI.Services;

/// <summary>
/// Provides access to the FFImageLoading IImageService instance at window level
/// </summary>
public sealed class ImageService : IImageService, IDisposable
{
    private bool _isDisposed;

    /// <summary>
    /// With no current application the constructor neither subscribes nor resolves, so Instance
    /// stays null.
    /// </summary>
    public ImageService()
    {
        var app = Application.Current;
        if (app is null)
            return;

        app.HandlerChanged += OnHandlerChanged;
        UpdateInstance();
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_isDisposed)
            return;

        if (disposing)
        {
            var app = Application.Current;
            if (app is not null)
            {
                app.HandlerChanged -= OnHandlerChanged;
            }
        }

        _isDisposed = true;
    }

    private void OnHandlerChanged(object sender, EventArgs eventArgs)
    {
        UpdateInstance();
    }

    public IImageService<SelfDisposingBitmapDrawable> Instance { get; private set; }

    private void UpdateInstance()
    {
        // Yields null while there is no application, handler or MAUI context; GetRequiredService
        // throws if the service is not registered.
        Instance = Application.Current?.Handler?.MauiContext?.Services.GetRequiredService<IImageService<SelfDisposingBitmapDrawable>>();
    }
}
