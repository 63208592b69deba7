using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// An opened consultation (AppHelper.ConsultationDefaultPage): a carousel of the consultations
    /// of its injury, oldest first and starting at the one opened, and a tab with the injury
    /// itself. Each is a layout of the consultation's (or injury's) values.
    /// </summary>
    public class ConsultationDefaultViewModel : INotifyPropertyChanged
    {
        private LayoutViewModel _selectedConsultationDetailsModel;

        public ConsultationDefaultViewModel(string title, IList<LayoutViewModel> consultations, LayoutViewModel selected, LayoutViewModel injuryModel)
        {
            Title = title;
            ConsultationsByMedicalEventModel = new ObservableCollection<LayoutViewModel>(consultations);
            _selectedConsultationDetailsModel = selected ?? consultations.FirstOrDefault();
            InjuryModel = injuryModel;
        }

        public string Title { get; private set; }

        public ObservableCollection<LayoutViewModel> ConsultationsByMedicalEventModel { get; private set; }

        /// <summary>
        /// The consultation on show in the carousel; swiping changes it.
        /// </summary>
        public LayoutViewModel SelectedConsultationDetailsModel
        {
            get { return _selectedConsultationDetailsModel; }
            set { _selectedConsultationDetailsModel = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The injury the consultations belong to; null when there is none or no injury layout.
        /// </summary>
        public LayoutViewModel InjuryModel { get; private set; }

        /// <summary>
        /// Told by the page when it is added (false) or removed (true).
        /// </summary>
        public EventHandler<bool> OnParentSet { get; set; }

        /// <summary>
        /// Builds the models of a consultation's page from the local store: every consultation of
        /// the same injury the user may see, and the injury's own layout. A follow-up saved from
        /// one of them shows on shownOn, this new page when null.
        /// </summary>
        public static ConsultationDefaultViewModel Create(DbAccessLayerContainer dalContainer, int personId, Consultation consultation, ConsultationDefaultViewModel shownOn = null)
        {
            var amsStrings = Resolver.Resolve<IAMSStrings>();
            var userContext = dalContainer.UserContext;
            var store = userContext.GetStore();
            var siteId = dalContainer.Preferences.GetStoredSiteId();
            var reachability = Resolver.Resolve<IReachability>();
            var models = new List<LayoutViewModel>();
            LayoutViewModel selected = null;
            LayoutViewModel injuryModel = null;
            ConsultationDefaultViewModel viewModel = shownOn;
            string title;

            using (var dal = dalContainer.OpenDAL())
            using (var gaDataAccess = dalContainer.OpenGADataAccess())
            {
                var isCricket = MenuHelper.IsCricket(AppProductParams.GetProductParams(dal, userContext.Region), Resolver.Resolve<IPlatformApp>());

                MedicalEvent medicalEvent = null;
                var consultations = new List<Consultation> { consultation };
                if (consultation.MedicalEventId != FP.UnknownId)
                {
                    medicalEvent = new MedicalEvent();
                    if (!MedicalEventOrm.Find(medicalEvent, dal.Orm, consultation.MedicalEventId, false))
                        medicalEvent = null;
                    consultations = dal.GetAccessibleConsultationsByMedicalEventId(userContext.ToRoleMember(), consultation.MedicalEventId, store).ToList();
                    if (!consultations.Any(x => x.ConsultationId == consultation.ConsultationId))
                        consultations.Add(consultation);
                }
                consultations = consultations.OrderBy(x => x.DateConsulted).ThenBy(x => x.ConsultationId).ToList();

                var consultationFields = dal.GetConsultationFieldsByConsultationIds(null, consultations.Select(x => x.ConsultationId).ToList())
                    .GroupBy(x => x.ConsultationId)
                    .ToDictionary(x => x.Key, x => x.ToArray());
                var medicalEventFields = medicalEvent == null
                    ? new MedicalEventField[0]
                    : dal.GetMedicalEventFieldsByMedicalEventIds(null, new[] { medicalEvent.MedicalEventId });

                foreach (var item in consultations)
                {
                    ConsultationField[] fields;
                    if (!consultationFields.TryGetValue(item.ConsultationId, out fields))
                        fields = new ConsultationField[0];
                    var model = GetLayoutViewModel(dalContainer, dal, gaDataAccess, item.LayoutId, personId, item, fields, medicalEvent, medicalEventFields, siteId, reachability, isCricket,
                        () => viewModel.ShowLastMade(dalContainer, personId, consultation.MedicalEventId));
                    if (model != null)
                    {
                        models.Add(model);
                        if (item.ConsultationId == consultation.ConsultationId)
                            selected = model;
                    }
                }

                if (medicalEvent != null)
                {
                    var injuryLayout = dal.GetLayoutsByLayoutType(LayoutType.MedicalEvent_Injury).FirstOrDefault();
                    if (injuryLayout != null)
                    {
                        injuryModel = GetLayoutViewModel(dalContainer, dal, gaDataAccess, injuryLayout.LayoutId, personId, null, new ConsultationField[0], medicalEvent, medicalEventFields, siteId, reachability, isCricket, null);
                    }
                }

                var person = new Person();
                PersonOrm.Find(person, dal.Orm, personId, false);
                title = PersonHelper.GetName(person);
            }

            var created = new ConsultationDefaultViewModel(string.IsNullOrEmpty(title) ? amsStrings.Consultation : title, models, selected, injuryModel);
            viewModel = viewModel ?? created;
            return created;
        }

        /// <summary>
        /// Puts the consultation of the injury made last (a follow-up just saved) on the page,
        /// among the others by date, and shows it.
        /// </summary>
        private void ShowLastMade(DbAccessLayerContainer dalContainer, int personId, int medicalEventId)
        {
            Consultation made;
            using (var dal = dalContainer.OpenDAL())
            {
                made = dal.GetAccessibleConsultationsByMedicalEventId(dalContainer.UserContext.ToRoleMember(), medicalEventId, dalContainer.UserContext.GetStore()).OrderBy(x => x.DateCreated).Last();
            }
            var fresh = Create(dalContainer, personId, made, this);
            var model = fresh.SelectedConsultationDetailsModel;
            ConsultationsByMedicalEventModel.Insert(fresh.ConsultationsByMedicalEventModel.IndexOf(model), model);
            SelectedConsultationDetailsModel = model;
        }

        /// <summary>
        /// The layout of one consultation (or of the injury when consultation is null) over its
        /// stored values; null when the layout is not on the device. followUpSaved runs once a
        /// follow-up of it that joins the injury is saved.
        /// </summary>
        private static LayoutViewModel GetLayoutViewModel(DbAccessLayerContainer dalContainer, IAppDataAccess dal, IGADataAccess gaDataAccess, int layoutId, int personId,
            Consultation consultation, ConsultationField[] consultationFields, MedicalEvent medicalEvent, MedicalEventField[] medicalEventFields, int siteId, IReachability reachability, bool isCricket,
            Action followUpSaved)
        {
            var layout = new Layout();
            if (!LayoutOrm.Find(layout, dal.Orm, layoutId, false))
                return null;

            var userContext = dalContainer.UserContext;
            var layoutFields = dal.GetLayoutFieldsByLayoutId(layoutId);
            var permissions = dal.GetLayoutFieldRolePermissions(new[] { layoutId }, userContext.Role).ToDictionary(x => x.LayoutFieldId);
            var entityDictionary = EntityDictionaryDB.LoadEntityDictionaryFromLayoutFields(dal, gaDataAccess, layoutFields, userContext, siteId, personId, isCricket);
            var valueStore = new ConsultationValueStore(dalContainer, consultation, consultationFields, medicalEvent, medicalEventFields, layoutFields, siteId,
                IFPFileStorageFactory.Get(), reachability, personId, layout, entityDictionary, PageAction.View, permissions);
            var layoutModel = LayoutViewModel.CreateLayoutModel(dal, gaDataAccess, userContext, layoutId, personId, userContext.User, siteId, valueStore, dalContainer.Preferences);
            layoutModel.Mode = ConsultationListPageViewModel.GetLayoutRenderMode(true);
            var model = new LayoutViewModel(dalContainer, layoutModel);
            // A follow-up repeats the consultation: the layout's wizard opens on a new one with its
            // values, joining the consultation's injury.
            model.FollowUpSelected += async (sender, e) =>
            {
                var wizard = await SelectAssessmentViewModel.GetWizardModel(new WizardLayoutViewModel(dalContainer, layoutId, FP.UnknownId, new List<int> { personId }, false));
                wizard.MedicalEvent = medicalEvent;
                wizard.SetValues(layoutFields.Where(x => valueStore.HasValue(x.FieldId))
                    .Select(x => new LayoutFieldValue { LayoutField = x, Value = LayoutViewModel.GetTypedValue(valueStore, x) })
                    .Where(x => x.Value != null).ToList());
                if (medicalEvent != null)
                    wizard.Saved += (s, e2) => followUpSaved();
                await model.NavigationManager.GetNavigation().PushAsync(wizard);
            };
            return model;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
