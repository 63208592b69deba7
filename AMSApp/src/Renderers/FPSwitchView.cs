/*
 * A switch that passes the new on/off value to a bindable ICommand<bool> each time it is toggled.
 * It does nothing when no command is bound.
 */
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPSwitchView: Switch
    {
        public ICommand<bool> ToggledCommand
        {
            get
            {
                return (ICommand<bool>)GetValue(ToggledCommandProperty);
            }
            set
            {
                SetValue(ToggledCommandProperty, value);
            }
        }

        public FPSwitchView()
        {
            this.Toggled += FPSwitchView_Toggled;
        }

        private void FPSwitchView_Toggled(object sender, ToggledEventArgs e)
        {
            ToggledCommand?.Execute(e.Value);
        }

        public static readonly BindableProperty ToggledCommandProperty = BindableProperty.Create("ToggledCommand", typeof(ICommand<bool>), typeof(FPSwitchView));
    }
}
