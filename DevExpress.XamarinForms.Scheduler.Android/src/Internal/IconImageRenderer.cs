/*
 * Tints the native image of an IconImage element by applying its TintColor as a SrcIn color
 * filter, which keeps the image's alpha and replaces its colors. The filter is set when a new
 * element attaches and again each time TintColor changes. Any other Image element is left
 * untouched.
 */
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using DevExpress.XamarinForms.Scheduler.Internal;
using System.ComponentModel;

namespace DevExpress.XamarinForms.Scheduler.Android.Internal {
	public class IconImageRenderer : ImageRenderer {
		public IconImageRenderer(global::Android.Content.Context context) : base(context) {
		}
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e) {
			base.OnElementChanged(e);
			// On detach there is no element to read a tint from, so nothing is updated.
			if(e.NewElement == null)
				return;
			UpdateColorFilter();
		}
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);
			switch(e.PropertyName) {
				case "TintColor":
					UpdateColorFilter();
					break;
			}
		}
		void UpdateColorFilter() {
			IconImage iconImage = Element as IconImage;
			if(iconImage == null)
				return;
			Control.SetColorFilter(iconImage.TintColor.ToAndroid(), PorterDuff.Mode.SrcIn);
		}
	}
}
