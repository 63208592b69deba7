/*
 * Exercises how entered layout values become stored values through the app's own code: splitting
 * values for wizard fields, the validators that turn typed values into assessment fields, reading
 * selected values from pickers, wizard pages built from seeded layouts, entity dictionary loading
 * and a person's profile values. Each instance signs in with its own LocalStore, seeds rows
 * through the ORM where needed, and drives view work through _app.Run, Tap, WaitFor and Answer. A
 * wizard field points at its source field by holding that field's FieldId in MedicalFieldType.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AMSApp;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using Xunit;

namespace AMS.Tests
{
    /// <summary>
    /// How a layout's entered values become stored values (wizard pages, memos, dropdowns, injury
    /// codes) and the profile layout's person values, through the app's own code.
    /// </summary>
    [Collection("App")]
    public sealed class LayoutValueRulesTests : IDisposable
    {
        /// <summary>
        /// Shared app context from the "App" collection; the views and dialogs of every check go
        /// through it.
        /// </summary>
        readonly AppTestContext _app;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own store.
        /// </summary>
        readonly LocalStore _store = new LocalStore();
        readonly DbAccessLayerContainer _c;

        public LayoutValueRulesTests(AppTestContext app)
        {
            _app = app;
            // Signs in once per test, against this instance's store.
            _c = app.SignIn(_store);
        }

        /// <summary>
        /// xUnit calls Dispose after each test, which releases that test's store.
        /// </summary>
        public void Dispose() => _store.Dispose();

        // A wizard field that fills one source field: a field without a second medical field type splits into that one value.
        [Fact]
        public void WizardFieldWithoutASecondMedicalFieldFillsOnlyItsSourceField()
        {
            // Both fields have FieldId 4 but sit on layouts 1 and 3; the wizard field's
            // MedicalFieldType of 4 names the source field.
            var source = new LayoutField { LayoutId = 1, FieldId = 4, ControlType = FPControlType.TextBox };
            var wizard = new LayoutField { LayoutId = 3, FieldId = 4, ControlType = FPControlType.TextBox };
            wizard.MedicalFieldType = 4;
            var values = LayoutHelper.GetSourceValuesForOneLayoutField(new[] { source }, wizard, new TypedValue { Type = FieldValueType.Int32, Int32Value = 3 });
            // The single value is tied to the source field object itself, hence Assert.Same.
            Assert.Same(source, values.Single().LayoutField);
        }

        // A memo keeps its text; a number over the field's maximum is refused with a message.
        [Fact]
        public void MemoTextIsKeptAndATooLargeNumberIsRefused()
        {
            var memo = new LayoutField { FieldId = 5, Name = "txtNotes", ControlType = FPControlType.TextBox, ValueType = FPValueType.Memo };
            // An empty error string means the value was accepted and written to field.
            string error = Validator.UpdateAssessmentField(new EntityDictionary(), out AssessmentField field, memo, new TypedValue { Type = FieldValueType.String, StringValue = "Slept well" }, CultureInfo.InvariantCulture);
            Assert.Equal("", error);
            Assert.Equal("Slept well", field.StringValue);

            var mood = new LayoutField { FieldId = 4, Name = "txtMood", ControlType = FPControlType.TextBox, ValueType = FPValueType.Integer, MinValue = 1, MaxValue = 5 };
            // "9" exceeds MaxValue 5, and the message names the field by its Name.
            error = Validator.UpdateAssessmentField(new EntityDictionary(), out field, mood, new TypedValue { Type = FieldValueType.String, StringValue = "9" }, CultureInfo.InvariantCulture);
            Assert.Equal("Invalid value for field txtMood (more than maximum)", error);
        }

        // A masked text field (a password) keeps the text entered, as a text box does; a date picker keeps the date entered.
        [Fact]
        public void MaskedTextFieldKeepsItsTextAndADatePickerItsDate()
        {
            var password = new LayoutField { FieldId = 6, Name = "txtPassword", ControlType = FPControlType.MaskedTextBox, ValueType = FPValueType.String };
            // The array has a slot for each value; the last argument to UpdateAssessmentField
            // picks which slot is written.
            var fields = new AssessmentField[2];
            Assert.Equal("", FenlaNor.AMS.AMSData.LayoutDataAccess.UpdateAssessmentField(new EntityDictionary(), new AssessmentLayoutValues(fields), password, "s3cret", CultureInfo.InvariantCulture, null, 0));
            // The masked box's text is stored unchanged in slot 0.
            Assert.Equal("s3cret", fields[0].StringValue);

            var date = new LayoutField { FieldId = 7, Name = "dtpInjury", ControlType = FPControlType.DatePicker, ValueType = FPValueType.Date };
            // Under the invariant culture, "2024-05-06" reads as 6 May 2024 and lands in slot 1.
            Assert.Equal("", FenlaNor.AMS.AMSData.LayoutDataAccess.UpdateAssessmentField(new EntityDictionary(), new AssessmentLayoutValues(fields), date, "2024-05-06", CultureInfo.InvariantCulture, null, 1));
            Assert.Equal(new DateTime(2024, 5, 6), fields[1].DateTimeValue);
        }

        // An injury code dropdown stores the code's id; a code the dictionary lacks is an error.
        [Fact]
        public void InjuryCodeDropdownStoresTheCodesId()
        {
            var dictionary = new EntityDictionary();
            // Only code id 1 is in the dictionary.
            dictionary.InjuryCodeDictionary.Add(1, new InjuryCodeDictionaryItem(1, "Hamstring strain", new InjuryCode { InjuryCodeId = 1, Name = "Hamstring strain" }));
            var ddl = new LayoutField { FieldId = 2, Name = "ddlInjury", ControlType = FPControlType.DropDownList, EntityType = EntityType.InjuryCode };
            Assert.Equal("", Validator.UpdateAssessmentField(dictionary, out AssessmentField field, ddl, new TypedValue { Type = FieldValueType.Int32, Int32Value = 1 }, CultureInfo.InvariantCulture));
            Assert.Equal(1, field.IntegerValue);
            // Id 5 is not in the dictionary, so a non-empty error comes back.
            Assert.NotEqual("", Validator.UpdateAssessmentField(dictionary, out field, ddl, new TypedValue { Type = FieldValueType.Int32, Int32Value = 5 }, CultureInfo.InvariantCulture));
        }

        // A layout dropdown and the injury code picker give their selected item's value as an Int32.
        [Fact]
        public void DropdownAndInjuryCodePickerGiveTheSelectedValue()
        {
            // The first item's value 28 differs from the selected item's 2, so reading the wrong
            // item would show.
            var items = new List<ListControlValue> { new ListControlValue { Value = 28, Text = "" }, new ListControlValue { Value = 2, Text = "Ankle sprain" } };
            TypedValue dropdown = null, injury = null;
            // The controls are created and read inside _app.Run, as all view work here is.
            _app.Run(() =>
            {
                var picker = new FPPickerView { ItemsSource = items, SelectedItem = items[1] };
                dropdown = LayoutBuilder.GetTypedValue(new LayoutField { ControlType = FPControlType.DropDownList }, picker);
                var injuryPicker = new InjuryCodePicker();
                // The injury code picker's items and selection are set on its inner Picker.
                injuryPicker.Picker.ItemsSource = items;
                injuryPicker.Picker.SelectedItem = items[1];
                injury = LayoutBuilder.GetTypedValue(new LayoutField { ControlType = FPControlType.InjuryCodePicker }, injuryPicker);
            });
            Assert.Equal((FieldValueType.Int32, 2), (dropdown.Type, dropdown.Int32Value));
            Assert.Equal((FieldValueType.Int32, 2), (injury.Type, injury.Int32Value));
        }

        // A wizard's number over the field's maximum is refused with the field's message, as a missing required value is; nothing is stored.
        [Fact]
        public void WizardShowsAValueTheFieldCantTakeAndStoresNothing()
        {
            using (var dal = _c.OpenDAL())
            {
                // Seeds person 7, an active assessment layout 1 whose mood field takes 1 to 5, and
                // a permission for role 3 in region 1 that lets the app add the layout.
                PersonOrm.AddNew(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee", IsActive = true }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 1, Name = "Wellness", LayoutType = (int)LayoutType.Assessment, IsActive = true, RegionId = 1, LayoutWidth = 300, LayoutHeight = 100 }, dal.Orm);
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 1, FieldId = 4, Name = "txtMood", ControlType = FPControlType.TextBox, ValueType = FPValueType.Integer, MinValue = 1, MaxValue = 5, Width = 100, Height = 30 }, dal.Orm);
                LayoutPermissionOrm.AddNew(new LayoutPermission { LayoutId = 1, RoleId = 3, RegionId = 1, Existence = true, CanAdd = true, CanViewIfAboutMe = true, CanAccessViaApp = true }, dal.Orm);
            }
            // The wizard is built for layout 1 and person 7.
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(_c, 1, (int)AssessmentDefaultShowMode.Unknown, new[] { 7 }, false)));
            _app.Run(() => Resolver.Resolve<AMSApp.Helpers.Interfaces.INavigationHelper>().PushAsync(wizard));
            _app.Current<WizardModel>();
            Xamarin.Forms.Entry entry = null;
            // The page's controls appear after it is pushed, so the check polls until exactly one
            // Entry exists; SingleOrDefault gives null while there is none.
            _app.WaitFor(() => (entry = Descendants(_app.Front).OfType<Xamarin.Forms.Entry>().SingleOrDefault()) != null);
            // Typing 9 and saving brings up an alert whose message comes from the field's maximum
            // check.
            _app.Run(() => entry.Text = "9");
            _app.Tap(wizard.SaveCommand);
            Assert.Equal("Invalid value for field txtMood (more than maximum)", _app.Answer().Message);
            using (var dal = _c.OpenDAL())
                Assert.Empty(AssessmentOrm.FindAll(dal.Orm));
        }

        // A view-only web link, which has no edit control, is left off the wizard's page as at full permission; the page still builds.
        [Fact]
        public void WizardLeavesOffAViewOnlyWebLink()
        {
            using (var dal = _c.OpenDAL())
            {
                PersonOrm.AddNew(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee", IsActive = true }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 1, Name = "Wellness", LayoutType = (int)LayoutType.Assessment, IsActive = true, RegionId = 1, LayoutWidth = 300, LayoutHeight = 100 }, dal.Orm);
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 1, FieldId = 4, Name = "txtMood", ControlType = FPControlType.TextBox, ValueType = FPValueType.Integer, Width = 100, Height = 30 }, dal.Orm);
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 1, FieldId = 6, Name = "lnkGuide", ControlType = FPControlType.WebLink, Width = 100, Height = 30 }, dal.Orm);
                // Field 6, the web link, gets view-only permission for the signed-in user's role.
                LayoutFieldRolePermissionOrm.AddNew(new LayoutFieldRolePermission { LayoutId = 1, LayoutFieldId = 6, RoleId = _c.UserContext.Role, PermissionLevel = LayoutFieldRolePermissionLevel.ViewOnly }, dal.Orm);
            }
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(_c, 1, (int)AssessmentDefaultShowMode.Unknown, new[] { 7 }, false)));
            // The views are built for the wizard at the layout's 300 by 100 size.
            var views = _app.Run(() => System.Threading.Tasks.Task.FromResult(LayoutBuilder.GetLayoutFieldViews(wizard, 300, 100, LayoutBuilder.DefaultDarkModeOptions)));
            // Only the mood text box gets a view; the link is left off and the page still builds.
            Assert.Equal("txtMood", views.Single().LayoutField.Name);
        }

        // A repeated record's values, held for the source layout's fields, fill the wizard page's fields that point at them.
        [Fact]
        public void HeldSourceValuesFillTheWizardPagesFields()
        {
            using (var dal = _c.OpenDAL())
            {
                PersonOrm.AddNew(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee", IsActive = true }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 1, Name = "Physio", LayoutType = (int)LayoutType.Assessment, IsActive = true, RegionId = 1 }, dal.Orm);
                // Wizard layout 3 names layout 1 as its parent.
                LayoutOrm.AddNew(new Layout { LayoutId = 3, Name = "Physio", LayoutType = (int)LayoutType.AssessmentWizard, ParentLayoutId = 1, IsActive = true, RegionId = 1 }, dal.Orm);
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 1, FieldId = 6, Name = "txtNotes", ControlType = FPControlType.TextBox, ValueType = FPValueType.Memo }, dal.Orm);
                // Field 1 of the wizard layout points at source field 6 through MedicalFieldType.
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 3, FieldId = 1, Name = "txtNotes", ControlType = FPControlType.TextBox, ValueType = FPValueType.Memo, MedicalFieldType = 6 }, dal.Orm);
            }
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(_c, 1, (int)AssessmentDefaultShowMode.Unknown, new[] { 7 }, false)));
            var notes = new TypedValue { Type = FieldValueType.String, StringValue = "Ice and rest" };
            // The value is set on the parent layout's only field, as a held record's value would
            // be.
            wizard.SetValues(new[] { new LayoutFieldValue { LayoutField = wizard.ParentLayoutFields.Single(), Value = notes } });
            LayoutFieldValue shown = _app.Run(() => System.Threading.Tasks.Task.FromResult(wizard.GetCurrentValues().Single()));
            // It reads back on the wizard's own field, layout 3 field 1.
            Assert.Equal((3, 1, "Ice and rest"), (shown.LayoutField.LayoutId, shown.LayoutField.FieldId, shown.Value.StringValue));
        }

        // An injury code picker's field loads the injury codes and the body region and category code types that the picker lists.
        [Fact]
        public void InjuryCodePickerFieldLoadsInjuryCodesAndTheirCodeTypes()
        {
            EntityDictionary dictionary;
            using (var dal = _c.OpenDAL())
            using (var ga = _c.OpenGADataAccess())
            {
                InjuryCodeOrm.AddNew(new InjuryCode { InjuryCodeId = 1, Name = "Hamstring strain", IsActive = true }, dal.Orm);
                // Each of the three code types gets one active code with id 1.
                foreach (int codeType in new[] { 76, 77, 185 })
                {
                    CodeTypeOrm.AddNew(new CodeType { CodeTypeId = codeType, Description = "Type " + codeType, IsActive = true }, dal.Orm);
                    CodeOrm.AddNew(new Code { CodeTypeId = codeType, CodeId = 1, Text = "First", IsActive = true }, dal.Orm);
                }
                var picker = new LayoutField { LayoutId = 10, FieldId = 4, ControlType = FPControlType.InjuryCodePicker, EntityType = EntityType.InjuryCode };
                // Only the picker field is passed, so the dictionary holds what that field needs.
                dictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, ga, new[] { picker }, _c.UserContext, 1, 7, false);
            }
            Assert.Equal("Hamstring strain", dictionary.InjuryCodeDictionary[1].InjuryCode.Name);
            // Code types 76 and 77 are loaded along with the injury code.
            Assert.True(dictionary.CodeTypeDictionary.ContainsKey(76) && dictionary.CodeTypeDictionary.ContainsKey(77));
        }

        // A medical layout's wizard left with its required text empty is refused with the field's message.
        [Fact]
        public void MedicalWizardRefusesAnEmptyRequiredText()
        {
            using (var dal = _c.OpenDAL())
            {
                PersonOrm.AddNew(new Person { PersonId = 7, FirstName = "Ann", LastName = "Lee", IsActive = true }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 20, Name = "Doctor", LayoutType = (int)LayoutType.DoctorConsultationInitial, IsActive = true, RegionId = 1 }, dal.Orm);
                LayoutOrm.AddNew(new Layout { LayoutId = 21, Name = "Doctor", LayoutType = (int)LayoutType.AssessmentWizard, ParentLayoutId = 20, IsActive = true, RegionId = 1, LayoutWidth = 300, LayoutHeight = 100 }, dal.Orm);
                // The Required flag sits on field 200 of the source consultation layout, not on
                // the wizard's field.
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 20, FieldId = 200, Name = "History", ControlType = FPControlType.TextBox, ValueType = FPValueType.String, Required = true,
                    MedicalFieldType = (int)MedicalField.ConsultationField }, dal.Orm);
                // Wizard field 1 on layout 21 points at field 200.
                LayoutFieldOrm.AddNew(new LayoutField { LayoutId = 21, FieldId = 1, Name = "History", ControlType = FPControlType.TextBox, ValueType = FPValueType.String, MedicalFieldType = 200, Width = 100, Height = 30 }, dal.Orm);
            }
            // The wizard is opened from the doctor layout's id 20.
            var wizard = _app.Run(() => SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(_c, 20, (int)AssessmentDefaultShowMode.Unknown, new[] { 7 }, false)));
            _app.Run(() => Resolver.Resolve<AMSApp.Helpers.Interfaces.INavigationHelper>().PushAsync(wizard));
            _app.Current<WizardModel>();
            // Save is tapped only once the page shows an entry, which is left empty.
            _app.WaitFor(() => Descendants(_app.Front).OfType<Xamarin.Forms.Entry>().Any());
            _app.Tap(wizard.SaveCommand);
            // The message need only contain the required-value text for History.
            Assert.Contains("No value supplied for required field History", _app.Answer().Message);
        }

        /// <summary>
        /// Yields the element first, then each logical child's subtree, depth-first.
        /// </summary>
        static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element e) =>
            new[] { e }.Concat(((Xamarin.Forms.IElementController)e).LogicalChildren.SelectMany(Descendants));

        // Users → person → Profile: the profile layout shows the person's own values.
        [Fact]
        public void ProfileLayoutShowsThePersonsValues()
        {
            using (var dal = _c.OpenDAL())
            {
                // Each row is inserted through its RecordData; dynamic lets one loop take the
                // different record types. Layout 15's fields 2 and 6 map to the person's first
                // name and primary email through MedicalFieldType.
                foreach (dynamic row in new object[]
                {
                    new Person { PersonId = 8, FirstName = "Ava", LastName = "Lindqvist", Email = "ava@example.com" },
                    new Sport { SportId = 1, Name = "Athletics" },
                    new Layout { LayoutId = 15, Name = "Athlete profile", LayoutType = (int)LayoutType.ProfileTab, IsActive = true },
                    new LayoutField { LayoutId = 15, FieldId = 2, Name = "txtFirst", ControlType = FPControlType.TextBox, ValueType = FPValueType.String, MedicalFieldType = (int)MedicalField.ProfileFirstName },
                    new LayoutField { LayoutId = 15, FieldId = 6, Name = "txtEmail", ControlType = FPControlType.TextBox, ValueType = FPValueType.String, MedicalFieldType = (int)MedicalField.ProfilePrimaryEmail },
                })
                    dal.Orm.Insert(row.RecordData, null);
            }
            IValueStore values = _app.Run(() =>
            {
                // The view model is built with its own connections, which close once the value
                // store has been taken.
                using (var dal = _c.OpenDAL())
                using (var ga = _c.OpenGADataAccess())
                    return System.Threading.Tasks.Task.FromResult((IValueStore)MenuViewModel.GetPersonLayoutViewModel(_c, 8, dal, ga, 15).Model.ValueStore);
            });
            // Values are looked up by layout field id: 2 gives the first name and 6 gives the
            // email.
            Assert.Equal(("Ava", "ava@example.com"), (values.GetStringValue(2), values.GetStringValue(6)));
        }
    }
}
