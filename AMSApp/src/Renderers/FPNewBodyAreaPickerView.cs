/*
 * Shows one body picker large and the other as a small figure in the top right corner, with a
 * Rotate button below it that swaps which one is large. The Soreness setter stores the selection
 * and pushes it to whichever picker draws a matching segment, clears the other, then raises
 * SelectionChanged. Clicks on either picker go through that setter before Click is raised. Redraw
 * computes all bounds from the current size and the focus flag, and runs on every size allocation
 * and rotate.
 */
using System;
using Xamarin.Forms;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Xamarin.Forms;

namespace AMSApp.Renderers
{
    public class FPNewBodyAreaPickerView : AbsoluteLayout
    {
        public delegate void TouchEventHandler(Soreness soreness);
        public event TouchEventHandler Click;
        public delegate void SelectedItemChanged(Soreness soreness);
        public event SelectedItemChanged SelectionChanged;

        /// <summary>
        /// Size of the collapsed picker. Together with _buttonSize it fixes where the small figure
        /// and the button sit.
        /// </summary>
        private static Size _smallBodyManSize = new Size(40, 80);
        private static Size _buttonSize = new Size(80, 40);

        /// <summary>
        /// Kept apart from the pickers, so the getter returns the last value set even when neither
        /// picker has a matching segment.
        /// </summary>
        private Soreness _soreness;
        public Soreness Soreness
        {
            get
            {
                return _soreness;
            }
            set
            {
                _soreness = value;
                if(_soreness == null)
                {
                    Back.SelectedItem = null;
                    Front.SelectedItem = null;
                }
                else
                {
                    if(Back.HasSegment(_soreness.BodyArea, _soreness.Laterality))
                    {
                        Back.SelectedItem = _soreness;
                    }
                    else
                    {
                        Back.SelectedItem = null;
                    }
                    if (Front.HasSegment(_soreness.BodyArea, _soreness.Laterality))
                    {
                        Front.SelectedItem = _soreness;
                    }
                    else
                    {
                        Front.SelectedItem = null;
                    }
                }
                if(SelectionChanged != null)
                {
                    SelectionChanged(_soreness);
                }
            }
        }

        private Button _rotateButton;
        public FPBodyAreaPickerView Front { get; set; }
        public FPBodyAreaPickerView Back { get; set; }

        /// <summary>
        /// True while Front is the large view, and each Rotate click flips it.
        /// </summary>
        private bool _isFrontFocused = true;
        public FPNewBodyAreaPickerView(FPBodyAreaPickerView front, FPBodyAreaPickerView back)
        {
            // Needs an IAMSStrings implementation registered with DependencyService, because its
            // Rotate text is read below.
            var strings = DependencyService.Get<IAMSStrings>();
            _rotateButton = new FPButtonView();

            Front = front;
            Back = back;
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            if (Front.Parent == null)
            {
                Children.Add(front);
                front.VerticalOptions = LayoutOptions.FillAndExpand;
                front.HorizontalOptions = LayoutOptions.FillAndExpand;
                front.DoClick += HandleFontClick;
            }
            if (Back.Parent == null)
            {
                Children.Add(back);
                back.VerticalOptions = LayoutOptions.FillAndExpand;
                back.HorizontalOptions = LayoutOptions.FillAndExpand;
                back.DoClick += HandleBackClick;
            }

            _rotateButton.TextColor = global::Xamarin.Forms.Color.Black;
            _rotateButton.BackgroundColor = global::Xamarin.Forms.Color.White;
            _rotateButton.Text = strings.Rotate;
            _rotateButton.Clicked += _rotateButton_Clicked;
            Children.Add(_rotateButton);
        }

        /// <summary>
        /// Recomputes bounds for the new focus, then invalidates layout so the swap shows without a
        /// size change.
        /// </summary>
        private void _rotateButton_Clicked(object sender, EventArgs e)
        {
            _isFrontFocused = !_isFrontFocused;
            Redraw();
            this.InvalidateLayout();
        }

        protected override void OnSizeAllocated(double w, double h)
        {
            base.OnSizeAllocated(w, h);
            Redraw();
        }

        /// <summary>
        /// The local height is half the container width, which is its horizontal centre. Take Width
        /// 400 and Height 600. If width is limiting, the focus view is 400 by 800 at x = 0.
        /// Otherwise it is 300 by 600 at x = 200 - 150 = 50.
        /// </summary>
        private void Redraw()
        {
            double width = Width;
            double height = (Width / 2);
            double outerHeight = Height;
            if (LayoutHelper.WidthIsLimitingFactor(1, 2, (int)width, (int)outerHeight))
            {
                outerHeight = (width * 2) / 1;
            }
            else
            {
                width = (outerHeight * 1) / 2;
            }
            AbsoluteLayout.SetLayoutFlags(_rotateButton, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutFlags(Front, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutFlags(Back, AbsoluteLayoutFlags.None);
            double x = height - (width / 2);
            int y = 0;
            Rectangle focusRectangle = new Rectangle(x, y, width, outerHeight);
            // The small figure's x is Width - 20 - 40. That centres its 40 width over the 80-wide
            // button at Width - 80, which sits just below it at y 80.
            Rectangle collapsedRectangle = new Rectangle(Width - (_smallBodyManSize.Width / 2) - (_buttonSize.Width / 2), y, _smallBodyManSize.Width, _smallBodyManSize.Height);
            if (_isFrontFocused)
            {
                AbsoluteLayout.SetLayoutBounds(Front, focusRectangle);
                AbsoluteLayout.SetLayoutBounds(Back, collapsedRectangle);
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(Front, collapsedRectangle);
                AbsoluteLayout.SetLayoutBounds(Back, focusRectangle); ;
            }
            AbsoluteLayout.SetLayoutBounds(_rotateButton, new Rectangle(Width - _buttonSize.Width, _smallBodyManSize.Height, _buttonSize.Width, _buttonSize.Height));
        }


        /// <summary>
        /// Sets Soreness before raising Click, so listeners find both pickers already updated.
        /// </summary>
        private void HandleFontClick(Soreness soreness)
        {
            Soreness = soreness;
            if (Click != null)
            {
                Click(soreness);
            }
        }
        private void HandleBackClick(Soreness soreness)
        {
            Soreness = soreness;
            if (Click != null)
            {
                Click(soreness);
            }
        }
    }
}
