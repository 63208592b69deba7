/*
 * Renders labels and, for an FPLabelView, adds background, border, height, underline, bold,
 * scrolling, alignment, padding and text color on first attach. After that only alignment,
 * background color and text color follow property changes. Sizes from the element are scaled to
 * device pixels through AndroidRendererHelper before they reach the TextView.
 */
using System.ComponentModel;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Text.Method;
using AMSApp.Renderers;
using FenlaNor.AMS.Xamarin.Android;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;

namespace AMSApp.Droid.Renderers
{
  public class FPLabelViewRenderer : LabelRenderer
  {
    public FPLabelViewRenderer(Android.Content.Context context) : base(context)
    {
    }

    private void UpdateAlignment()
    {
      // Horizontal and vertical alignment combine into one Gravity value, so a change to either
      // recomputes both.
      Control.Gravity = Element.HorizontalTextAlignment.GetAlignment(Element.VerticalTextAlignment);
    }

    private void UpdateHeight()
    {
      // Element.Height is scaled to device pixels; it is -1 before layout, when no height is set.
      if (Element.Height > 0)
        Control.SetHeight(System.Convert.ToInt32(AndroidRendererHelper.Scale((float) Element.Height)));
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.OnElementPropertyChanged(sender, e);

      if ((e.PropertyName == Label.HorizontalTextAlignmentProperty.PropertyName) ||
          (e.PropertyName == Label.VerticalTextAlignmentProperty.PropertyName))
      {
        UpdateAlignment();
      }
      else if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
      {
        UpdateBackColor();
      }
      else if (e.PropertyName == Label.TextColorProperty.PropertyName)
      {
        UpdateTextColor();
      }
    }

    private void UpdateTextColor()
    {
      // Color.Default falls back to the shared default text color instead of a transparent value.
      Control.SetTextColor(Element.TextColor.ToAndroid(FenlaNor.AMS.Xamarin.Android.ColorExtensions.DefaultTextColor));
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
    {
      base.OnElementChanged(e);

      // Extra styling runs only on first attach and only for an FPLabelView; a plain Label gets
      // the base behavior alone.
      if ((e.OldElement == null) && Element is FPLabelView typedElement)
      {
        // When a border is set, UpdateBorder then installs it as the background drawable after
        // this color is applied.
        UpdateBackColor();
        UpdateBorder(typedElement);
        UpdateHeight();

        var ctrl = UpdateFont(typedElement);

        // Scrolling needs both the scrollbar and a ScrollingMovementMethod; without the movement
        // method the text does not scroll.
        if (typedElement.EnableScroll)
        {
          ctrl.VerticalScrollBarEnabled = true;
          ctrl.MovementMethod = new ScrollingMovementMethod();
        }

        UpdateAlignment();
        UpdatePadding(typedElement);
        UpdateTextColor();
      }
    }

    private void UpdatePadding(FPLabelView typedEntry)
    {
      Control.SetPadding(System.Convert.ToInt32(AndroidRendererHelper.Scale((float)typedEntry.Padding.Left)),
                         System.Convert.ToInt32(AndroidRendererHelper.Scale((float)typedEntry.Padding.Top)),
                         System.Convert.ToInt32(AndroidRendererHelper.Scale((float)typedEntry.Padding.Right)),
                         System.Convert.ToInt32(AndroidRendererHelper.Scale((float)typedEntry.Padding.Bottom)));
    }

    private Android.Widget.TextView UpdateFont(FPLabelView typedEntry)
    {
      var isBold = (typedEntry.FontAttributes & FontAttributes.Bold) == FontAttributes.Bold;
      var ctrl = Control;

      if (typedEntry.IsUnderline)
      {
        // Underline is OR-ed into the existing paint flags so other flags stay set.
        ctrl.PaintFlags = ctrl.PaintFlags | Android.Graphics.PaintFlags.UnderlineText;
      }

      // Only bold changes the typeface; the null typeface keeps the default family with the bold
      // style.
      if (isBold)
        ctrl.SetTypeface(null, TypefaceStyle.Bold);

      return ctrl;

    }

    private void UpdateBorder(FPLabelView typedEntry)
    {
      // A border is drawn only for a thickness above zero, as a stroked rectangle replacing the
      // background drawable.
      if (typedEntry.BorderThickness.ToAndroid() > 0)
      {
        ShapeDrawable border = new ShapeDrawable(new RectShape());
        border.Paint.Color = typedEntry.BorderColor.ToAndroid();
        border.Paint.StrokeWidth = typedEntry.BorderThickness.ToAndroid();
        border.Paint.SetStyle(Paint.Style.Stroke);
        AndroidRendererHelper.SetBackgroundDrawable(Control, border);
      }
    }

    private void UpdateBackColor()
    {
      // The old background drawable is detached and disposed before the new color is applied.
      Drawable bk = Control.Background;
      if (bk != null )
      {
        AndroidRendererHelper.SetBackgroundDrawable(Control, null);
        bk.Dispose();
      }

      AndroidRendererHelper.SetBackgroundColor(Control, Element.BackgroundColor.ToAndroid());
    }
  }
}
