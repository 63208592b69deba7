/*
 * Draws a fixed vector figure in an SVG renderer and forwards taps on it to a bindable command.
 * The constructor builds the element tree from GetMedicalBoxBodyChart, sets the render size, then
 * calls InitializeStart, which stores the code map, resets the selection to -1 and subscribes the
 * click handler. The handler executes ItemClickCommand with a null parameter, or does nothing when
 * no command is bound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using AMSApp.Renderers;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalBoxBodyChartControl : ContentView
    {
        /// <summary>
        /// -1 means no element is selected; InitializeStart and ClearSelectedElements set that
        /// value.
        /// </summary>
        private int _selectedIndex;

		private Dictionary<int, BodyChartInjuryCode> _injuryCodes;
        /// <summary>
        /// Backed by ItemClickCommandProperty so it can be bound from XAML.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get => (ICommand)GetValue(ItemClickCommandProperty);
            set => SetValue(ItemClickCommandProperty, value);
        }
        public void ClearSelectedElements()
        {
            if (_selectedIndex != -1)
            {
                _selectedIndex = -1;
            }
        }

        public MedicalBoxBodyChartControl()
        {
            var injuryCodes = new Dictionary<int, BodyChartInjuryCode>();
            InitializeComponent();
            // The renderer takes an array of root elements; here it holds a single group.
            SVGRenderer.Definition = new SvgElement[] { GetMedicalBoxBodyChart()};
            SVGRenderer.Size = new Size(90, 90);
            InitializeStart(injuryCodes);
        }

        /// <summary>
        /// Replaces the stored injury-code map and resets the selection; the constructor passes an
        /// empty map.
        /// </summary>
        public void InitializeStart(Dictionary<int, BodyChartInjuryCode> injuryCodes)
        {
            _injuryCodes = injuryCodes;
            _selectedIndex = -1;

            InitInjuryRegions();
            InitHandlers();
        }

        private void InitInjuryRegions()
        {

        }

        private void InitHandlers()
        {
            SVGRenderer.OnClick += SVGRenderer_OnClick;
        }

        /// <summary>
        /// The clicked element is not passed on, so the command always receives null.
        /// </summary>
        private void SVGRenderer_OnClick(SvgElement path)
        {
            ItemClickCommand?.Execute(null);
        }
        public void SelectBodyParts(BodyArea[] bodyAreas)
        {


        }

        /// <summary>
        /// Builds a group of two paths drawn in order, so the second paints over the first.
        /// </summary>
        internal static SvgElement GetMedicalBoxBodyChart()
        {
            SvgElement g1Element = new SvgElement() { Type = SvgElementType.Group };
            SvgElement bodyPathElement = new SvgElement();
            bodyPathElement.Type = SvgElementType.Path;
            // A 56 by 56 square starting at the origin.
            bodyPathElement.Data = "M0,0 L0,56 L56,56 L56,0 L0,0 z";
            bodyPathElement.StrokeWidth = 2;
            bodyPathElement.Fill = ColorHelper.ColorFromString("#ffffff");
            bodyPathElement.Stroke = ColorHelper.ColorFromString("#000000");

            SvgElement secondPathElement = new SvgElement();
            secondPathElement.Type = SvgElementType.Path;
            // A cross 48 units wide and tall; shifted by 4 on both axes, it sits centred in the
            // square, since 4 + 48 + 4 = 56.
            secondPathElement.Data = "M16,0 L32,0 L32,16 L48,16 L48,32 L32,32 L32,48 L16,48 L16,32 L0,32 L0,16 L16,16 z";
            secondPathElement.Fill = ColorHelper.ColorFromString("#ff0000");
            secondPathElement.StrokeWidth = 1;
            secondPathElement.Stroke = ColorHelper.ColorFromString("#000000");
            secondPathElement.TranslateX = 4;
            secondPathElement.TranslateY = 4;

            g1Element.Children = new SvgElement[2];
            g1Element.Children[0] = bodyPathElement;
            g1Element.Children[1] = secondPathElement;

            return g1Element;
        }


        /// <summary>
        /// One-way binding with a null default, so ItemClickCommand stays null until a command is
        /// set.
        /// </summary>
        public static readonly BindableProperty ItemClickCommandProperty = BindableProperty.Create(nameof(ItemClickCommand), typeof(Command), typeof(MedicalBoxBodyChartControl), null, BindingMode.OneWay);
    }
}
