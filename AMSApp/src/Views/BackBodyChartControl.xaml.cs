/*
 * Shows a tappable back-of-body chart built from SVG body segments and colours each region by
 * selection, hover and recorded injuries. The constructor renders the segments, then
 * InitializeStart looks up one or more elements per region by their "area~side" tag into 35
 * parallel index slots, paints every region with the clear brush and repaints the injured ones. A
 * click resolves the tapped element back to its slot index, sets SelectedValue and recolours the
 * other regions. SetSelected, HoverBodyParts and LeaveBodyParts recolour regions from outside, and
 * each of them depends on InitializeStart having filled the slot arrays first.
 */
using AMSApp.Helpers;
using AMSApp.Renderers;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.AMS.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using System.Globalization;

namespace AMSApp.Views
{ 
    public partial class BackBodyChartControl : ContentView  
    {
        /// <summary>
        /// Jagged array indexed by slot number; each slot holds the SVG elements painted together
        /// for one region, and a slot may hold none.
        /// </summary>
        SvgElement[][] _bodyParts;
        /// <summary>
        /// Parallel to _bodyParts: the BodyArea of each slot, used to match injuries, selections
        /// and clicks back to a slot.
        /// </summary>
        BodyArea[] _bodyPartEnumMappings;
        /// <summary>
        /// Parallel to _bodyParts: the side of each slot, already forced to Unknown by SetMapping
        /// for areas that have no laterality.
        /// </summary>
        FenlaNor.AMS.Core.CodeId_InjuryLaterality[] _bodyPartLateralities;
        /// <summary>
        /// Parallel to _bodyPartToolTips' slots: display text built by Common.BodyPartToString from
        /// the slot's area and stored side.
        /// </summary>
        string[] _bodyPartToolTips;
        Color _clearBrush;
        Color _hoverClearBrush;
        Color _hoverSelectedBrush;
        Color _injuredSelectedBrush;
        Color _injuredNotSelectedBrush;
        /// <summary>
        /// Injuries that drive region colouring and tooltip grids; the constructor passes an empty
        /// array, so nothing is painted as injured until InitializeStart is called again.
        /// </summary>
        BodyChartInjury[] _injurys;
        /// <summary>
        /// Keyed by injury code; Category1 of each entry is read as the int value of a BodyArea,
        /// which is how an injury is tied to a region.
        /// </summary>
        Dictionary<int, BodyChartInjuryCode> _injuryCodes;

        /// <summary>
        /// Keys in the "area~side" form that GetTag and InitInjuryRegions build from enum ints; a
        /// key present here makes an injured region use the selected injury brush.
        /// </summary>
        string[] _selectedBodyPartLateralities;
        /// <summary>
        /// Two-way bindable; every change of value runs OnSelectedValueChanged, which turns a null
        /// value into a cleared chart and anything else into a selection.
        /// </summary>
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create("SelectedValue", typeof(BodyAreaWithLaterality), typeof(BackBodyChartControl), null, BindingMode.TwoWay, propertyChanged: OnSelectedValueChanged);

        /// <summary>
        /// Static callback for the bindable property, so it recovers the control instance from the
        /// bindable object before acting on it.
        /// </summary>
        private static void OnSelectedValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (BackBodyChartControl)bindable;
            var value = newValue as BodyAreaWithLaterality;
            if (value == null)
            {
                control.ClearSelectedElements();
            }
            else
            {
                // Areas selected with Left or Right select only the slot with that side; any other
                // side selects every slot of the area (see SelectBodyPartByLaterality).
                control.SelectBodyPartByLaterality(value.BodyArea, value.Laterality);
            }
        }
        /// <summary>
        /// Slot index of the current selection, or -1 when nothing is selected; hover and leave
        /// handling skip this slot so its colour is kept.
        /// </summary>
        int _selectedIndex;
        /// <summary>
        /// When true, LoadToolTips returns at once and builds no injury tooltip grids.
        /// </summary>
        bool _isBodyChartSelection;

        /// <summary>
        /// OneWayToSource: the control hands the command it creates in the constructor out to the
        /// bound source, which can then clear the selection.
        /// </summary>
        public static readonly BindableProperty ClearCommandProperty =
           BindableProperty.Create("ClearCommand", typeof(Command), typeof(BackBodyChartControl), null, BindingMode.OneWayToSource);

        public static readonly BindableProperty HighlightOppositeBodyPartCommandProperty =
         BindableProperty.Create("HighlightOppositeBodyPartCommand", typeof(Command), typeof(FrontBodyChartControl), null, BindingMode.TwoWay);

