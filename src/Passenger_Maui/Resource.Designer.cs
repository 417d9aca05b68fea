#pragma warning disable 1591

namespace Passenger_Maui {
	
	public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
		
	}
}
#pragma warning restore 1591
