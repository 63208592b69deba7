using System;
using System.Collections.Generic;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Layouts;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
    /// <summary>
    /// A drawing made of SVG elements (a layout's SVG image field, a report's SVG, a body chart).
    /// The platform renderer draws Definition at Size, fitted into the view by Aspect, and
    /// reports a tapped element through Click. An element that carries an option value (anything
    /// but 28) makes that value the renderer's Value when tapped. FormulaResults holds the
    /// results of the field's formulas by element name, which the drawing applies.
    /// </summary>
    public class SVGRenderer : View
    {
        public delegate void ClickEventHandler(SvgElement element);

        /// <summary>
        /// Raised when an element is tapped, after Value has been taken from it.
        /// </summary>
        public event ClickEventHandler OnClick;

        /// <summary>
        /// Asks the platform to draw again, e.g. after element colours or formula results changed.
        /// </summary>
        public event EventHandler OnRedraw;

        public static readonly BindableProperty DefinitionProperty =
            BindableProperty.Create(nameof(Definition), typeof(IEnumerable<SvgElement>), typeof(SVGRenderer), new SvgElement[0], BindingMode.OneWay);

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(SVGRenderer), new Size(0, 0), BindingMode.OneWay,
                propertyChanged: (b, o, n) => ((SVGRenderer)b).InvalidateMeasure());

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(SvgAspect), typeof(SVGRenderer), SvgAspect.AspectFit, BindingMode.OneWay);

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(int), typeof(SVGRenderer), FP.UnknownId, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SVGRenderer)b).Redraw());

        public static readonly BindableProperty IsCustomProperty =
            BindableProperty.Create(nameof(IsCustom), typeof(bool), typeof(SVGRenderer), false, BindingMode.OneWay);

        public IEnumerable<SvgElement> Definition
        {
            get { return (IEnumerable<SvgElement>)GetValue(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }

        /// <summary>
        /// The size the elements were drawn for.
        /// </summary>
        public Size Size
        {
            get { return (Size)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        public SvgAspect Aspect
        {
            get { return (SvgAspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        /// <summary>
        /// The option value of the last tapped element that has one; 28 while none is chosen.
        /// </summary>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Set by views that build their own Definition in code rather than from a layout field.
        /// </summary>
        public bool IsCustom
        {
            get { return (bool)GetValue(IsCustomProperty); }
            set { SetValue(IsCustomProperty, value); }
        }

        public Dictionary<string, Dictionary<FormulaType, FormulaResult>> FormulaResults { get; set; } = new Dictionary<string, Dictionary<FormulaType, FormulaResult>>();

        public void Redraw()
        {
            OnRedraw?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by the platform when an element is tapped.
        /// </summary>
        public void Click(SvgElement element)
        {
            if (element.Value != FP.UnknownId)
            {
                Value = element.Value;
            }
            OnClick?.Invoke(element);
            Redraw();
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size);
        }
    }
}
