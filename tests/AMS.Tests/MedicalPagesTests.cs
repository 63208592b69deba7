using System.Collections.Generic;
using System.Linq;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using AMSApp.Views;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using Xamarin.Forms;
using Xunit;

namespace AMS.Tests
{
    /// <summary>
    /// The medical pages as a phone shows them (the shared setup is ScheduleAndMedicalTests').
    /// </summary>
    public sealed partial class ScheduleAndMedicalTests
    {
        // Medical → person on a phone: the consultation row selected in the phone's list opens that consultation.
        [Fact]
        public void ConsultationRowSelectedInThePhoneListOpensIt()
        {
            AddPatient();
            var consultations = OpenMedical(8);
            Xamarin.Forms.CollectionView rows = null;
            _app.WaitFor(() => (rows = _app.Front?.FindByName("CollectionView2") as Xamarin.Forms.CollectionView) != null);
            _app.Run(() => rows.SelectedItem = consultations.FlatItems.Single());
            var opened = _app.Current<ConsultationDefaultViewModel>();
            Assert.Same(opened.ConsultationsByMedicalEventModel.Single(), opened.SelectedConsultationDetailsModel);
        }

        // The injury code page's body charts as the host shows them: the left thigh tapped lists its category, the category
        // its codes, and OK puts the code chosen in the consultation's injury field.
        [Fact]
        public void BodyChartTapListsTheAreasCodesAndOKPutsOneInTheField()
        {
            var codes = new List<ListControlValue> { new ListControlValue { Value = 28, Text = "" }, new ListControlValue { Value = 1, Text = "Hamstring strain" } };
            var field = new InjuryCodePicker
            {
                InjuryCodes = new[] { new InjuryCode { InjuryCodeId = 1, Name = "Hamstring strain", Category1 = 116, Category2 = 1 } },
                BodyRegions = new[] { new Code { CodeId = 116, Text = "Thigh" } },
                InjuryCategories = new[] { new Code { CodeId = 1, Text = "Muscle strain" } }
            };
            _app.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = field }));
            _app.Run(() => field.Picker.ItemsSource = codes);
            _app.Run(() => field.Button.SendClicked());
            _app.WaitFor(() => _app.Front is InjuryCodePage);
            try
            {
                _app.Command("tap " + _app.Number("Thigh (116~1)"));
                _app.Command("tap " + _app.Number("Muscle strain"));
                _app.Command("tap " + _app.Number("Hamstring strain"));
                _app.Command("tap " + _app.Number("(OK)"));
                _app.WaitFor(() => field.Picker.SelectedItem == codes[1] && !(_app.Front is InjuryCodePage));
            }
            finally
            {
                _app.Run(() => Application.Current.MainPage.Navigation.PopModalAsync());
            }
        }
    }
}
