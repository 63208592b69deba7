using System;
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

        // The patient's consultation 31 of the injury 50, its Notes (a Memo field) "Ice and rest", opened from their list.
        ConsultationDefaultViewModel OpenInjuryConsultation()
        {
            AddPatient();
            Add(new LayoutField { LayoutId = 20, FieldId = 202, Name = "Notes", ControlType = FPControlType.TextBox, ValueType = FPValueType.Memo, MedicalFieldType = (int)FenlaNor.AMS.Core.MedicalField.ConsultationField },
                new MedicalEvent { MedicalEventId = 50, PersonId = 8, InjuryDateTime = DateTime.Today, CreatorId = 7 },
                new Consultation { ConsultationId = 31, PersonId = 8, LayoutId = 20, Consultant = 7, CreatedBy = 7, DateConsulted = DateTime.Today, SecurityLevel = Level1, MedicalEventId = 50 },
                new ConsultationField { ConsultationId = 31, LayoutFieldId = 202, StringValue = "Ice and rest" });
            var consultations = OpenMedical(8);
            _app.Tap(consultations.SelectItemCommand, consultations.FlatItems.Single(x => x.Consultation.ConsultationId == 31));
            return _app.Current<ConsultationDefaultViewModel>();
        }

        // A consultation's follow-up (Add on its page) joins the injury of the consultation followed: a follow-up of
        // it, with no new injury, shown with it when opened. Once saved, the page returned to shows it, 2 of 2.
        [Fact]
        public void FollowUpOfAConsultationJoinsItsInjury()
        {
            _app.Tap(OpenInjuryConsultation().SelectedConsultationDetailsModel.FollowUpCommand);
            _app.Tap(_app.Current<WizardModel>().SaveCommand);
            _app.Answer();
            Consultation made = null;
            _app.WaitFor(() => (made = All(d => ConsultationOrm.FindAll(d.Orm)).SingleOrDefault(x => x.ConsultationId > 31)) != null && Queued(ConsultationMetadata.TableName, made.ConsultationId));
            Assert.Equal((50, (int)ConsultationType.Followup), (made.MedicalEventId, made.ConsultationType));
            Assert.Equal(50, All(d => MedicalEventOrm.FindAll(d.Orm)).Single().MedicalEventId);
            var page = _app.Current<ConsultationDefaultViewModel>();
            _app.WaitFor(() => page.ConsultationsByMedicalEventModel.Count == 2 && page.SelectedConsultationDetailsModel == page.ConsultationsByMedicalEventModel[1]);
            Assert.Contains("=== " + ConsultationListPageViewModel.GetTitle(Strings, 2, 2) + " ===", _app.Show());
            _app.Run(() => ((Xamarin.Forms.Page)_app.Front).Navigation.PopAsync());
            var consultations = _app.Current<ConsultationListPageViewModel>();
            _app.WaitFor(() => consultations.FlatItems.Any(x => x.Consultation.ConsultationId == made.ConsultationId));
            _app.Tap(consultations.SelectItemCommand, consultations.FlatItems.Single(x => x.Consultation.ConsultationId == made.ConsultationId));
            Assert.Equal(2, _app.Current<ConsultationDefaultViewModel>().ConsultationsByMedicalEventModel.Count);
        }

        // The consultation's Notes, a Memo field, show on its view page.
        [Fact]
        public void ConsultationsMemoShowsOnItsViewPage()
        {
            OpenInjuryConsultation();
            // The layout's table, as the host shows it: a row per field, its caption and value.
            _app.WaitFor(() => Descendants(_app.Front).OfType<Xamarin.Forms.TableView>().SelectMany(t => t.Root ?? new Xamarin.Forms.TableRoot()).SelectMany(x => x)
                .OfType<Xamarin.Forms.ViewCell>().Where(x => x.View != null).SelectMany(x => Descendants(x.View)).OfType<Xamarin.Forms.Label>().Any(x => x.Text == "Ice and rest"));
        }

        static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element e) =>
            new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Descendants));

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

        // The category tapped after the body area lists only that category's codes.
        [Fact]
        public void CategoryTappedListsOnlyItsCodes()
        {
            var field = new InjuryCodePicker
            {
                InjuryCodes = new[] { new InjuryCode { InjuryCodeId = 1, Name = "Hamstring strain", Category1 = 116, Category2 = 1 },
                    new InjuryCode { InjuryCodeId = 2, Name = "Thigh bruise", Category1 = 116, Category2 = 2 } },
                BodyRegions = new[] { new Code { CodeId = 116, Text = "Thigh" } },
                InjuryCategories = new[] { new Code { CodeId = 1, Text = "Muscle strain" }, new Code { CodeId = 2, Text = "Contusion" } }
            };
            _app.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = field }));
            _app.Run(() => field.Button.SendClicked());
            var injury = _app.Current<InjuryCodeViewModel>();
            try
            {
                _app.Command("tap " + _app.Number("Thigh (116~1)"));
                _app.Command("tap " + _app.Number("Muscle strain"));
                Assert.Equal(new[] { "Hamstring strain" }, injury.InjuryCodeItems.Select(x => x.Text));
            }
            finally
            {
                _app.Run(async () => { await Application.Current.MainPage.Navigation.PopModalAsync(); await Application.Current.MainPage.Navigation.PopModalAsync(); });
            }
        }
    }
}
