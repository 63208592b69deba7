using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The values of a consultation and of its medical event (the injury), entered through a
    /// medical layout: each field reads and writes the consultation, the medical event, or their
    /// field rows, as the layout maps it. The injury layout has no consultation: only the
    /// medical event is then saved. Opened to add (PageAction.Add), the consultation given (or the
    /// injury's medical event) is a new one for the person, inserted on save with a new medical
    /// event when the layout's fields fill one; given with a stored medical event, the new
    /// consultation follows up that injury and joins it. Saving validates with the layout's rules, stores both records
    /// with their field rows and queues them for sync.
    /// </summary>
    public class ConsultationValueStore : ValueStoreViewModel
    {
        private readonly IReachability _reachability;
        private readonly int _personId;
        private readonly EntityDictionary _entityDictionary;
        private readonly bool _hasConsultation;
        private readonly bool _hasMedicalEvent;
        private bool _isNew;
        private bool _isNewMedicalEvent;
        private Consultation _loadedConsultation;
        private MedicalEvent _loadedMedicalEvent;
        private ConsultationField[] _loadedConsultationFields;
        private MedicalEventField[] _loadedMedicalEventFields;
        private Consultation _consultation;
        private MedicalEvent _medicalEvent;
        private ConsultationField[] _consultationFields;
        private MedicalEventField[] _medicalEventFields;
        private ConsultationLayoutValues _layoutValues;

        public ConsultationValueStore(DbAccessLayerContainer dalContainer, Consultation consultation, ConsultationField[] consultationFields, MedicalEvent medicalEvent, MedicalEventField[] medicalEventFields,
            IList<LayoutField> layoutFields, int siteId, IFPFileStorage fileStorage, IReachability reachability, int personId, Layout layout, EntityDictionary entityDictionary, PageAction pageAction,
            Dictionary<int, LayoutFieldRolePermission> permissions)
            : base(dalContainer, layoutFields, layout, pageAction, permissions)
        {
            _reachability = reachability;
            _personId = personId;
            _entityDictionary = entityDictionary;
            _hasConsultation = consultation != null;
            _isNew = pageAction == PageAction.Add;
            _isNewMedicalEvent = _isNew && (consultation == null || medicalEvent == null);
            _hasMedicalEvent = medicalEvent != null || (_isNew && _hasConsultation && LayoutFields.Any(x => NeedsMedicalEvent((MedicalField)x.MedicalFieldType)));
            _loadedConsultation = consultation ?? new Consultation();
            _loadedMedicalEvent = medicalEvent ?? new MedicalEvent();
            if (_isNew)
            {
                SetNewRecords(dalContainer.UserContext, personId, layout);
            }
            // The field rows line up with the layout's fields, as the layout values index them.
            _loadedConsultationFields = LayoutFields.Select(x => (consultationFields ?? new ConsultationField[0]).FirstOrDefault(y => y != null && y.LayoutFieldId == x.FieldId)).ToArray();
            _loadedMedicalEventFields = LayoutFields.Select(x => (medicalEventFields ?? new MedicalEventField[0]).FirstOrDefault(y => y != null && y.LayoutFieldId == x.FieldId)).ToArray();
            Restore();
        }

        public override ILayoutValues LayoutValues => _layoutValues;

        public override int CreatorId => _hasConsultation ? _consultation.CreatedBy : _medicalEvent.CreatorId;
        public override int ModifierId => _hasConsultation ? _consultation.UpdatedBy : _medicalEvent.LastUpdatorId;
        public override DateTime Date => _hasConsultation ? _consultation.DateConsulted : _medicalEvent.InjuryDateTime;
        public override DateTime DateCreatedUTC => _hasConsultation ? _consultation.DateCreated : _medicalEvent.DateCreated;
        public override DateTime DateModifiedUTC => _hasConsultation ? _consultation.DateUpdated : _medicalEvent.DateLastUpdated;

        public override bool CanEdit => (_hasConsultation || _hasMedicalEvent) && MayEdit(CreatorId, _personId);
        public override bool CanAdd => false;
        public override bool CanDelete => _hasConsultation && CanEdit;

        /// <summary>
        /// A stored consultation may be followed up by a new one when the role may add them.
        /// </summary>
        public override bool CanFollowUp => _hasConsultation && MayAdd();

        private static bool NeedsMedicalEvent(MedicalField medicalField)
        {
            return (int)Common_MedicalLayout.GetMedicalEventFieldIndex(medicalField) >= 0 || Common_MedicalLayout.IsMedicalEventField(medicalField);
        }

        /// <summary>
        /// A new consultation is the person's, of the layout's kind (a follow-up when it joins a
        /// stored injury), by the user, at the lowest security level of its kind that the role may
        /// see (the layout's fields may set others); a new medical event is the person's, injured on the consultation's date.
        /// </summary>
        private void SetNewRecords(UserContext userContext, int personId, Layout layout)
        {
            var layoutType = (LayoutType)layout.LayoutType;
            ConsultationMedicalType medicalType = Layout.GetConsultationMedicalTypeFromLayoutType(layoutType);
            _loadedConsultation.PersonId = personId;
            _loadedConsultation.LayoutId = layout.LayoutId;
            _loadedConsultation.MedicalType = (int)medicalType;
            _loadedConsultation.ConsultationType = (int)(!_isNewMedicalEvent || Consultation.GetDefaultConsultationLayoutType(medicalType, true) == layoutType ? ConsultationType.Followup : ConsultationType.Initial);
            _loadedConsultation.Consultant = userContext.User;
            _loadedConsultation.CreatedBy = userContext.User;
            _loadedConsultation.SecurityLevel = GetDefaultSecurityLevel(medicalType, userContext.GetStore());
            if (!_isNewMedicalEvent)
                return;
            _loadedMedicalEvent.PersonId = personId;
            _loadedMedicalEvent.CreatorId = userContext.User;
            if (_hasConsultation)
            {
                _loadedMedicalEvent.InjuryDateTime = _loadedConsultation.DateConsulted;
            }
        }

        private static int GetDefaultSecurityLevel(ConsultationMedicalType medicalType, SiteParametersContext store)
        {
            SiteParameters.Params first;
            switch (medicalType)
            {
                case ConsultationMedicalType.Psychologist: first = SiteParameters.Params.AssetId_PsychologistConsult1; break;
                case ConsultationMedicalType.MassageTherapy: first = SiteParameters.Params.AssetId_MassageConsultLevel1; break;
                case ConsultationMedicalType.Nutritionist: first = SiteParameters.Params.AssetId_NutritionConsultLevel1; break;
                case ConsultationMedicalType.PhysioIntervention: first = SiteParameters.Params.AssetId_PhysioInterventionConsultLevel1; break;
                case ConsultationMedicalType.SAndC: first = SiteParameters.Params.AssetId_SAndCConsultLevel1; break;
                default: first = SiteParameters.Params.AssetId_ConsultationLevel1; break;
            }
            // Each kind has six levels, numbered on from its first.
            return InjuryCode.PermittedSecurityLevels(store).Where(x => x >= (int)first && x < (int)first + 6).DefaultIfEmpty((int)first).First();
        }

        protected override void Restore()
        {
            _consultation = _loadedConsultation.Clone();
            _medicalEvent = _loadedMedicalEvent.Clone();
            _consultationFields = _loadedConsultationFields.Select(x => x == null ? null : x.Clone()).ToArray();
            _medicalEventFields = _loadedMedicalEventFields.Select(x => x == null ? null : x.Clone()).ToArray();
            _layoutValues = new ConsultationLayoutValues(LayoutFields.ToArray(), _consultation, _medicalEvent, _consultationFields, _medicalEventFields);
        }

        public override Task<IList<string>> Validate(SaveOptions options)
        {
            var loadedValues = new ConsultationLayoutValues(LayoutFields.ToArray(), _loadedConsultation, _loadedMedicalEvent, _loadedConsultationFields, _loadedMedicalEventFields);
            int entityId = _hasConsultation ? _consultation.ConsultationId : _medicalEvent.MedicalEventId;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                IList<string> errors = LayoutHelper.ValidateGenericMulti(dal, gaDataAccess, DALContainer.UserContext, Layout, PageAction, new[] { _personId }, Date, _entityDictionary,
                    _layoutValues, LayoutFields, CreatorId, ExpressionExtraFunctions.Instance, loadedValues, DateCreatedUTC, DateModifiedUTC, entityId, GetSport(dal), Files);
                return Task.FromResult(errors);
            }
        }

        /// <summary>
        /// Stores the consultation and the medical event as edited, each with its field rows
        /// written anew, and marks them for upload; with options.Sync they are sent to the server
        /// when syncing is allowed (null when not).
        /// </summary>
        public override async Task<SyncResult> Save(SaveOptions options)
        {
            DateTime now = DateTime.UtcNow;
            int user = DALContainer.UserContext.User;
            var consultations = new List<Consultation>();
            var medicalEvents = new List<MedicalEvent>();
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                if (_isNewMedicalEvent && _hasMedicalEvent)
                {
                    _medicalEvent.MedicalEventId = dal.GetNextNumber(AutoNumberType.MedicalEvent, 1);
                    _medicalEvent.DateCreated = now;
                }
                if (_isNew && _hasConsultation)
                {
                    _consultation.ConsultationId = dal.GetNextNumber(AutoNumberType.Consultation, 1);
                    _consultation.MedicalEventId = _hasMedicalEvent ? _medicalEvent.MedicalEventId : FP.UnknownId;
                    _consultation.DateCreated = now;
                }
                if (_hasConsultation)
                {
                    _consultation.UpdatedBy = user;
                    _consultation.DateUpdated = now;
                    if (_isNew)
                        ConsultationOrm.AddNew(_consultation, dal.Orm);
                    else
                        ConsultationOrm.Update(_consultation, dal.Orm);
                    foreach (ConsultationField stored in dal.GetConsultationFieldsByConsultationIds(null, new[] { _consultation.ConsultationId }))
                    {
                        ConsultationFieldOrm.Delete(stored, dal.Orm, false);
                    }
                    for (int i = 0; i < _consultationFields.Length; i++)
                    {
                        if (_consultationFields[i] != null)
                        {
                            _consultationFields[i].ConsultationId = _consultation.ConsultationId;
                            _consultationFields[i].LayoutFieldId = LayoutFields[i].FieldId;
                            ConsultationFieldOrm.AddNew(_consultationFields[i], dal.Orm);
                        }
                    }
                    SyncParams.WritePendingUpload(dal, _consultation.RecordData);
                    consultations.Add(_consultation);
                }
                if (_hasMedicalEvent)
                {
                    _medicalEvent.LastUpdatorId = user;
                    _medicalEvent.DateLastUpdated = now;
                    if (_isNewMedicalEvent)
                        MedicalEventOrm.AddNew(_medicalEvent, dal.Orm);
                    else
                        MedicalEventOrm.Update(_medicalEvent, dal.Orm);
                    foreach (MedicalEventField stored in dal.GetMedicalEventFieldsByMedicalEventIds(null, new[] { _medicalEvent.MedicalEventId }))
                    {
                        MedicalEventFieldOrm.Delete(stored, dal.Orm, false);
                    }
                    for (int i = 0; i < _medicalEventFields.Length; i++)
                    {
                        if (_medicalEventFields[i] != null)
                        {
                            _medicalEventFields[i].MedicalEventId = _medicalEvent.MedicalEventId;
                            _medicalEventFields[i].LayoutFieldId = LayoutFields[i].FieldId;
                            MedicalEventFieldOrm.AddNew(_medicalEventFields[i], dal.Orm);
                        }
                    }
                    SyncParams.WritePendingUpload(dal, _medicalEvent.RecordData);
                    medicalEvents.Add(_medicalEvent);
                }
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            _isNew = _isNewMedicalEvent = false;
            _loadedConsultation = _consultation.Clone();
            _loadedMedicalEvent = _medicalEvent.Clone();
            _loadedConsultationFields = _consultationFields.Select(x => x == null ? null : x.Clone()).ToArray();
            _loadedMedicalEventFields = _medicalEventFields.Select(x => x == null ? null : x.Clone()).ToArray();
            Files.Clear();
            Restore();

            if (!options.Sync)
                return null;
            return await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, SyncParams.Get(consultations, medicalEvents), false);
        }

        /// <summary>
        /// Deletes the consultation with its field rows from the local store and queues the
        /// deletion for the server. True when the deletion reached the server or waits in the
        /// queue.
        /// </summary>
        public override async Task<bool> Delete()
        {
            if (!_hasConsultation)
                return false;

            DeleteQueue deleteQueueItem;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                // An upload still queued for the consultation is dropped: the deletion replaces it.
                SyncParams.RemovePendingUpload(dal, _loadedConsultation.RecordData);
                deleteQueueItem = new DeleteQueue
                {
                    DateCreatedUTC = DateTime.UtcNow,
                    DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1),
                    RoleMembershipId = DALContainer.UserContext.RoleMembership,
                    Table = ConsultationMetadata.TableName
                };
                deleteQueueItem.SetPKFieldList(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(ConsultationFieldIndex.fldConsultation.ToString(), _loadedConsultation.ConsultationId) });
                DeleteQueueOrm.AddNew(deleteQueueItem, dal.Orm);
                SyncParams.WritePendingUpload(dal, deleteQueueItem.RecordData);

                foreach (ConsultationField stored in dal.GetConsultationFieldsByConsultationIds(null, new[] { _loadedConsultation.ConsultationId }))
                {
                    ConsultationFieldOrm.Delete(stored, dal.Orm, false);
                }
                ConsultationOrm.Delete(_loadedConsultation, dal.Orm, false);
            }
            DALContainer.Manager.SaveWithoutWaitingToComplete();

            SyncResult result = await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, new SyncParams { DeleteQueueItems = new List<DeleteQueue> { deleteQueueItem } }, false);
            return result == null || result.Status == SyncResultStatus.Succeeded;
        }
    }
}
