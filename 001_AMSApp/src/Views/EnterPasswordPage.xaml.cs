namespace AMSApp.Views
{
    public partial class EnterPasswordPage : AMSApp.Renderers.FPContentPage
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private AMSApp.Renderers.FPContentPage @this;
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(EnterPasswordPage));
            this.@this = Xamarin.Forms.NameScopeExtensions.FindByName<AMSApp.Renderers.FPContentPage>(this, "this");
        }
    }
}
