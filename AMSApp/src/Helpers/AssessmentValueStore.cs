/*
 * Holds one person's values for one layout in arrays that run parallel to LayoutFields: index i
 * has the value for layout field i, or null when there is none. Edits go to clones of the loaded
 * values, so Restore can drop them and rebuild the working copy. Validate and Save both collect
 * the non-null working values through GetAssessmentFields. Save then inserts or updates, reloads
 * what was stored and restores from it. Whether _assessment is null decides, throughout, whether
 * the assessment is new: it switches the permissions, the creator and date values, and the insert
 * or update path.
 */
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
    /// The values of one assessment of one person, entered through its layout: a stored
    /// assessment (edited in place), or a new one (also a copy of a stored one, whose values it
    /// starts with). A new assessment starts with each empty field's default or latest value.
    /// Saving validates with the layout's rules, stores the assessment with its files and queues
    /// it for sync.
    /// </summary>
    public class AssessmentValueStore : ValueStoreViewModel
    {
        /// <summary>
        /// Passed through to the insert and update calls as the site the assessment is stored
        /// under.
        /// </summary>
        private readonly int _siteId;
        private readonly IFPFileStorage _fileStorage;
        private readonly IReachability _reachability;
        private readonly int _personId;
        private readonly EntityDictionary _entityDictionary;
        /// <summary>
        /// Null until the assessment is stored. Save sets it, so a second save of a new assessment
        /// takes the update path.
        /// </summary>
        private Assessment _assessment;
        private DateTime _testDate;
        /// <summary>
        /// The working copy that the layout values edit. It is rebuilt by Restore.
        /// </summary>
        private AssessmentField[] _fields;
        /// <summary>
        /// The values as loaded or last stored, kept apart from the edits so they can be restored.
        /// </summary>
        private AssessmentField[] _loadedFields;
        private AssessmentLayoutValues _layoutValues;

        public AssessmentValueStore(DbAccessLayerContainer dalContainer, IList<AssessmentField> assessmentFields, IList<LayoutField> layoutFields, Assessment assessment, DateTime testDate,
            int siteId, IFPFileStorage fileStorage, IReachability reachability, int personId, Layout layout, EntityDictionary entityDictionary, PageAction pageAction,
            Dictionary<int, LayoutFieldRolePermission> layoutFieldRolePermissions, LatestValueHelper latestValueHelper)
            : base(dalContainer, layoutFields, layout, pageAction, layoutFieldRolePermissions)
        {
            _siteId = siteId;
            _fileStorage = fileStorage;
            _reachability = reachability;
            _personId = personId;
            _entityDictionary = entityDictionary;
            _assessment = assessment;
            _testDate = testDate;

            // Lines up the stored values with the layout's fields by field id. A layout field with
            // no stored value gets null, and a stored value whose field is not in the layout is
            // dropped.
            _loadedFields = LayoutFields.Select(x => assessmentFields.FirstOrDefault(y => y.Id == x.FieldId)).ToArray();
            if (_assessment == null)
            {
                using (IAppDataAccess dal = dalContainer.OpenDAL())
                {
                    UserContextRoleMember roleMember = dalContainer.UserContext.ToRoleMember();
                    for (int i = 0; i < _loadedFields.Length; i++)
                    {
                        // Only data fields that are still empty get a default. Fields copied from
                        // a stored assessment keep their copied value.
                        if (_loadedFields[i] == null && LayoutField.ControlTypeIsDataField(LayoutFields[i].ControlType))
                        {
                            _loadedFields[i] = LayoutBuilder.GetDataFieldDefaultValue(roleMember, LayoutFields[i], latestValueHelper, dal, CreatorId, personId, layout);
                        }
                    }
                }
            }
            // Builds _fields and _layoutValues, which must exist before LayoutValues is read.
            Restore();
        }

        public override ILayoutValues LayoutValues => _layoutValues;

        /// <summary>
        /// A new assessment counts the current user as its creator and modifier.
        /// </summary>
        public override int CreatorId => _assessment != null ? _assessment.CreatorId : DALContainer.UserContext.User;
        public override int ModifierId => _assessment != null ? _assessment.ModifiedById : DALContainer.UserContext.User;
        public override DateTime Date => _testDate;
        /// <summary>
        /// For a new assessment, each read returns the current time, so two reads can differ.
        /// </summary>
        public override DateTime DateCreatedUTC => _assessment != null ? _assessment.DateCreatedUTC : DateTime.UtcNow;
        public override DateTime DateModifiedUTC => _assessment != null ? _assessment.DateModifiedUTC : DateTime.UtcNow;

        /// <summary>
        /// Edit needs a stored assessment and add needs a new one, so CanEdit and CanAdd are never
        /// both true.
        /// </summary>
        public override bool CanEdit => _assessment != null && MayEdit(_assessment.CreatorId, _personId);
        public override bool CanAdd => _assessment == null && MayAdd();
        public override bool CanDelete => CanEdit;

        protected override void Restore()
        {
            // Cloning keeps edits to _fields from changing _loadedFields.
            _fields = _loadedFields.Select(x => x == null ? null : x.Clone()).ToArray();
            _layoutValues = new AssessmentLayoutValues(_fields);
        }

        /// <summary>
        /// The values entered, each named by its layout field (a value first written through the
        /// layout values has no field id yet).
        /// </summary>
        private List<AssessmentField> GetAssessmentFields()
        {
            var result = new List<AssessmentField>();
            for (int i = 0; i < _fields.Length; i++)
            {
                if (_fields[i] != null)
                {
                    // Sets the id on the working copy itself, so each returned value carries its
                    // layout field's id.
                    _fields[i].Id = LayoutFields[i].FieldId;
                    result.Add(_fields[i]);
                }
            }
            return result;
        }

        public override Task<IList<string>> Validate(SaveOptions options)
        {
            // The rules are checked as for an add or an edit, depending on whether the assessment
            // is stored yet. A new assessment passes FP.UnknownId as its test id.
            PageAction saveAction = _assessment == null ? PageAction.Add : PageAction.Edit;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            using (IGADataAccess gaDataAccess = DALContainer.OpenGADataAccess())
            {
                IList<string> errors = LayoutHelper.AssessmentValidateMulti(dal, gaDataAccess, DALContainer.UserContext, Layout, saveAction, new[] { _personId }, _testDate, _entityDictionary,
                    GetAssessmentFields(), LayoutFields, CreatorId, ExpressionExtraFunctions.Instance, _assessment != null ? _assessment.TestId : FP.UnknownId, DateCreatedUTC, DateModifiedUTC, _personId, GetSport(dal), Files);
                return Task.FromResult(errors);
            }
        }

        /// <summary>
        /// Stores a new assessment, or the assessment edited, with the files picked; the store
        /// then holds the assessment as stored. With options.Sync it is sent to the server when
        /// syncing is allowed (null when not).
        /// </summary>
        public override async Task<SyncResult> Save(SaveOptions options)
        {
            // Keyed by field id. ToDictionary throws if two layout fields share a field id.
            Dictionary<int, AssessmentField> values = GetAssessmentFields().ToDictionary(x => x.Id);
            UserContext userContext = DALContainer.UserContext;
            SaveAssessmentResult result;
            using (IAppDataAccess dal = DALContainer.OpenDAL())
            {
                if (_assessment == null)
                {
                    result = LayoutHelper.InsertAssessment(dal, userContext, Layout, new[] { _personId }, _testDate, LayoutFields, values, Files, _siteId, _fileStorage,
                        _entityDictionary, ExpressionExtraFunctions.Instance, DALContainer.Preferences);
                }
                else
                {
                    result = LayoutHelper.UpdateAssessment(dal, userContext, Layout, _personId, _testDate, LayoutFields, values, Files, _siteId, _fileStorage,
                        _entityDictionary, ExpressionExtraFunctions.Instance, _assessment, DALContainer.Preferences);
                }

                // The insert and update calls are given one person, so the first new assessment is
                // this person's.
                _assessment = result.NewAssessments[0];
                // Reloads from the store so that the restored working copy holds the values
                // exactly as stored.
                AssessmentField[] stored = dal.FindAssessmentFieldsByAssessmentId(_assessment.TestId);
                _loadedFields = LayoutFields.Select(x => stored.FirstOrDefault(y => y.Id == x.FieldId)).ToArray();
            }
            // Runs after the data access is disposed and does not wait for the save to finish.
            DALContainer.Manager.SaveWithoutWaitingToComplete();
            // The files are stored now and must not be added again by a later save.
            Files.Clear();
            Restore();

            if (!options.Sync)
                return null;
            return await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, SyncParams.Get(result.NewAssessments, result.StoredFiles, result.Folders), false);
        }

        /// <summary>
        /// A new assessment has nothing stored, so it returns false without deleting.
        /// </summary>
        public override async Task<bool> Delete()
        {
            if (_assessment == null)
                return false;
            return await AssessmentOptionsViewModel.DeleteAsync(DALContainer, _reachability, _assessment.TestId);
        }
    }
}
