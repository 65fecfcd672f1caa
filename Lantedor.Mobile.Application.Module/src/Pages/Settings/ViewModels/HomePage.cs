using System;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Represents one page that can be used as the home page.
/// </summary>
public class HomePage
{
    /// <summary>
    /// Gets or sets the page's title.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets page's id.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="HomePage"/>.
    /// </summary>
    public HomePage(Guid id, string title)
    {
        Id = id;
        Title = title;
    }

    /// <summary>
    /// Returning Title means controls that display the object through ToString show the page name.
    /// A null Title yields null.
    /// </summary>
    public override string ToString()
    {
        return Title;
    }
}