        /// <summary>
        /// Renders the back segments at a fixed 300 by 573 size, publishes the clear command and
        /// initialises with default brushes, no injuries and selection mode on.
        /// </summary>
        public BackBodyChartControl()
        {
            // Must run before the renderer is used, because SVGRenderer is created by the XAML.
            InitializeComponent();
            // Definition has to be set before InitializeStart, because InitBodyAreas looks up
            // every region by name inside it.
            SVGRenderer.Definition = new SvgElement[] { GetBackBodyMan() };
            SVGRenderer.Size = new Size(300, 573);

            ClearCommand = new Command<object>((o) =>
            {
                ClearSelectedElements();
            });
          
            // The clear brush here is the same RGBA value that ClearUnselectedElements writes back
            // after a click.
            InitializeStart(Color.FromRgba(255, 218, 185, 255), Color.Salmon, Color.Red, Color.Red, Color.Blue, new BodyChartInjury[] { }, new Dictionary<int, BodyChartInjuryCode>(), true);
     
        
        }

        /// <summary>
        /// Replaces brushes, injuries and codes and rebuilds the chart; the call order below
        /// matters, since every later step indexes the slot arrays that InitBodyAreas fills.
        /// </summary>
        public void InitializeStart(Color clearBrush, Color hoverClearBrush, Color hoverSelectedBrush, Color injuredSelectedBrush, Color injuredNotSelectedBrush, BodyChartInjury[] injurys, Dictionary<int, BodyChartInjuryCode> injuryCodes, bool isBodyChartSelection)
        {
            this.IsVisible = true;
            _clearBrush = clearBrush;
            _hoverClearBrush = hoverClearBrush;
            _hoverSelectedBrush = hoverSelectedBrush;
            _injuredSelectedBrush = injuredSelectedBrush;
            _injuredNotSelectedBrush = injuredNotSelectedBrush;
            _injurys = injurys;
            // Starts with no selected keys, so InitInjuryRegions paints every injured region with
            // the not-selected injury brush.
            _selectedBodyPartLateralities = new string[] { };
            _injuryCodes = injuryCodes;
            _isBodyChartSelection = isBodyChartSelection;
            // Set to -1 before ClearSelectedElements runs, so that call does nothing here;
            // InitColors does the clearing instead.
            _selectedIndex = -1;

            InitBodyAreas();

            // Paints every slot with the clear brush and black stroke; this must come before
            // InitInjuryRegions, which only repaints injured slots and would otherwise be
            // overwritten.
            InitColors();

            InitInjuryRegions();
            ClearSelectedElements();
            LoadToolTips(false);
            // Subscribes the click handler to the renderer.
            InitHandlers();
        }

        public ICommand ClearCommand
        {
            get
            {
                return (ICommand)GetValue(ClearCommandProperty);
            }
            set
            {
                SetValue(ClearCommandProperty, value);
            }
        }

        public ICommand HighlightOppositeBodyPartCommand
        {
            get
            {
                return (ICommand)GetValue(HighlightOppositeBodyPartCommandProperty);
            }
            set
            {
                SetValue(HighlightOppositeBodyPartCommandProperty, value);
            }
        }
    

        public BodyAreaWithLaterality SelectedValue
        {
            get { return (BodyAreaWithLaterality)GetValue(SelectedValueProperty); }
            // SetValue alone already raises OnSelectedValueChanged when the value changes; the
            // selection or clear below then runs through this setter as well.
            set
            {
                this.SetValue(SelectedValueProperty, value);
                if (value == null)
                {
                    ClearSelectedElements();
                }
                else
                {
                    SelectBodyPartByLaterality(value.BodyArea, value.Laterality);
                }
            }
        }

        /// <summary>
        /// Scans all 35 slots, so one call can select several slots; for example Shoulder with
        /// BiLateral matches slots 1 and 2 and leaves _selectedIndex at 2, the last one painted.
        /// </summary>
        public void SelectBodyPartByLaterality(BodyArea bodyPart, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality)
        {
            for (int x = 0; x < _bodyPartEnumMappings.Length; x++)
            {
                // For left and right only
                if (laterality == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left || laterality == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right)
                {
                    if (_bodyPartEnumMappings[x] == bodyPart && _bodyPartLateralities[x] == laterality)
                    {
                        SelectBodyParts(x, laterality, bodyPart);
                    }

                }
                else
                {
                    if (_bodyPartEnumMappings[x] == bodyPart)
                    {
                        SelectBodyParts(x, laterality, bodyPart);
                    }
                }
            }
        }

