#pragma warning disable 1591

namespace Lantedor.SecurityCenterMobile.Android {
  
  public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {

    public Resource() {
    }
  }
}
#pragma warning restore 1591
