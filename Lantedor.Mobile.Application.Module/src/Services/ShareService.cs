/*
 * Opens the platform share sheet with the given text, title and subject through the MAUI Share API
 * and awaits the request.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Data;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace Lantedor.Mobile.Application.Services;

internal class ShareService : IShareService
{
    public async Task ShareTextAsync(string title, string subject, string text)
    {
        await Share.RequestAsync(new ShareTextRequest
        {
            Text = text,
            Title = title,
            Subject = subject
        });
    }
}
