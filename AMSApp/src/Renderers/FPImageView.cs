/*
 * Shows an image that runs a bindable command, with a bindable parameter, when tapped. Each
 * binding context change with a command set adds one tap recognizer, guarded by a flag so it is
 * added once. The recognizer reads the command and parameter at tap time, so later changes to
 * either apply without re-adding. A command set afterwards takes effect only after another context
 * change.
 */
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPImageView : Image, IFPImage  
    {
        public static readonly BindableProperty ClickCommandProperty =
            BindableProperty.Create( nameof( ClickCommand ),
                                     typeof( Command ),
                                     typeof( FPImageView ), null, BindingMode.OneWay );

        public static readonly BindableProperty ClickCommandParameterProperty =
            BindableProperty.Create( nameof( ClickCommandParameter ),
                                     typeof( object ),
                                     typeof( FPImageView ), null, BindingMode.OneWay );

        public Command ClickCommand
        {
            get => (Command)GetValue( ClickCommandProperty ); set => SetValue( ClickCommandProperty, value );
        }

        public object ClickCommandParameter
        {
            get => GetValue( ClickCommandParameterProperty ); set => SetValue( ClickCommandParameterProperty, value );
        }

        /// <summary>
        /// Stops a second recognizer being added on later context changes, which would run the
        /// command twice per tap.
        /// </summary>
        private bool _hasTapHandler;


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if( ClickCommand != null )
            {
                if( !_hasTapHandler )
                {
                    GestureRecognizers.Add( new TapGestureRecognizer { Command = new Command( o =>
                                                                           {
                                                                               // Checked again at tap time because the command may
                                                                               // be cleared after the recognizer was added.
                                                                               if( ClickCommand !=
                                                                                   null )
                                                                                   ClickCommand
                                                                                      .Execute( ClickCommandParameter );
                                                                           } ) } );

                    _hasTapHandler = true;
                }
            }
        }

        #region IFPImage implementation.

        /// <summary>
        /// Forwards to Image.Source, so setting through the interface changes the displayed image.
        /// </summary>
        ImageSource IFPImage.Source { get => base.Source; set => base.Source = value; }

        #endregion
    }
}
