/*
 * Draws a front or back body outline as SVG paths and lets the user pick one segment of it. Draw
 * builds one SvgElement per BodySegment through ToSVGPaths and BodySegmentToSVGPath, colouring the
 * segment that matches SelectedItem, and records each element in _dict. A click on an element is
 * looked up in that map. Clicking the selected segment clears SelectedItem, clicking another makes
 * a new Soreness, and DoClick then reports the value. Changes to BodySide or SelectedItem both
 * lead back to Draw, so the map holds the elements of the latest ToSVGPaths call.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;

namespace AMSApp.Renderers
{
    public class FPBodyAreaPickerView : SVGRenderer
    {
        /// <summary>
        /// Maps each element from the latest ToSVGPaths call back to its segment. It is cleared and
        /// refilled on every call, so clicks and HasSegment only see the most recent drawing.
        /// </summary>
        Dictionary<SvgElement, BodySegment> _dict;

        public static readonly BindableProperty BodySideProperty =
            BindableProperty.Create("BodySide", typeof(AMSApp.Renderers.BodySide), typeof(FPBodyAreaPickerView), AMSApp.Renderers.BodySide.None, BindingMode.TwoWay);
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(Soreness), typeof(FPBodyAreaPickerView), default(Soreness), BindingMode.TwoWay, null, OnSelectedItemChanged);

        public event TouchEventHandler DoClick;
        public delegate void TouchEventHandler(Soreness soreness);

        /// <summary>
        /// Redraws so the fill colour of the new selection shows.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FPBodyAreaPickerView).Draw();
        }
        /// <summary>
        /// Assigns first and then notifies, so DoClick listeners read the updated SelectedItem. The
        /// value is null when a segment was deselected.
        /// </summary>
        private void SetSelectedItem(Soreness value)
        {
            SelectedItem = value;
            if (DoClick != null)
            {
                DoClick(value);
            }
        }
        public Soreness SelectedItem
        {
            get { return (Soreness)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public AMSApp.Renderers.BodySide BodySide
        {
            get { return (AMSApp.Renderers.BodySide)GetValue(BodySideProperty); }
            set { SetValue(BodySideProperty, value); }
        }
        /// <summary>
        /// _dict must exist before BodySide is set, because a side other than the default None
        /// raises a property change that runs Draw and fills the map. The two sizes differ only in
        /// height.
        /// </summary>
        public FPBodyAreaPickerView(AMSApp.Renderers.BodySide side)
        {
            IsCustom = true;
            _dict = new Dictionary<SvgElement, BodySegment>();
            BodySide = side;
            Size = side == AMSApp.Renderers.BodySide.Front ? new Size(250, 495) : new Size(250, 515);
            OnClick += FPBodyAreaPickerView_OnClick;
        }
        /// <summary>
        /// This is a linear scan over the drawn segments. Before any drawing the map is empty and
        /// this returns false.
        /// </summary>
        public bool HasSegment(BodyArea area, CodeId_InjuryLaterality laterality)
        {
            bool result = false;
            foreach(var item in _dict)
            {
                if(item.Value.BodyArea == area && item.Value.Laterality == laterality)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Clicks on elements not in the map are ignored. Segments match on area and laterality.
        /// With segment A selected, clicking A clears the selection and clicking B selects B.
        /// </summary>
        private void FPBodyAreaPickerView_OnClick(SvgElement path)
        {
            BodySegment bodySegment;
            if (_dict.TryGetValue(path, out bodySegment))
            {
                if (IsSelected(bodySegment.BodyArea, bodySegment.Laterality, SelectedItem))
                {
                    SetSelectedItem(null);
                }
                else
                {
                    SetSelectedItem(new Soreness { BodyArea = bodySegment.BodyArea, Laterality = bodySegment.Laterality });
                }
            }
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if(propertyName == BodySideProperty.PropertyName)
            {
                Draw();
            }
            if(propertyName == SelectedItemProperty.PropertyName)
            {
                Draw();
            }
        }
        /// <summary>
        /// The default branch does not call ToSVGPaths, so _dict keeps the entries from an earlier
        /// Front or Back drawing.
        /// </summary>
        private void Draw()
        {
            switch (BodySide)
            {
                case AMSApp.Renderers.BodySide.Front:
                    var frontSegments = SVGBodySegments.GetBodySegments_Front();
                    Definition = ToSVGPaths(frontSegments, SelectedItem);
                    break;
                case AMSApp.Renderers.BodySide.Back:
                    var backSegments = SVGBodySegments.GetBodySegments_Back();
                    Definition = ToSVGPaths(backSegments, SelectedItem);
                    break;
                default:
                    Definition = new List<SvgElement>();
                    break;
            }
            return;
        }
        /// <summary>
        /// A null soreness matches nothing, and both area and laterality must be equal.
        /// </summary>
        public static bool IsSelected(BodyArea area, CodeId_InjuryLaterality laterality, Soreness soreness)
        {
            return (soreness != null && soreness.BodyArea == area && soreness.Laterality == laterality);
        }
        public static int GetColor(BodySegment bodySegment, Soreness selectedItem)
        {
            if (IsSelected(bodySegment.BodyArea, bodySegment.Laterality, selectedItem)) 
                return FPColor.Red;

            return FPColor.White;
        }
        /// <summary>
        /// Clears the map first so elements from an earlier drawing no longer resolve to segments.
        /// </summary>
        public IEnumerable<SvgElement> ToSVGPaths(IEnumerable<BodySegment> bodySegments, Soreness selectedItem)
        {
            _dict.Clear();
            List<SvgElement> list = new List<SvgElement>();
            foreach (BodySegment bodySegment in bodySegments)
            {
                SvgElement path = BodySegmentToSVGPath(bodySegment, GetColor(bodySegment, selectedItem));
                _dict[path] = bodySegment;
                list.Add(path);
            }
            return list;
        }
        /// <summary>
        /// Location is truncated to int for the translation, so 12.7 becomes 12.
        /// </summary>
        public static SvgElement BodySegmentToSVGPath(BodySegment x, int color)
        {
            SvgElement svgPath = new SvgElement
            {
                TranslateX = (int)x.Location.X,
                TranslateY = (int)x.Location.Y,
                Data = x.Path,
                Fill = color,
                StrokeWidth = 1,
                Type = SvgElementType.Path,
                Stroke = FPColor.Black,
            };
            return svgPath;
        }
    }
}
