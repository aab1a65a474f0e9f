#pragma warning disable 1591

namespace Localization.Artifact.Model {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
    }
}
#pragma warning restore 1591