        /// <summary>
        /// Paints every element of the slot with the selected injury brush and records it as the
        /// selection; an index of 35 or more is ignored and leaves the selection unchanged.
        /// </summary>
        public void SelectBodyParts(int foundIndex, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality, BodyArea bodyArea)
        {
            if (foundIndex < _bodyPartEnumMappings.Length)
            {
                SetAllElementsFillAndStrokeByFoundIndex(_injuredSelectedBrush, Color.Black, foundIndex);
                _selectedIndex = foundIndex;
            }
        }
        /// <summary>
        /// Restores a slot to the clear brush unless it is the current selection, then reruns
        /// InitInjuryRegions so that an injured slot gets its injury colour back.
        /// </summary>
        public void LeaveBodyParts(int foundIndex, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality, BodyArea bodyArea)
        {
            if (_selectedIndex != foundIndex)
            {
                if (foundIndex < _bodyPartEnumMappings.Length)
                {
                    SetAllElementsFillAndStrokeByFoundIndex(_clearBrush, Color.Black, foundIndex);
                    InitInjuryRegions();
                }
            }
        }
        /// <summary>
        /// Hover and leave events pass the slot index together with its stored side and area, so
        /// handlers can call HoverBodyParts or LeaveBodyParts with that index.
        /// </summary>
        public delegate void HoverBodyPartEventHandler(object sender, TappedEventArgs e, int foundIndex, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality, BodyArea area);
        public event HoverBodyPartEventHandler HoverBodyPart;
        public delegate void LeaveBodyPartEventHandler(object sender, TappedEventArgs e, int foundIndex, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality, BodyArea area);
        public event LeaveBodyPartEventHandler LeaveBodyPart;


        /// <summary>
        /// Depth-first pre-order search of the element tree; returns the first element whose Name
        /// equals the tag, or null when there is none.
        /// </summary>
        public SvgElement FindByName(IEnumerable<SvgElement> elements, string name)
        {
            foreach (var element in elements)
            {
                if (element.Name == name)
                    return element;
                var res = FindByName(element.Children, name);

                if (res != null)
                    return res;
            }

            return null;
        }

