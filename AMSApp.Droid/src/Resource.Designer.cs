#pragma warning disable 1591

namespace AMSApp.Droid {
    
    
    /// <summary>
    ///  This code is generated at build time from the resource IDs assigned dynamically by Android.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource {
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
    }
}
#pragma warning restore 1591
