/*
 * Supplies default values for layout fields from the most recent recorded data: the latest
 * assessment by a recorder, by an athlete, or by both, or for medical layouts the athlete's latest
 * consultation and its medical event. The static GetLatestDefault* methods read the field's
 * LatestDefaultType, call the matching instance lookup on a LatestValueHelper, and keep their
 * starting default when no helper is given or no value is found. Instance lookups branch on layout
 * type. Wizard layouts first map each field through MedicalFieldType to a field of the parent
 * layout and then run the normal assessment lookup. Each lookup stores what it loads in
 * per-instance dictionaries, so later calls on the same instance reuse earlier database results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;

namespace AMSApp.Helpers
{
	/// <summary>
	/// Holds the caches shared by every lookup below; reusing one instance across the fields of a
	/// layout lets each cached query run once per key instead of once per field.
	/// </summary>
	public sealed class LatestValueHelper
	{
		/// <summary>
		/// Layouts found by id for the wizard lookups; a layout that Find does not return is not
		/// stored, so a later call repeats the Find.
		/// </summary>
		private readonly Dictionary<int, Layout> _layoutDictionary;
		/// <summary>
		/// Fields of a parent layout keyed first by parent layout id and then by FieldId; wizard
		/// fields are resolved to parent fields through this map.
		/// </summary>
		private readonly Dictionary<int, Dictionary<int, LayoutField>> _layoutFieldDictionary;
		/// <summary>
		/// Fields of the latest assessment per athlete id, keyed by field Id; a null value is
		/// stored when the athlete has no assessment, so that case is not queried again.
		/// </summary>
		private readonly Dictionary<int, Dictionary<int, AssessmentField>> _assessmentPersonIdToAssessmentFieldsDictionary;
		/// <summary>
		/// Same as the athlete map but keyed by the athlete and recorder pair, with null also
		/// stored for no assessment.
		/// </summary>
		private readonly Dictionary<PersonIdCreatorIdKey, Dictionary<int, AssessmentField>> _assessmentPersonIdCreatorIdToAssessmentFieldsDictionary;
		/// <summary>
		/// Fields of the latest assessment per recorder id, with null stored when the recorder has
		/// no assessment.
		/// </summary>
		private readonly Dictionary<int, Dictionary<int, AssessmentField>> _creatorIdToAssessmentFieldsDictionary;
		/// <summary>
		/// Medical events found by id; each entry is added in the same step as its fields in the
		/// next map.
		/// </summary>
		private readonly Dictionary<int, MedicalEvent> _medicalEventDictionary;
		/// <summary>
		/// Medical event fields per medical event id; the indexer reads in the medical lookups rely
		/// on a key here whenever the event is in the medical event map.
		/// </summary>
		private readonly Dictionary<int, MedicalEventField[]> _medicalEventToMedicalEventFieldsDictionary;
		/// <summary>
		/// Latest consultation per medical event id; a medical event without consultations is not
		/// stored.
		/// </summary>
		private readonly Dictionary<int, Consultation> _medicalEventIdToLatestConsultationDictionary;
		/// <summary>
		/// Latest consultation per athlete id across all of the athlete's medical events; an
		/// athlete without consultations is not stored.
		/// </summary>
		private readonly Dictionary<int, Consultation> _personIdToConsultation;
		/// <summary>
		/// Consultation fields per consultation id, stored whenever a consultation enters either
		/// consultation map; the indexer reads below depend on that.
		/// </summary>
		private readonly Dictionary<int, ConsultationField[]> _consultationIdToConsultationFields;

		/// <summary>
		/// All caches start empty; nothing is loaded until a lookup runs.
		/// </summary>
		public LatestValueHelper()
		{
			_consultationIdToConsultationFields = new Dictionary<int, ConsultationField[]>();
			_medicalEventIdToLatestConsultationDictionary = new Dictionary<int, Consultation>();
			_personIdToConsultation = new Dictionary<int, Consultation>();
			_medicalEventDictionary = new Dictionary<int, MedicalEvent>();
			_creatorIdToAssessmentFieldsDictionary = new Dictionary<int, Dictionary<int, AssessmentField>>();
			_assessmentPersonIdToAssessmentFieldsDictionary = new Dictionary<int, Dictionary<int, AssessmentField>>();
			_layoutDictionary = new Dictionary<int, Layout>();
			_layoutFieldDictionary = new Dictionary<int, Dictionary<int, LayoutField>>();
			_medicalEventToMedicalEventFieldsDictionary = new Dictionary<int, MedicalEventField[]>();
			_assessmentPersonIdCreatorIdToAssessmentFieldsDictionary = new Dictionary<PersonIdCreatorIdKey, Dictionary<int, AssessmentField>>();
		}

		/// <summary>
		/// Requests, for this one layout, the newest assessment for each kind of latest default its
		/// fields use. The arrays only mark which kinds occur, so ten Creator fields still lead to
		/// a single Creator query.
		/// </summary>
		public async Task LoadForAssessmentLayoutFields(DbAccessLayerContainer dalContainer, Layout layout, ICollection<LayoutField> layoutFields, int creatorId, int athleteId)
		{
			int[] athletePersonIds = null;
			int[] creatorIds = null;
			int[] bothPersonIds = null;
			int[] bothCreatorIds = null;
			foreach (var layoutField in layoutFields)
			{
				// Types other than these three, such as Now or Self, need no assessment and cause
				// no request.
				switch ((LatestDefaultType)layoutField.LatestDefaultType)
				{
					case LatestDefaultType.Creator:
						creatorIds = new[] { creatorId };
						break;
					case LatestDefaultType.Athlete:
						athletePersonIds = new[] { athleteId };
						break;
					case LatestDefaultType.CreatorPerAthlete:
						bothCreatorIds = new[] { creatorId };
						bothPersonIds = new[] { athleteId };
						break;
				}
			}

			// Athlete-only request: the athlete id goes in the person position and the recorder
			// position is null.
			if (athletePersonIds != null)
			{
				// Each request is limited to the layout id and ordered by date created, newest
				// first.
				await SelectAssessmentViewModel.FetchAssessmentsFromAMS(dalContainer, FP.UnknownDate, FP.UnknownDate, 1, false, new[] { layout.LayoutId },
					athletePersonIds, null, null,
					new[] { new OrderByField {FieldName = AssessmentFieldIndex.fldDateCreated.ToString(), Ascending = false}});
			}

			// Recorder-only request: the person position is null and the recorder id goes in the
			// recorder position.
			if (creatorIds != null)
			{
				await SelectAssessmentViewModel.FetchAssessmentsFromAMS(dalContainer, FP.UnknownDate, FP.UnknownDate, 1, false, new[] { layout.LayoutId },
					null, null, creatorIds,
					new[] { new OrderByField {FieldName = AssessmentFieldIndex.fldDateCreated.ToString(), Ascending = false}});
			}

			// Both arrays are set together by the CreatorPerAthlete case, so this request filters
			// on the athlete and the recorder at once.
			if (bothCreatorIds != null && bothPersonIds != null)
			{
				await SelectAssessmentViewModel.FetchAssessmentsFromAMS(dalContainer, FP.UnknownDate, FP.UnknownDate, 1, false, new[] { layout.LayoutId },
					bothPersonIds, null, bothCreatorIds,
					new[] { new OrderByField {FieldName = AssessmentFieldIndex.fldDateCreated.ToString(), Ascending = false}});
			}
		}
		
		/// <summary>
		/// Returns null when the layout type is neither Assessment nor AssessmentWizard or no value
		/// was recorded by this recorder.
		/// </summary>
		public TypedValue GetLatestFieldValueByCreatorId(IDataAccess dal, int creatorId, LayoutField layoutField, Layout layout)
		{
			// Looks up the raw assessment field first and converts it by the layout field's value
			// type; a field whose value type has no conversion also yields null.
			var assessmentField = GetLatestAssessmentFieldValueByCreatorId(dal, creatorId, layoutField, layout);
			TypedValue result = null;
			if (assessmentField != null)
			{
				result = GetTypedValueFromAssessmentField(layoutField, assessmentField);
			}
			return result;
		}

		/// <summary>
		/// Assessment layouts read their own fields; wizard layouts resolve the field in the parent
		/// layout first; every other layout type gives null here.
		/// </summary>
		public AssessmentField GetLatestAssessmentFieldValueByCreatorId(IDataAccess dal, int creatorId, LayoutField layoutField, Layout layout)
		{
			switch ((LayoutType)layout.LayoutType)
			{
				case LayoutType.Assessment:
					return GetLatestAssessmentFieldValueByCreatorId(dal, creatorId, layoutField);
				case LayoutType.AssessmentWizard:
					return GetLatestWizardAssessmentFieldValueByCreatorId(dal, creatorId, layoutField);
				default:
					return null;
			}
		}

		/// <summary>
		/// Same branching keyed by athlete and recorder; only Assessment and AssessmentWizard
		/// layouts are answered, so medical layouts give null on this path.
		/// </summary>
		public TypedValue GetLatestFieldValueByPersonIdCreatorId(IDataAccess dal, UserContextRoleMember userContextRoleMember, int personId, int creatorId, LayoutField layoutField, Layout layout)
		{
			AssessmentField assessmentField;
			switch ((LayoutType) layout.LayoutType)
			{
				case LayoutType.Assessment:
					assessmentField = GetLatestAssessmentFieldValueByAssessmentPersonIdCreatorId(dal, personId, creatorId, layoutField);
					break;
				case LayoutType.AssessmentWizard:
					assessmentField = GetLatestWizardAssessmentFieldValueByAssessmentPersonIdCreatorId(dal, personId, creatorId, layoutField);
					break;
				default:
					assessmentField = null;
					break;
			}
			TypedValue result = null;
			if (assessmentField != null)
			{
				result = GetTypedValueFromAssessmentField(layoutField, assessmentField);
			}
			return result;
		}

		/// <summary>
		/// Latest value for the athlete regardless of recorder; this is the only path that also
		/// answers medical layouts from consultation data.
		/// </summary>
		public TypedValue GetLatestFieldValueByPersonId(IDataAccess dal, UserContextRoleMember userContextRoleMember, int personId, LayoutField layoutField, Layout layout)
		{
			AssessmentField assessmentField;
			switch ((LayoutType) layout.LayoutType)
			{
				case LayoutType.Assessment:
					assessmentField = GetLatestAssessmentFieldValueByAssessmentPersonId(dal, personId, layoutField);
					break;
				case LayoutType.AssessmentWizard:
					assessmentField = GetLatestWizardAssessmentFieldValueByAssessmentPersonId(dal, personId, layoutField);
					break;
				default:
					// Layout types outside Assessment and AssessmentWizard are answered from the
					// athlete's latest consultation only when they are medical layout types;
					// others give null.
					if (Layout.GetMedicalLayoutTypes().Contains((LayoutType) layout.LayoutType))
					{
						// Returns directly because the medical path already yields a TypedValue
						// rather than an AssessmentField.
						return GetLatestFieldValueByPersonIdForMedicalLayout(dal, userContextRoleMember, personId, layoutField, layout);
					}

					assessmentField = null;
					break;
			}
			TypedValue result = null;
			if (assessmentField != null)
			{
				result = GetTypedValueFromAssessmentField(layoutField, assessmentField);
			}
			return result;
		}

		/// <summary>
		/// Copies only the column that matches the field's value type, for example a Double field
		/// takes FloatValue into DoubleValue; types such as File or Soreness give null, which every
		/// caller treats as no previous value.
		/// </summary>
		private static TypedValue GetTypedValueFromAssessmentField(LayoutField layoutField, AssessmentField assessmentField)
		{
			TypedValue result;
			var valueType = LayoutViewModel.GetValueType(layoutField);
			switch (valueType)
			{
				case FieldValueType.String:
					result = new TypedValue { Type = valueType, StringValue = assessmentField.StringValue };
					break;
				case FieldValueType.Bool:
					result = new TypedValue { Type = valueType, BoolValue = assessmentField.BooleanValue };
					break;
				case FieldValueType.DateTime:
					result = new TypedValue { Type = valueType, DateTimeValue = assessmentField.DateTimeValue };
					break;
				case FieldValueType.Double:
					result = new TypedValue { Type = valueType, DoubleValue = assessmentField.FloatValue };
					break;
				case FieldValueType.Int32:
					result = new TypedValue { Type = valueType, Int32Value = assessmentField.IntegerValue };
					break;
				default:
					result = null;
					break;
			}

			return result;
		}


		/// <summary>
		/// Reads the field from the athlete's newest consultation together with the medical event
		/// that consultation belongs to. Newest means latest DateConsulted, with the higher
		/// ConsultationId breaking ties: two consultations on one date with ids 7 and 9 give 9.
		/// </summary>
		public TypedValue GetLatestFieldValueByPersonIdForMedicalLayout(IDataAccess dal, UserContextRoleMember userContextRoleMember, int personId, LayoutField layoutField, Layout layout)
		{
			//Get latest for Consultation layout
			if (!_personIdToConsultation.TryGetValue(personId, out var consultation))
			{
				consultation = dal.GetConsultationsByPersonId(SiteHelper.GetStore(userContextRoleMember.RegionId, userContextRoleMember.RoleId), personId)
					.OrderByDescending(x => x.DateConsulted)
					.ThenByDescending(x => x.ConsultationId)
					.FirstOrDefault();
				// An athlete with no consultation is not cached, so each call for that athlete
				// queries again.
				ConsultationField[] cfs = new ConsultationField[0];
				if (consultation != null)
				{
					_personIdToConsultation.Add(personId, consultation);
					// Fields are stored under the consultation id at the same time as the
					// consultation, which keeps the indexer read further down valid.
					cfs = ConsultationFieldOrm.FindAll(dal.Orm).Where(x => x.ConsultationId == consultation.ConsultationId).ToArray();
					_consultationIdToConsultationFields[consultation.ConsultationId] = cfs;
				}
			}

			if (consultation == null) return null;

			//We should always have a Consultation at this point.
			if (!_medicalEventDictionary.TryGetValue(consultation.MedicalEventId, out var medicalEvent))
			{
				medicalEvent = new MedicalEvent();
				// Find reports whether the event exists; an event that is not found is not cached
				// and the method returns null.
				if (medicalEvent.Find(dal.Orm, consultation.MedicalEventId, false))
				{
					// The event's fields are cached together with the event, so the indexer read
					// below finds them whenever the event came from the cache.
					var mefs = MedicalEventFieldOrm.FindAll(dal.Orm).Where(x => x.MedicalEventId == medicalEvent.MedicalEventId).ToArray();
					_medicalEventDictionary.Add(consultation.MedicalEventId, medicalEvent);
					_medicalEventToMedicalEventFieldsDictionary.Add(consultation.MedicalEventId, mefs);
				}
				else
				{
					medicalEvent = null;
				}
			}

			if (medicalEvent == null) return null;

			// Either match may be null when the field has no saved value; the null is still passed
			// on inside its one-element array.
			var fields = _consultationIdToConsultationFields[consultation.ConsultationId].FirstOrDefault(x => x.ConsultationId == consultation.ConsultationId && x.LayoutFieldId == layoutField.FieldId);
			var medicalEventFields = _medicalEventToMedicalEventFieldsDictionary[consultation.MedicalEventId].FirstOrDefault(x => x.MedicalEventId == consultation.MedicalEventId && x.LayoutFieldId == layoutField.FieldId);
			// Single-element arrays place the requested field at index 0, the index the converter
			// reads.
			ILayoutValues latestValues = new ConsultationLayoutValues(new[] { layoutField }, consultation, medicalEvent, new[] { fields }, new[] { medicalEventFields });
			return GetTypedValueFromConsultationMedicalEvent(layoutField, latestValues);
		}

		/// <summary>
		/// Works in the opposite order to the athlete path: the medical event is resolved first and
		/// then its newest consultation, ordered by DateConsulted and then ConsultationId, both
		/// descending.
		/// </summary>
		public TypedValue GetLatestFieldValueByMedicalEventId(IDataAccess dal, UserContextRoleMember userContextRoleMember, int medicalEventId, LayoutField layoutField)
		{
			//Get latest for Consultation layout
			if (!_medicalEventDictionary.TryGetValue(medicalEventId, out var medicalEvent))
			{
				medicalEvent = new MedicalEvent();
				if (medicalEvent.Find(dal.Orm, medicalEventId, false))
				{
					var mefs = MedicalEventFieldOrm.FindAll(dal.Orm).Where(x => x.MedicalEventId == medicalEvent.MedicalEventId).ToArray();
					_medicalEventDictionary.Add(medicalEventId, medicalEvent);
					_medicalEventToMedicalEventFieldsDictionary.Add(medicalEventId, mefs);
				}
				else
				{
					medicalEvent = null;
				}
			}

			if (medicalEvent == null) return null;

			// The consultation is cached per medical event here, separately from the per-athlete
			// consultation cache.
			if (!_medicalEventIdToLatestConsultationDictionary.TryGetValue(medicalEvent.MedicalEventId, out var consultation))
			{
				consultation = dal.GetConsultationsByMedicalEventId(SiteHelper.GetStore(userContextRoleMember.RegionId, userContextRoleMember.RoleId), medicalEvent.MedicalEventId)
					.OrderByDescending(x => x.DateConsulted)
					.ThenByDescending(x => x.ConsultationId)
					.FirstOrDefault();
				// A medical event with no consultations is not cached, so the consultation query
				// repeats on each call for it.
				if (consultation != null)
				{
					_medicalEventIdToLatestConsultationDictionary.Add(medicalEvent.MedicalEventId, consultation);
					var cfs = ConsultationFieldOrm.FindAll(dal.Orm).Where(x => x.ConsultationId == consultation.ConsultationId).ToArray();
					_consultationIdToConsultationFields[consultation.ConsultationId] = cfs;
				}
			}

			if (consultation == null) return null;

			var fields = _consultationIdToConsultationFields[consultation.ConsultationId].FirstOrDefault(x => x.ConsultationId == consultation.ConsultationId && x.LayoutFieldId == layoutField.FieldId);
			// Medical event fields are read by the requested id; the consultation was found
			// through that event, so the MedicalEventId filter selects the same event.
			var medicalEventFields = _medicalEventToMedicalEventFieldsDictionary[medicalEventId].FirstOrDefault(x => x.MedicalEventId == consultation.MedicalEventId && x.LayoutFieldId == layoutField.FieldId);
			ILayoutValues latestValues = new ConsultationLayoutValues(new[] { layoutField }, consultation, medicalEvent, new[] { fields }, new[] { medicalEventFields });
			return GetTypedValueFromConsultationMedicalEvent(layoutField, latestValues);
		}

		/// <summary>
		/// Reads index 0 of the single-field values built by the callers; Unknown, File and
		/// Soreness, and any type not listed, give null.
		/// </summary>
		private static TypedValue GetTypedValueFromConsultationMedicalEvent(LayoutField layoutField, ILayoutValues layoutValues)
		{
			TypedValue result = null;
			var valueType = LayoutViewModel.GetValueType(layoutField);
			switch (valueType)
			{
				case FieldValueType.Int32:
					result = new TypedValue { Int32Value = layoutValues.GetInt32Value(0), Type = valueType };
					break;
				case FieldValueType.String:
					result = new TypedValue { StringValue = layoutValues.GetStringValue(0), Type = valueType };
					break;
				case FieldValueType.DateTime:
					result = new TypedValue { DateTimeValue = layoutValues.GetDateTimeValue(0), Type = valueType };
					break;
				case FieldValueType.Double:
					result = new TypedValue { DoubleValue = layoutValues.GetDoubleValue(0), Type = valueType };
					break;
				case FieldValueType.Bool:
					result = new TypedValue { BoolValue = layoutValues.GetBooleanValue(0), Type = valueType };
					break;
				case FieldValueType.Unknown:
					break;
				case FieldValueType.File:
					break;
				case FieldValueType.Soreness:
					break;
			}
			return result;
		}

		/// <summary>
		/// The parameter named personId carries the recorder id here, as the creator-keyed callers
		/// pass it. The result, including null when the recorder has no assessment for the layout,
		/// is cached under that id.
		/// </summary>
		public AssessmentField GetLatestAssessmentFieldValueByCreatorId(IDataAccess dal, int personId, LayoutField layoutField)
		{
			if (!_creatorIdToAssessmentFieldsDictionary.TryGetValue(personId, out var assessmentFields))
			{
				var assessment = dal.GetLatestAssessmentByLayoutIdCreatorId(layoutField.LayoutId, personId);

				if (assessment != null)
				{
					// Keys the fields by their Id so the layout field's FieldId can find its
					// value; ToDictionary throws if two fields share an Id.
					assessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessment.TestId).ToDictionary(x => x.Id);
				}
				_creatorIdToAssessmentFieldsDictionary.Add(personId, assessmentFields);
			}
			AssessmentField result = null;
			// When no assessment was found the map is null, the null-conditional skips TryGetValue
			// and result stays null.
			assessmentFields?.TryGetValue(layoutField.FieldId, out result);
			return result;
		}

		public AssessmentField GetLatestAssessmentFieldValueByAssessmentPersonIdCreatorId(IDataAccess dal, int personId, int creatorId, LayoutField layoutField)
		{
			// Composite key for the athlete and recorder pair; the cache entry below is stored
			// under it.
			var key = new PersonIdCreatorIdKey(personId, creatorId);
			if (!_assessmentPersonIdCreatorIdToAssessmentFieldsDictionary.TryGetValue(key, out var assessmentFields))
			{
				// Latest assessment of this layout recorded by this recorder for this athlete.
				var assessment = dal.GetLatestAssessmentByLayoutIdPersonIdCreatorId(layoutField.LayoutId, personId, creatorId);

				if (assessment != null)
				{
					assessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessment.TestId).ToDictionary(x => x.Id);
				}
				_assessmentPersonIdCreatorIdToAssessmentFieldsDictionary.Add(key, assessmentFields);
			}
			AssessmentField result = null;
			assessmentFields?.TryGetValue(layoutField.FieldId, out result);
			return result;
		}

		public AssessmentField GetLatestAssessmentFieldValueByAssessmentPersonId(IDataAccess dal, int personId, LayoutField layoutField)
		{
			if (!_assessmentPersonIdToAssessmentFieldsDictionary.TryGetValue(personId, out var assessmentFields))
			{
				// Latest assessment of this layout for this athlete, whoever recorded it.
				var assessment = dal.GetLatestAssessmentByLayoutIdPersonId(layoutField.LayoutId, personId);

				if (assessment != null)
				{
					assessmentFields = dal.FindAssessmentFieldsByAssessmentId(assessment.TestId).ToDictionary(x => x.Id);
				}
				_assessmentPersonIdToAssessmentFieldsDictionary.Add(personId, assessmentFields);
			}

			AssessmentField result = null;
			assessmentFields?.TryGetValue(layoutField.FieldId, out result);
			return result;
		}

		/// <summary>
		/// Maps a wizard field to a parent layout field: the wizard field's MedicalFieldType is
		/// used as the FieldId in the parent layout, so MedicalFieldType 42 reads parent field 42.
		/// That parent field's latest value by this recorder is returned.
		/// </summary>
		public AssessmentField GetLatestWizardAssessmentFieldValueByCreatorId(IDataAccess dal, int personId, LayoutField layoutField)
		{
			if (!_layoutDictionary.TryGetValue(layoutField.LayoutId, out var layout))
			{
				layout = new Layout();
				if (layout.Find(dal.Orm, layoutField.LayoutId, false))
				{
					_layoutDictionary.Add(layoutField.LayoutId, layout);
				}
				else
				{
					layout = null;
				}
			}

			AssessmentField result = null;
			if (layout != null)
			{
				if (!_layoutFieldDictionary.TryGetValue(layout.ParentLayoutId, out var layoutFields))
				{
					// Loads every field of the parent layout once and keys them by FieldId; other
					// wizard fields of the same parent reuse this map.
					layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { layout.ParentLayoutId }).ToDictionary(x => x.FieldId);
					_layoutFieldDictionary.Add(layout.ParentLayoutId, layoutFields);
				}

				// A MedicalFieldType with no matching parent field leaves the result null.
				if (layoutFields.TryGetValue(layoutField.MedicalFieldType, out var layoutFieldLocal))
				{
					result = GetLatestAssessmentFieldValueByCreatorId(dal, personId, layoutFieldLocal);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the parent layout field a wizard field maps to, using the same layout and
		/// parent-field caches as the wizard lookups; null when the wizard layout or the mapping is
		/// not found.
		/// </summary>
		private LayoutField GetLayoutFieldFromWizardLayoutField(IDataAccess dal, LayoutField layoutField)
		{
			if (!_layoutDictionary.TryGetValue(layoutField.LayoutId, out var layout))
			{
				layout = new Layout();
				if (layout.Find(dal.Orm, layoutField.LayoutId, false))
				{
					_layoutDictionary.Add(layoutField.LayoutId, layout);
				}
				else
				{
					layout = null;
				}
			}

			LayoutField result = null;
			if (layout != null)
			{
				if (!_layoutFieldDictionary.TryGetValue(layout.ParentLayoutId, out var layoutFields))
				{
					layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { layout.ParentLayoutId }).ToDictionary(x => x.FieldId);
					_layoutFieldDictionary.Add(layout.ParentLayoutId, layoutFields);
				}

				layoutFields.TryGetValue(layoutField.MedicalFieldType, out result);
			}
			return result;
		}

		/// <summary>
		/// Wizard form of the athlete-and-recorder lookup; the mapped parent field is looked up
		/// through the cache keyed by that pair.
		/// </summary>
		public AssessmentField GetLatestWizardAssessmentFieldValueByAssessmentPersonIdCreatorId(IDataAccess dal, int personId, int creatorId, LayoutField layoutField)
		{
			if (!_layoutDictionary.TryGetValue(layoutField.LayoutId, out var layout))
			{
				layout = new Layout();
				if (layout.Find(dal.Orm, layoutField.LayoutId, false))
				{
					_layoutDictionary.Add(layoutField.LayoutId, layout);
				}
				else
				{
					layout = null;
				}
			}

			AssessmentField result = null;
			if (layout != null)
			{
				if (!_layoutFieldDictionary.TryGetValue(layout.ParentLayoutId, out var layoutFields))
				{
					layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { layout.ParentLayoutId }).ToDictionary(x => x.FieldId);
					_layoutFieldDictionary.Add(layout.ParentLayoutId, layoutFields);
				}

				if (layoutFields.TryGetValue(layoutField.MedicalFieldType, out var layoutFieldLocal))
				{
					result = GetLatestAssessmentFieldValueByAssessmentPersonIdCreatorId(dal, personId, creatorId, layoutFieldLocal);
				}
			}
			return result;
		}

		/// <summary>
		/// Wizard form of the athlete-only lookup; the mapped parent field is looked up through the
		/// per-athlete assessment cache.
		/// </summary>
		public AssessmentField GetLatestWizardAssessmentFieldValueByAssessmentPersonId(IDataAccess dal, int personId, LayoutField layoutField)
		{
			if (!_layoutDictionary.TryGetValue(layoutField.LayoutId, out var layout))
			{
				layout = new Layout();
				if (layout.Find(dal.Orm, layoutField.LayoutId, false))
				{
					_layoutDictionary.Add(layoutField.LayoutId, layout);
				}
				else
				{
					layout = null;
				}
			}

			AssessmentField result = null;
			if (layout != null)
			{
				if (!_layoutFieldDictionary.TryGetValue(layout.ParentLayoutId, out var layoutFields))
				{
					layoutFields = dal.GetLayoutFieldsByLayoutId(new[] { layout.ParentLayoutId }).ToDictionary(x => x.FieldId);
					_layoutFieldDictionary.Add(layout.ParentLayoutId, layoutFields);
				}

				if (layoutFields.TryGetValue(layoutField.MedicalFieldType, out var layoutFieldLocal))
				{
					result = GetLatestAssessmentFieldValueByAssessmentPersonId(dal, personId, layoutFieldLocal);
				}
			}
			return result;
		}

		/// <summary>
		/// Starts from the field's DefaultBooleanValue and replaces it only when a helper is given
		/// and a previous value is found; Now, Self and any other type keep the default.
		/// </summary>
		public static bool GetLatestDefaultBooleanValue(IDataAccess dal, UserContextRoleMember userContextRoleMember, LayoutField layoutField, int creatorId, int athleteId, LatestValueHelper getLatestHelper, Layout layout)
		{
			var result = layoutField.DefaultBooleanValue;
			if (getLatestHelper != null)
			{
				var type = (LatestDefaultType)layoutField.LatestDefaultType;
				switch (type)
				{
					case LatestDefaultType.Creator:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByCreatorId(dal, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.BoolValue;
							}
							break;
						}
					case LatestDefaultType.Athlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonId(dal, userContextRoleMember, athleteId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.BoolValue;
							}
							break;
						}
					case LatestDefaultType.CreatorPerAthlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonIdCreatorId(dal, userContextRoleMember, athleteId, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.BoolValue;
							}
							break;
						}
				}
			}

			return result;
		}

		public static DateTime GetLatestDefaultDateTimeValue(IDataAccess dal, UserContextRoleMember userContextRoleMember, LayoutField layoutField, int creatorId, int athleteId, LatestValueHelper getLatestHelper, Layout layout)
		{
			// Starts from FP.UnknownDate rather than a value on the field; every branch, Now
			// included, runs only when a helper is given.
			DateTime result = FP.UnknownDate;
			if (getLatestHelper != null)
			{
				var type = (LatestDefaultType)layoutField.LatestDefaultType;
				switch (type)
				{
					case LatestDefaultType.Creator:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByCreatorId(dal, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.DateTimeValue;
							}
							break;
						}
					case LatestDefaultType.Athlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonId(dal, userContextRoleMember, athleteId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.DateTimeValue;
							}

							break;
						}
					case LatestDefaultType.CreatorPerAthlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonIdCreatorId(dal, userContextRoleMember, athleteId, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.DateTimeValue;
							}
							break;
						}
					case LatestDefaultType.Now:
						var now = DateTime.Now;
						// Drops seconds and fractions, so 14:37:52.8 becomes 14:37:00; this
						// constructor gives a DateTimeKind of Unspecified.
						result = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Int32 and Double are formatted with the current UI culture, so 3.5 becomes "3,5" under a
		/// culture using a decimal comma; String passes through, and Bool, DateTime, Soreness and
		/// any other type give an empty string.
		/// </summary>
		static string GetValue(LayoutField layoutField, TypedValue value)
		{
			string result = string.Empty;
			switch (value.Type)
			{
				case FieldValueType.Int32:
					result = value.Int32Value.ToString(CultureInfo.CurrentUICulture);
					break;
				case FieldValueType.String:
					result = value.StringValue;
					break;
				case FieldValueType.Double:
					result = value.DoubleValue.ToString(CultureInfo.CurrentUICulture);
					break;
				case FieldValueType.DateTime:
					break;
				case FieldValueType.Soreness:
					break;
			}

			return result;
		}

		public static string GetLatestDefaultValue(IDataAccess dal, UserContextRoleMember userContextRoleMember, LayoutField layoutField, int creatorId, int athleteId, LatestValueHelper getLatestHelper, Layout layout)
		{
			// Starts from DefaultStringValue, yet a found value replaces it even when GetValue
			// turns it into an empty string: a previous Bool or DateTime value yields "" rather
			// than the default.
			string result = layoutField.DefaultStringValue;

			if (getLatestHelper != null)
			{
				var type = (LatestDefaultType)layoutField.LatestDefaultType;
				switch (type)
				{
					case LatestDefaultType.Creator:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByCreatorId(dal, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = GetValue(layoutField, prevValue);
							}
							break;
						}
					case LatestDefaultType.Athlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonId(dal, userContextRoleMember, athleteId, layoutField, layout);
							if (prevValue != null)
							{
								result = GetValue(layoutField, prevValue);
							}
							break;
						}
					case LatestDefaultType.CreatorPerAthlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonIdCreatorId(dal, userContextRoleMember, athleteId, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = GetValue(layoutField, prevValue);
							}
							break;
						}
				}
			}

			return result;
		}

		public static int GetLatestDefaultEntityValue(IDataAccess dal, UserContextRoleMember userContextRoleMember, LayoutField layoutField, int creatorId, int athleteId, LatestValueHelper getLatestHelper, Layout layout)
		{
			// Starts from DefaultEntityValue and replaces it with the Int32Value of a found
			// previous value.
			var result = layoutField.DefaultEntityValue;

			if (getLatestHelper != null)
			{
				var type = (LatestDefaultType)layoutField.LatestDefaultType;
				switch (type)
				{
					case LatestDefaultType.Creator:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByCreatorId(dal, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.Int32Value;
							}
							break;
						}
					case LatestDefaultType.Athlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonId(dal, userContextRoleMember, athleteId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.Int32Value;
							}
							break;
						}
					case LatestDefaultType.CreatorPerAthlete:
						{
							var prevValue = getLatestHelper.GetLatestFieldValueByPersonIdCreatorId(dal, userContextRoleMember, athleteId, creatorId, layoutField, layout);
							if (prevValue != null)
							{
								result = prevValue.Int32Value;
							}
							break;
						}
					// Self defaults the entity to the recorder id itself, without any
					// lookup.
					case LatestDefaultType.Self:
						result = creatorId;
						break;
				}
			}
			return result;
		}
	}
}