        /// <summary>
        /// Builds the 35 slots from tags produced by GetTag, which are the same names that
        /// ToSvgElement gave the rendered paths.
        /// </summary>
        private void InitBodyAreas()
        {
            // Creates the arrays on the first call and keeps their length of 35 on later calls;
            // the slot count must match the highest SetMapping index plus one.
            Array.Resize(ref _bodyParts, 35);
            Array.Resize(ref _bodyPartEnumMappings, 35);
            Array.Resize(ref _bodyPartLateralities, 35);
            Array.Resize(ref _bodyPartToolTips, 35);

            // Each lookup yields one element, or null when no segment carries that tag.
            var headParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Head,FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral))
                 };
            var shoulderRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Shoulder,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var shoulderLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Shoulder,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var upperArmRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Upper_Arm,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var upperArmLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Upper_Arm,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var elbowRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Elbow,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var elbowLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Elbow,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var forearmRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Forearm,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var forearmLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Forearm,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var neckParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Neck,FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral))
                 };
            var handRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Wrist,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var handLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Wrist,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var hipRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Hip_and_Groin,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var hipLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Hip_and_Groin,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            // Empty slots still take up indices 14 to 16; painting loops skip them and no click
            // can resolve to them.
            var groinLeftParts = new SvgElement[] { };
            var groinBothParts = new SvgElement[] { };
            var groinRightParts = new SvgElement[] { };
            var thighRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thigh,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var thighLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thigh,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var kneeRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Knee,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var kneeLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Knee,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var lowerLegRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Lower_Leg,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var lowerLegLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Lower_Leg,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var footRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Foot,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var footLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Foot,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            // Empty slot 25: nothing is painted there and no click resolves to it.
            var chestParts = new SvgElement[] { };
            // The spine element is looked up with Unknown while its mapping below says BiLateral;
            // the spine is a thoracic spine area, which has sides, so the tag matches the spine
            // segment because SVGBodySegments gives that segment the Unknown side.
            var spineParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thoracic_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown))
                 };
            // Uses the same tag as buttocksParts, so both slots 27 and 34 hold the same element;
            // GetFoundIndex stops at the first match, so a click on it resolves to slot 27.
            var tailBoneParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Pelvis_Buttock,FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral))
                 };
            var upperBackLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thoracic_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var upperBackCentralParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thoracic_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable))
                 };
            var upperBackRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Thoracic_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var lowerBackLeftParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Lumbar_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left))
                 };
            var lowerBackCentralParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Lumbar_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable))
                 };
            var lowerBackRightParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Lumbar_Spine,FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right))
                 };
            var buttocksParts = new SvgElement[]{
                FindByName(SVGRenderer.Definition, GetTag(BodyArea.Pelvis_Buttock,FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral))
                 };

            // The areas are the injury code areas (BodyArea): the hand is charted as the wrist code,
            // the spine and upper back as thoracic spine, the lower back as lumbar spine, the tail
            // bone and buttocks as pelvis/buttock; a middle (Central) side is NotApplicable.
            // Index order here fixes the meaning of every stored foundIndex and _selectedIndex;
            // inserting or reordering entries shifts all of them.
            SetMapping(0, headParts, BodyArea.Head, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(1, shoulderRightParts, BodyArea.Shoulder, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(2, shoulderLeftParts, BodyArea.Shoulder, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(3, upperArmRightParts, BodyArea.Upper_Arm, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(4, upperArmLeftParts, BodyArea.Upper_Arm, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(5, elbowRightParts, BodyArea.Elbow, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(6, elbowLeftParts, BodyArea.Elbow, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(7, forearmRightParts, BodyArea.Forearm, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(8, forearmLeftParts, BodyArea.Forearm, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(9, neckParts, BodyArea.Neck, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(10, handRightParts, BodyArea.Wrist, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(11, handLeftParts, BodyArea.Wrist, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(12, hipRightParts, BodyArea.Hip_and_Groin, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(13, hipLeftParts, BodyArea.Hip_and_Groin, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(14, groinLeftParts, BodyArea.Hip_and_Groin, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(15, groinBothParts, BodyArea.Hip_and_Groin, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(16, groinRightParts, BodyArea.Hip_and_Groin, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(17, thighRightParts, BodyArea.Thigh, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(18, thighLeftParts, BodyArea.Thigh, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(19, kneeRightParts, BodyArea.Knee, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(20, kneeLeftParts, BodyArea.Knee, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(21, lowerLegRightParts, BodyArea.Lower_Leg, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(22, lowerLegLeftParts, BodyArea.Lower_Leg, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(23, footRightParts, BodyArea.Foot, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(24, footLeftParts, BodyArea.Foot, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(25, chestParts, BodyArea.Chest, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(26, spineParts, BodyArea.Thoracic_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(27, tailBoneParts, BodyArea.Pelvis_Buttock, FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
            SetMapping(28, upperBackLeftParts, BodyArea.Thoracic_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(29, upperBackCentralParts, BodyArea.Thoracic_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable);
            SetMapping(30, upperBackRightParts, BodyArea.Thoracic_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(31, lowerBackLeftParts, BodyArea.Lumbar_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left);
            SetMapping(32, lowerBackCentralParts, BodyArea.Lumbar_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable);
            SetMapping(33, lowerBackRightParts, BodyArea.Lumbar_Spine, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right);
            SetMapping(34, buttocksParts, BodyArea.Pelvis_Buttock, FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown);
        }

        /// <summary>
        /// Fills one slot across the four parallel arrays; forcing the side to Unknown for areas
        /// without laterality keeps the stored side in step with GetTag's naming rule.
        /// </summary>
        void SetMapping(int index, SvgElement[] bodyPart, BodyArea bodyArea, FenlaNor.AMS.Core.CodeId_InjuryLaterality laterality)
        {
            _bodyParts[index] = bodyPart;
            _bodyPartEnumMappings[index] = bodyArea;

            if (!Common.BodyAreaHasLaterality(bodyArea))
            {
                laterality = FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown;
            }
            _bodyPartLateralities[index] = laterality;
            // Tooltip text is built from the side after it has been forced, so areas without
            // laterality get their Unknown-side text.
            _bodyPartToolTips[index] = Common.BodyPartToString(bodyArea, laterality);

        }

        void InitColors()
        {
            SetAllElementsFillAndStroke(_clearBrush, Color.Black);
        }

        /// <summary>
        /// Looks up the slot of the element under the pointer and raises HoverBodyPart, skipping
        /// elements that belong to no slot and the current selection.
        /// </summary>
        void BodyPart_MouseEnter(object sender, TappedEventArgs e)
        {
            var foundIndex = GetFoundIndex((SvgElement)sender);

            if (foundIndex >= 0 && foundIndex != _selectedIndex)
            {
                if (HoverBodyPart != null)
                {
                    HoverBodyPart(sender, e, foundIndex, _bodyPartLateralities[foundIndex], _bodyPartEnumMappings[foundIndex]);
                }
            }
        }

        /// <summary>
        /// Raises LeaveBodyPart under the same conditions as BodyPart_MouseEnter.
        /// </summary>
        void BodyPart_MouseLeave(object sender, TappedEventArgs e)
        {
            var foundIndex = GetFoundIndex((SvgElement)sender);

            if (foundIndex >= 0 && foundIndex != _selectedIndex)
            {
                if (LeaveBodyPart != null)
                {
                    LeaveBodyPart(sender, e, foundIndex, _bodyPartLateralities[foundIndex], _bodyPartEnumMappings[foundIndex]);
                }
            }
        }

        void InitHandlers()
        {
            SVGRenderer.OnClick += SVGRenderer_OnClick;
        }

        /// <summary>
        /// Turns a tap into a selection: resolves the slot, sets SelectedValue, which paints the
        /// whole slot, then gives the tapped path its own fixed fill.
        /// </summary>
        void SVGRenderer_OnClick(SvgElement path)
        {
            var foundIndex = GetFoundIndex(path);
            if (foundIndex >= 0)
            {
                SelectedValue = new BodyAreaWithLaterality
                {
                    BodyArea = _bodyPartEnumMappings[foundIndex],
                    Laterality = _bodyPartLateralities[foundIndex]
                };
                // The hover fill is made transparent so hovering the selected path does not change
                // its look.
                path.Fill = ColorHelper.ColorFromString("#F88379");
                path.HoverFill = FPColor.Transparent;
                // Runs after the selection so every other slot, including a previously selected
                // one, goes back to the default fill and hover colour.
                ClearUnselectedElements(foundIndex);

            }

        }

        /// <summary>
        /// Resets the fill and hover fill of every element outside the given slot; strokes are left
        /// alone and no injury colouring is reapplied.
        /// </summary>
        public void ClearUnselectedElements(int foundIndex)
        {
            for (int i = 0; i < _bodyParts.Length; ++i)
            {
                for (int j = 0; j < _bodyParts[i].Length; ++j)
                {
                    if (foundIndex != i)
                    {
                        _bodyParts[i][j].Fill = ToArgb(Color.FromRgba(255, 218, 185, 255));
                        _bodyParts[i][j].HoverFill = ColorHelper.ColorFromString("#F88379");
                    }
                }
            }
        }

        /// <summary>
        /// Clears only when something is selected: every slot is painted with the clear brush,
        /// which also removes injury colours until InitInjuryRegions runs again.
        /// </summary>
        public void ClearSelectedElements()
        {
            if (_selectedIndex != -1)
            {
                SetAllElementsFillAndStroke(_clearBrush, Color.Black);
                _selectedIndex = -1;
            }
        }

        /// <summary>
        /// Linear scan by reference; returns the first slot that contains the element, or -1 when
        /// the element belongs to no slot.
        /// </summary>
        int GetFoundIndex(SvgElement path)
        {
            var foundIndex = -1;

            for (var i = 0; i < _bodyParts.Length; ++i)
            {
                for (var j = 0; j < _bodyParts[i].Length; ++j)
                {
                    if (_bodyParts[i][j] == path)
                    {
                        foundIndex = i;
                        break;
                    }
                }

                if (foundIndex != -1)
                {
                    break;
                }
            }
            return foundIndex;
        }

        /// <summary>
        /// Applies one fill and stroke to every element of every slot.
        /// </summary>
        void SetAllElementsFillAndStroke(Color fill, Color stroke)
        {
            for (var x = 0; x < _bodyParts.Length; x++)
            {
                SetAllElementsFillAndStrokeByFoundIndex(fill, stroke, x);
            }
        }

        /// <summary>
        /// Xamarin.Forms colour components are doubles from 0 to 1, so each is scaled to 0–255 and
        /// rounded by Convert.ToInt32; for example 218/255 scales back to 218.
        /// </summary>
        public static int ToArgb(Xamarin.Forms.Color color)
        {
            return ColorHelper.ColorFromArgb(
                Convert.ToInt32(color.A * 255),
                Convert.ToInt32(color.R * 255),
                Convert.ToInt32(color.G * 255),
                Convert.ToInt32(color.B * 255));
        }

        /// <summary>
        /// Slots of 35 or more are ignored; an empty slot changes nothing.
        /// </summary>
        void SetAllElementsFillAndStrokeByFoundIndex(Color fill, Color stroke, int foundIndex)
        {
            if (foundIndex < _bodyPartEnumMappings.Length)
            {
                for (var i = 0; i < _bodyParts[foundIndex].Length; ++i)
                {
                    _bodyParts[foundIndex][i].Fill = ToArgb(fill);
                    _bodyParts[foundIndex][i].Stroke = ToArgb(stroke);
                }
            }
        }

        void SetDropShadow(bool value)
        {
        }

        public void RemoveToolTips()
        {
            SetDropShadow(false);
        }

        /// <summary>
        /// Replaces the selected "area~side" keys and repaints injured slots; slots without a
        /// matching injury keep whatever colour they already had.
        /// </summary>
        public void SetSelected(string[] selectedBodyPartLateralities)
        {
            _selectedBodyPartLateralities = selectedBodyPartLateralities;

            InitInjuryRegions();
        }

        /// <summary>
        /// Reads the injury code's Category1 as the int value of a BodyArea; an unknown code gives
        /// -1 cast to BodyArea.
        /// </summary>
        BodyArea GetBodyAreaByInjuryCode(int injuryCode)
        {
            int val;
            if (_injuryCodes.ContainsKey(injuryCode))
            {
                val = _injuryCodes[injuryCode].Category1;
            }
            else
            {
                val = -1;
            }
            return (BodyArea)val;
        }

        /// <summary>
        /// Name of the injury code, or the code number as text when the code is not in
        /// _injuryCodes.
        /// </summary>
        string InjuryCodeText(int injuryCode)
        {
            string val;
            if (_injuryCodes.ContainsKey(injuryCode))
            {
                val = _injuryCodes[injuryCode].Name;
            }
            else
            {
                val = injuryCode.ToString();
            }
            return val;
        }

        /// <summary>
        /// Paints a slot in the hover brush for injured slots when any injury's code maps to the
        /// slot's area with a compatible side, otherwise in the plain hover brush.
        /// </summary>
        public void HoverBodyParts(int foundIndex)
        {
            if (foundIndex < _bodyPartEnumMappings.Length)
            {
                bool hoveringInjuredBodyPart = false;

                for (var x = 0; x < _injurys.Length; x++)
                {
                    bool lateralityMatches = false;
                    if (Common.BodyAreaHasLaterality(_bodyPartEnumMappings[foundIndex]))
                    {
                        // For sided areas an injury counts when its side equals the slot's side or
                        // is NotApplicable, BiLateral or Unknown; a Left injury therefore never
                        // matches a Right slot.
                        lateralityMatches = (_injurys[x].InjurySide == (int)_bodyPartLateralities[foundIndex] || _injurys[x].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable
                            || _injurys[x].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral
                            || _injurys[x].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown);
                    }
                    else
                    {
                        // Areas without laterality match any injury side.
                        lateralityMatches = true;
                    }

                    if (lateralityMatches)
                    {
                        if (_injuryCodes.ContainsKey(_injurys[x].InjuryCode))
                        {
                            // Injuries whose code is not in _injuryCodes are skipped; the loop
                            // stops at the first match.
                            if (_injuryCodes[_injurys[x].InjuryCode].Category1 == (int)_bodyPartEnumMappings[foundIndex])
                            {
                                hoveringInjuredBodyPart = true;
                            }

                            if (hoveringInjuredBodyPart)
                            {
                                break;
                            }
                        }
                    }
                }

                if (hoveringInjuredBodyPart)
                {
                    SetAllElementsFillAndStrokeByFoundIndex(_hoverSelectedBrush, Color.Black, foundIndex);
                }
                else
                {
                    SetAllElementsFillAndStrokeByFoundIndex(_hoverClearBrush, Color.Black, foundIndex);
                }
            }
        }

        /// <summary>
        /// For each slot, works out whether its key is among the selected keys, then paints it with
        /// one of the two injury brushes for every injury whose area and side match the slot.
        /// </summary>
        void InitInjuryRegions()
        {
            for (var x = 0; x < _bodyPartEnumMappings.Length; x++)
            {
                // Key in the same "area~side" form as GetTag: an area int of 5 with a side int of
                // 2 gives "5~2".
                string strLat = string.Format("{0}~{1}", (int)_bodyPartEnumMappings[x], (int)_bodyPartLateralities[x]);

                var indx = System.Array.IndexOf(_selectedBodyPartLateralities, strLat);
                bool hasLaterality = indx >= 0;
                // For sided areas a missing exact key falls back, in this order, to the area's
                // Unknown, BiLateral and NotApplicable keys; areas without laterality accept only
                // the exact key.
                if (Common.BodyAreaHasLaterality(_bodyPartEnumMappings[x]))
                {
                    if (!hasLaterality)
                    {
                        strLat = string.Format("{0}~{1}", (int)_bodyPartEnumMappings[x], (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown);

                        indx = System.Array.IndexOf(_selectedBodyPartLateralities, strLat);
                        hasLaterality = indx >= 0;
                    }

                    if (!hasLaterality)
                    {
                        strLat = string.Format("{0}~{1}", (int)_bodyPartEnumMappings[x], (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.BiLateral);
                        indx = System.Array.IndexOf(_selectedBodyPartLateralities, strLat);

                        hasLaterality = indx >= 0;
                    }

                    if (!hasLaterality)
                    {
                        strLat = string.Format("{0}~{1}", (int)_bodyPartEnumMappings[x], (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.NotApplicable);
                        indx = System.Array.IndexOf(_selectedBodyPartLateralities, strLat);

                        hasLaterality = indx >= 0;
                    }
                }

                for (var y = 0; y < _injurys.Length; y++)
                {
                    if (_bodyPartEnumMappings[x] == GetBodyAreaByInjuryCode(_injurys[y].InjuryCode))
                    {
                        bool isBodyLateralityMatch = false;
                        // Only a Left or Right injury on a Left or Right slot has to match sides;
                        // any other injury side matches every slot of the area, so a BiLateral
                        // knee injury paints both knee slots.
                        if (_injurys[y].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left
                            || _injurys[y].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right)
                        {
                            if (_bodyPartLateralities[x] == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left || _bodyPartLateralities[x] == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right)
                            {
                                if (_injurys[y].InjurySide == (int)_bodyPartLateralities[x])
                                {
                                    isBodyLateralityMatch = true;
                                }
                            }
                            else
                            {
                                isBodyLateralityMatch = true;
                            }
                        }
                        else
                        {
                            isBodyLateralityMatch = true;
                        }

                        if (isBodyLateralityMatch)
                        {
                            if (hasLaterality)
                            {
                                SetAllElementsFillAndStrokeByFoundIndex(_injuredSelectedBrush, Color.Black, x);
                            }
                            else
                            {
                                SetAllElementsFillAndStrokeByFoundIndex(_injuredNotSelectedBrush, Color.Black, x);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns immediately in selection mode; otherwise groups the injuries by area and builds
        /// a two-column grid of date and code text for each slot of an injured area.
        /// </summary>
        public void LoadToolTips(bool clear)
        {
            if (_isBodyChartSelection)
            {
                return;
            }
            else
            {
                SetDropShadow(true);

                // Each area's array grows by one element per injury, keeping the order the
                // injuries had in _injurys.
                var bcbcInjurys = new Dictionary<BodyArea, BodyChartInjury[]>();
                for (var x = 0; x < _injurys.Length; x++)
                {
                    var bodyArea = GetBodyAreaByInjuryCode(_injurys[x].InjuryCode);

                    if (bcbcInjurys.ContainsKey(bodyArea))
                    {
                        var a = bcbcInjurys[bodyArea];
                        Array.Resize(ref a, a.Length + 1);
                        a[a.Length - 1] = _injurys[x];
                        bcbcInjurys[bodyArea] = a;
                    }
                    else
                    {
                        bcbcInjurys.Add(bodyArea, new BodyChartInjury[] { _injurys[x] });
                    }
                }

                var showToolTips = false;
                foreach (var bodyArea in bcbcInjurys.Keys)
                {
                    for (var y = 0; y < _bodyPartEnumMappings.Length; y++)
                    {
                        if (_bodyPartEnumMappings[y] == bodyArea)
                        {
                            showToolTips = false;
                            var grd = new Grid();
                            // First column fits the date; the second is 250 wide, and its labels
                            // wrap by word.
                            var def = new ColumnDefinition { Width = GridLength.Auto };

                            grd.ColumnDefinitions.Add(def);

                            def = new ColumnDefinition { Width = new GridLength(250) };
                            grd.ColumnDefinitions.Add(def);

                            // One auto-height row is added per injury of the area, including
                            // injuries that are skipped below.
                            for (var a = 0; a < bcbcInjurys[bodyArea].Length; a++)
                            {
                                var hdef = new RowDefinition { Height = GridLength.Auto };

                                grd.RowDefinitions.Add(hdef);
                            }

                            int injuryCount = 0;
                            for (var z = 0; z < bcbcInjurys[bodyArea].Length; z++)
                            {
                                // && binds tighter than ||, so only a Right injury on a Left slot
                                // or a Left injury on a Right slot is skipped; injuries of any
                                // other side are listed on every slot of the area.
                                if (_bodyPartLateralities[y] == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left
                                    && bcbcInjurys[bodyArea][z].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right
                                    || _bodyPartLateralities[y] == FenlaNor.AMS.Core.CodeId_InjuryLaterality.Right
                                    && bcbcInjurys[bodyArea][z].InjurySide == (int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Left)
                                    continue;
                                // Dates use day, abbreviated month name and four-digit year, with
                                // the current culture's month names.
                                var _lbl = new FenlaNor.AMS.Xamarin.Forms.ExtendedLabel { Text = bcbcInjurys[bodyArea][z].InjuryDate.ToString("d-MMM-yyyy") };
                                // Row comes from injuryCount rather than z, so listed injuries
                                // stay in consecutive rows even after skipped ones.
                                _lbl.SetValue(Xamarin.Forms.Grid.RowProperty, injuryCount);
                                _lbl.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                                grd.Children.Add(_lbl);
                                var lbl2 = new FenlaNor.AMS.Xamarin.Forms.ExtendedLabel { Text = InjuryCodeText(bcbcInjurys[bodyArea][z].InjuryCode), LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap };
                                lbl2.SetValue(Xamarin.Forms.Grid.RowProperty, injuryCount);
                                lbl2.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                                grd.Children.Add(lbl2);

                                injuryCount++;
                                showToolTips = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a group root with one path child per back segment; GetFrontBodyMan does the same
        /// with the front segments.
        /// </summary>
        internal static SvgElement GetBackBodyMan()
        {
            var main = new SvgElement { Type = SvgElementType.Group };

            var map = SVGBodySegments.GetBodySegments_Back();

            main.Children = map.Select(x => ToSvgElement(x)).ToArray();

            return main;
        }

        internal static SvgElement GetFrontBodyMan()
        {
            var main = new SvgElement { Type = SvgElementType.Group };

            var map = SVGBodySegments.GetBodySegments_Front();

            main.Children = map.Select(x => ToSvgElement(x)).ToArray();

            return main;

        }

        /// <summary>
        /// Converts a segment into a positioned path whose Name is the GetTag tag, which is what
        /// FindByName later searches for.
        /// </summary>
        public static SvgElement ToSvgElement(BodySegment bodySegment)
        {

            var path = new SvgElement()
            {
                Type = SvgElementType.Path,
                Data = bodySegment.Path
            };

            var bd = bodySegment.BodyArea;

            var lat = bodySegment.Laterality;

            var name = GetTag(bd, lat);
            // Value stores the area's int; Text stores the enum member name.
            path.Value = (int)bodySegment.BodyArea;
            path.Name = name;
            // The segment's location is applied as a translation, so the path data is drawn
            // relative to that point.
            path.TranslateX = bodySegment.Location.X;
            path.TranslateY = bodySegment.Location.Y;
            path.Text = bodySegment.BodyArea.ToString();
            path.HoverFill = FenlaNor.AMS.App.ColorHelper.ColorFromString("#F88379");
            path.Stroke = FPColor.Black;
            path.StrokeWidth = 1;
            
            return path;
        }

        /// <summary>
        /// Tag is "area~side" using enum ints; areas without laterality always get the Unknown
        /// side, so any side passed for them gives the same tag.
        /// </summary>
        static string GetTag(FenlaNor.AMS.Core.BodyArea segment, FenlaNor.AMS.Core.CodeId_InjuryLaterality lat)
        {
            var bd = ((int)segment).ToString(CultureInfo.InvariantCulture);
            var lt = ((int)FenlaNor.AMS.Core.CodeId_InjuryLaterality.Unknown).ToString();
            if (Common.BodyAreaHasLaterality(segment))
            {
                lt = ((int)lat).ToString(CultureInfo.InvariantCulture);
            }
            return bd + "~" + lt;
        }

    }
}
