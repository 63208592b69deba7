// Stand-in for the scheduler library's XAML namespace declaration (the library is not served): maps
// xmlns "http://schemas.devexpress.com/xamarin/2014/forms/scheduler" to its namespaces.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/scheduler", "DevExpress.XamarinForms.Scheduler")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/scheduler", "DevExpress.XamarinForms.Scheduler.Internal")]
