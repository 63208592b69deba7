/*
 * Attaches a LayoutField to any Cell through a bindable property and pairs a LayoutFieldView with
 * the Cell built for it.
 */
using AMSApp.Helpers;
using FenlaNor.AMS.Metadata;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AMSApp.Renderers
{
    public class CustomRender
    {
        public LayoutFieldView Data { get; set; }
        public Cell Result { get; set; }
    }
    public static class CellExtensions
    {
        /// <summary>
        /// The property defaults to null, so a cell that was never given a field yields null.
        /// </summary>
        public static readonly BindableProperty LayoutFieldProperty =
                BindableProperty.Create("LayoutField", typeof(LayoutField), typeof(LayoutRenderer), null);

        public static void SetLayoutField(this Cell cell, LayoutField layoutField)
        {
            cell.SetValue(LayoutFieldProperty, layoutField);
        }

        public static LayoutField GetLayoutField(this Cell cell)
        {
            // The "as" cast returns null rather than throwing when the stored value is missing or
            // of another type.
            return cell.GetValue(LayoutFieldProperty) as LayoutField;
        }
    }
}
