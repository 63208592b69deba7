using System.Linq;
using AMSApp.ViewModels;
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
    }
}
