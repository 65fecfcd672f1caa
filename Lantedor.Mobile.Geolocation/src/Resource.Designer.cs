namespace Lantedor.Mobile.Geolocation
{
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
		
	}
}
