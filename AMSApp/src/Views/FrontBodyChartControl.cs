using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AMSApp.Helpers;
using AMSApp.Renderers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using Xamarin.Forms;

namespace AMSApp.Views
{
    /// <summary>
    /// The front of the body chart (BackBodyChartControl is the back): one shape per body area and
    /// side. Tapping a shape makes its area and side the SelectedValue, shown in the selected colour
    /// with every other shape in the base colour; a SelectedValue set from outside is shown the same
    /// way (a value without a left or right side marks every side of its area), and ClearCommand,
    /// handed to the binding context, clears the marks.
    /// </summary>
    public class FrontBodyChartControl : ContentView
    {
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create("SelectedValue", typeof(BodyAreaWithLaterality), typeof(FrontBodyChartControl), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((FrontBodyChartControl)b).ShowSelection());

        public static readonly BindableProperty ClearCommandProperty =
            BindableProperty.Create("ClearCommand", typeof(Command), typeof(FrontBodyChartControl), null, BindingMode.OneWayToSource);

        private readonly int _clearFill = BackBodyChartControl.ToArgb(Color.FromRgba(255, 218, 185, 255));
        private readonly int _selectedFill = ColorHelper.ColorFromString("#F88379");
        private readonly Dictionary<SvgElement, BodySegment> _segments = new Dictionary<SvgElement, BodySegment>();
        private readonly SVGRenderer _renderer = new SVGRenderer();

        public FrontBodyChartControl()
        {
            foreach (var segment in SVGBodySegments.GetBodySegments_Front())
            {
                _segments.Add(BackBodyChartControl.ToSvgElement(segment), segment);
            }
            _renderer.Definition = new[] { new SvgElement { Type = SvgElementType.Group, Children = _segments.Keys.ToArray() } };
            _renderer.Size = new Size(300, 573);
            _renderer.OnClick += Renderer_OnClick;
            Content = _renderer;

            ClearCommand = new Command<object>(o => ClearSelectedElements());
            ShowSelection();
        }

        public BodyAreaWithLaterality SelectedValue
        {
            get { return (BodyAreaWithLaterality)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set { SetValue(ClearCommandProperty, value); }
        }

        /// <summary>
        /// A tap outside the chart's shapes is ignored.
        /// </summary>
        private void Renderer_OnClick(SvgElement path)
        {
            if (_segments.TryGetValue(path, out var segment))
            {
                SelectedValue = new BodyAreaWithLaterality { BodyArea = segment.BodyArea, Laterality = segment.Laterality };
            }
        }

        public void ClearSelectedElements()
        {
            foreach (var element in _segments.Keys)
            {
                element.Fill = _clearFill;
            }
        }

        private void ShowSelection()
        {
            var value = SelectedValue;
            foreach (var pair in _segments)
            {
                var selected = value != null && pair.Value.BodyArea == value.BodyArea
                    && (pair.Value.Laterality == value.Laterality
                        || (value.Laterality != CodeId_InjuryLaterality.Left && value.Laterality != CodeId_InjuryLaterality.Right));
                pair.Key.Fill = selected ? _selectedFill : _clearFill;
            }
        }
    }
}
