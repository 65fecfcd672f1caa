/*
 * Exposes the generated Android resource IDs under this project's namespace by inheriting them.
 */
using _Microsoft.Android.Resource.Designer;

namespace Lantedor.Mobile.UI;

public class Resource : _Microsoft.Android.Resource.Designer.Resource { }
