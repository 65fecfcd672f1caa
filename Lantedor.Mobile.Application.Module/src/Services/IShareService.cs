/*
 * Shares a piece of text, with a title and subject, asynchronously.
 */
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services;

public interface IShareService
{
    Task ShareTextAsync(string title, string subject, string text);
}
