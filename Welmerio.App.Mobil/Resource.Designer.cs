#pragma warning disable 1591

namespace Welmerio.App.Mobil
{
	public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591
