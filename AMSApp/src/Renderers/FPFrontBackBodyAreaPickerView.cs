/*
 * Shows a front and a back body picker side by side and keeps one shared selection across them. A
 * click on either side goes through its DoClick handler into the Soreness setter. The setter
 * selects the value on whichever side draws a matching segment, clears the other, and raises
 * SelectionChanged before Click is raised. OnSizeAllocated gives each picker half the width and
 * fits it to a 1:2 width-to-height box centred in its half.
 */
using Xamarin.Forms;
using FenlaNor.AMS.App;

namespace AMSApp.Renderers
{
    public class FPFrontBackBodyAreaPickerView : AbsoluteLayout
    {
        public delegate void TouchEventHandler(Soreness soreness);
        public event TouchEventHandler Click;
        public delegate void SelectedItemChanged(Soreness soreness);
        public event SelectedItemChanged SelectionChanged;

        public FPBodyAreaPickerView Front { get; set; }
        public FPBodyAreaPickerView Back { get; set; }
        /// <summary>
        /// Front takes precedence when both sides hold a selection, and the result is null when
        /// neither does.
        /// </summary>
        public Soreness Soreness
        {
            get
            {
                Soreness result = null;
                if(Front.SelectedItem != null)
                {
                    result = Front.SelectedItem;
                }
                else if(Back.SelectedItem != null)
                {
                    result = Back.SelectedItem;
                }
                return result;
            }
            // A value matching segments on both sides selects both, and one matching neither
            // clears both. SelectionChanged fires with the given value, including null, even when
            // nothing changed.
            set
            {
                if (value == null)
                {
                    Back.SelectedItem = null;
                    Front.SelectedItem = null;
                }
                else
                {
                    if (Back.HasSegment(value.BodyArea, value.Laterality))
                    {
                        Back.SelectedItem = value;
                    }
                    else
                    {
                        Back.SelectedItem = null;
                    }
                    if (Front.HasSegment(value.BodyArea, value.Laterality))
                    {
                        Front.SelectedItem = value;
                    }
                    else
                    {
                        Front.SelectedItem = null;
                    }
                }
                if (SelectionChanged != null)
                {
                    SelectionChanged(value);
                }
            }
        }
        /// <summary>
        /// Only pickers with no parent yet are added and wired for clicks. A picker already in
        /// another layout is neither moved nor subscribed.
        /// </summary>
        public FPFrontBackBodyAreaPickerView(FPBodyAreaPickerView front, FPBodyAreaPickerView back)
        {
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
                front.HorizontalOptions = LayoutOptions.CenterAndExpand;
                front.DoClick += HandleFontClick;
            }
            if (Back.Parent == null)
            {
                Children.Add(back);
                back.VerticalOptions = LayoutOptions.FillAndExpand;
                back.HorizontalOptions = LayoutOptions.CenterAndExpand;
                back.DoClick += HandleBackClick;
            }
        }
        /// <summary>
        /// Take Width 400, giving halves of 200. If the helper reports width as limiting, height
        /// becomes 400. Otherwise width becomes half the height, so Height 300 gives 150. Then x =
        /// (200 - 150) / 2 = 25 places Front, with Back at 225.
        /// </summary>
        protected override void OnSizeAllocated(double w, double h)
        {
            base.OnSizeAllocated(w, h);
            double width = (Width / 2);
            double fullWidth = (Width / 2);
            double outerHeight = Height;
            if (LayoutHelper.WidthIsLimitingFactor(1, 2, (int)width, (int)outerHeight))
            {
                outerHeight = (width * 2) / 1;
            }
            else
            {
                width = (outerHeight * 1) / 2;
            }

            // Switches both pickers to absolute bounds, replacing any proportional flags.
            AbsoluteLayout.SetLayoutFlags(Front, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutFlags(Back, AbsoluteLayoutFlags.None);
            double x = ((fullWidth - width) / 2);
            int y = 0;
            Rectangle frontRect = new Rectangle(x, y, width, outerHeight);
            x = x + fullWidth;
            Rectangle backRect = new Rectangle(x, y, width, outerHeight);
            AbsoluteLayout.SetLayoutBounds(Front, frontRect);
            AbsoluteLayout.SetLayoutBounds(Back, backRect);
        }
        /// <summary>
        /// Sets Soreness before raising Click, so Click listeners find both pickers already synced.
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
