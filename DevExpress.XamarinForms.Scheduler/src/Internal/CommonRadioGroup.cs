/*
 * Turns the user's choice of how a recurrence ends into a value on the view model. Each radio
 * selection handler sets EndAfterType on the bound RecurrenceEndingViewModel, and so does focusing
 * the count or date editor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Scheduler.Internal;
using Xamarin.Forms.Internals;

namespace DevExpress.XamarinForms.Scheduler.Internal
{
    public partial class CommonRadioGroup : StackLayout
    {
        /// <summary>
        /// This is a hard cast, so a BindingContext of another type throws InvalidCastException. A
        /// null context makes every handler throw when it assigns.
        /// </summary>
        public RecurrenceEndingViewModel ViewModel => (RecurrenceEndingViewModel)this.BindingContext;

        public CommonRadioGroup()
        {
            InitializeComponent();
        }

        void OnNeverSelected(object sender, EventArgs args)
        {
            ViewModel.EndAfterType = RecurrenceRange.NoEndDate;
        }

        void OnEndByOccurrenceSelected(object sender, EventArgs e)
        {
            ViewModel.EndAfterType = RecurrenceRange.OccurrenceCount;
        }

        void OnEndByDateSelected(object sender, EventArgs e)
        {
            ViewModel.EndAfterType = RecurrenceRange.EndByDate;
        }

        /// <summary>
        /// Focusing the count editor also switches the mode, so typing a count selects that option.
        /// </summary>
        void OccurrenceCountEditFocused(object sender, FocusEventArgs e)
        {
            ViewModel.EndAfterType = RecurrenceRange.OccurrenceCount;
        }

        /// <summary>
        /// Focusing the end-date editor likewise selects EndByDate.
        /// </summary>
        void EndByDateEditFocused(object sender, FocusEventArgs e)
        {
            ViewModel.EndAfterType = RecurrenceRange.EndByDate;
        }

        void OnEndDateSelected(object sender, EventArgs args)
        {
        }
    }
}
