/*
 * Wraps one RecordData laid out by MedicalEventMetadata.Invariant and gives it typed access. Each
 * scalar property casts a MedicalEventFieldIndex member to int and calls the matching Get or Set
 * method on that record, so the wrapper holds no values of its own. Groups of numbered fields,
 * such as fldInjuryRestriction0 to fldInjuryRestriction4, are reached through Get and Set methods.
 * These take a position and look up the field in a static array of enum values. Every write goes
 * straight into _data, so any code holding the same RecordData, through the RecordData property or
 * the constructor argument, sees each change at once.
 */
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class MedicalEvent
    {
        /// <summary>
        /// The only state of an instance. The reference never changes after construction, but every
        /// setter below mutates the record it points to.
        /// </summary>
        private readonly RecordData _data;

        /// <summary>
        /// Builds a fresh record from the invariant metadata, so a wrapper made this way is the
        /// only holder of its record until the RecordData property hands it out.
        /// </summary>
        public MedicalEvent()
        {
            _data = new RecordData(MedicalEventMetadata.Invariant);
        }

        /// <summary>
        /// Passes the record and the invariant metadata to Utilities.ValidateRecordData before
        /// keeping it. The record is stored by reference, not copied, so from then on the caller
        /// and this wrapper share one record.
        /// </summary>
        public MedicalEvent(RecordData data)
        {
            Utilities.ValidateRecordData(data, MedicalEventMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Behaves exactly like the one-argument constructor, validation included; Clone goes
        /// through it.
        /// </summary>
        public static MedicalEvent Create(RecordData data)
        {
            return new MedicalEvent(data);
        }

        /// <summary>
        /// Returns the wrapped record itself, not a copy, so writes made through it show up in this
        /// wrapper's properties.
        /// </summary>
        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Wraps the result of RecordData.Clone rather than _data, so the new wrapper does not hold
        /// this instance's record reference. Going through Create also validates the copy again.
        /// </summary>
        public MedicalEvent Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Backed by fldMedicalEvent, the field that MedicalEventFieldMetadata names as the target
        /// of the foreign key from tblMedicalEventField.
        /// </summary>
        public int MedicalEventId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldMedicalEvent); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldMedicalEvent, value); }
        }

        public int PersonId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldPerson); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldPerson, value); }
        }

        public int InjuryCodeId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjuryCode); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjuryCode, value); }
        }

        public string InjuryMechanismText
        {
            get { return _data.GetString((int)MedicalEventFieldIndex.fldInjuryMechanismText); }
            set { _data.SetString((int)MedicalEventFieldIndex.fldInjuryMechanismText, value); }
        }

        /// <summary>
        /// InjuryDateTime, DateReturnTraining and DateReturnPlay are three independent DateTime
        /// fields, and nothing in this class checks their order against each other.
        /// </summary>
        public DateTime InjuryDateTime
        {
            get { return _data.GetDateTime((int)MedicalEventFieldIndex.fldInjuryDateTime); }
            set { _data.SetDateTime((int)MedicalEventFieldIndex.fldInjuryDateTime, value); }
        }

        public DateTime DateReturnTraining
        {
            get { return _data.GetDateTime((int)MedicalEventFieldIndex.fldDateReturnTraining); }
            set { _data.SetDateTime((int)MedicalEventFieldIndex.fldDateReturnTraining, value); }
        }

        public DateTime DateReturnPlay
        {
            get { return _data.GetDateTime((int)MedicalEventFieldIndex.fldDateReturnPlay); }
            set { _data.SetDateTime((int)MedicalEventFieldIndex.fldDateReturnPlay, value); }
        }

        /// <summary>
        /// Reads and writes fldActivity, so trace storage by that enum member rather than by the
        /// property name.
        /// </summary>
        public int OnsetActivityId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldActivity); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldActivity, value); }
        }

        public int ImmediateOutcomeId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldImmediateOutcome); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldImmediateOutcome, value); }
        }

        public int InjuryPresentationId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjuryPresentation); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjuryPresentation, value); }
        }

        public int InjurySeverityId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjurySeverity); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjurySeverity, value); }
        }

        /// <summary>
        /// The index picks a slot in _injuryRestrictionIdFieldIndexes, from 0 to 4. For example,
        /// index 2 writes fldInjuryRestriction2, while index 5 or -1 throws
        /// IndexOutOfRangeException from the array lookup before the record is touched.
        /// </summary>
        public void SetInjuryRestrictionId(int index, int value) { _data.SetInt32((int)_injuryRestrictionIdFieldIndexes[index], value); }

        /// <summary>
        /// Chooses the slot the same way as SetInjuryRestrictionId and has the same 0 to 4 range.
        /// </summary>
        public int GetInjuryRestrictionId(int index) { return _data.GetInt32((int)_injuryRestrictionIdFieldIndexes[index]); }

        public string Summary
        {
            get { return _data.GetString((int)MedicalEventFieldIndex.fldSummary); }
            set { _data.SetString((int)MedicalEventFieldIndex.fldSummary, value); }
        }

        public int SeasonId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldSeason); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldSeason, value); }
        }

        public int MatchId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldMatch); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldMatch, value); }
        }

        public int TeamBattingId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldTeamBatting); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldTeamBatting, value); }
        }

        public int Inning
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInning); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInning, value); }
        }

        public int Ball
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldBall); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldBall, value); }
        }

        public int Over
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldOver); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldOver, value); }
        }

        public int VenueId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldVenue); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldVenue, value); }
        }

        public int PositionId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldPosition); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldPosition, value); }
        }

        public int InjuryLateralityId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjuryLaterality); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjuryLaterality, value); }
        }

        /// <summary>
        /// Survey status slots run from 0 to 4 through _surveyStatusIdFieldIndexes; a position
        /// outside that range throws from the array lookup.
        /// </summary>
        public void SetSurveyStatusId(int index, int value) { _data.SetInt32((int)_surveyStatusIdFieldIndexes[index], value); }

        public int GetSurveyStatusId(int index) { return _data.GetInt32((int)_surveyStatusIdFieldIndexes[index]); }

        /// <summary>
        /// Expected missed games slots also run from 0 to 4, through their own array.
        /// </summary>
        public void SetExpectedMissedGamesId(int index, int value) { _data.SetInt32((int)_expectedMissedGamesIdFieldIndexes[index], value); }

        public int GetExpectedMissedGamesId(int index) { return _data.GetInt32((int)_expectedMissedGamesIdFieldIndexes[index]); }

        public string Brief
        {
            get { return _data.GetString((int)MedicalEventFieldIndex.fldBrief); }
            set { _data.SetString((int)MedicalEventFieldIndex.fldBrief, value); }
        }

        /// <summary>
        /// DateCreated, CreatorId, DateLastUpdated and LastUpdatorId are plain fields. No setter in
        /// this class fills them in, so they hold whatever callers last wrote.
        /// </summary>
        public DateTime DateCreated
        {
            get { return _data.GetDateTime((int)MedicalEventFieldIndex.fldDateCreated); }
            set { _data.SetDateTime((int)MedicalEventFieldIndex.fldDateCreated, value); }
        }

        public int CreatorId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldCreator); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldCreator, value); }
        }

        public DateTime DateLastUpdated
        {
            get { return _data.GetDateTime((int)MedicalEventFieldIndex.fldDateLastUpdated); }
            set { _data.SetDateTime((int)MedicalEventFieldIndex.fldDateLastUpdated, value); }
        }

        public int LastUpdatorId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldLastUpdator); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldLastUpdator, value); }
        }

        /// <summary>
        /// Maps positions 0 to 4 to the numbered restriction fields, and array order is position
        /// order, so reordering entries changes which field each index reaches. Static initializers
        /// run before any instance member can read the array, so declaring it below the methods
        /// that use it is harmless.
        /// </summary>
        private static readonly MedicalEventFieldIndex[] _injuryRestrictionIdFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldInjuryRestriction0, MedicalEventFieldIndex.fldInjuryRestriction1, MedicalEventFieldIndex.fldInjuryRestriction2, MedicalEventFieldIndex.fldInjuryRestriction3, MedicalEventFieldIndex.fldInjuryRestriction4
        };

        private static readonly MedicalEventFieldIndex[] _surveyStatusIdFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldSurveyStatus0, MedicalEventFieldIndex.fldSurveyStatus1, MedicalEventFieldIndex.fldSurveyStatus2, MedicalEventFieldIndex.fldSurveyStatus3, MedicalEventFieldIndex.fldSurveyStatus4
        };

        private static readonly MedicalEventFieldIndex[] _expectedMissedGamesIdFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldExpectedMissedGames0, MedicalEventFieldIndex.fldExpectedMissedGames1, MedicalEventFieldIndex.fldExpectedMissedGames2, MedicalEventFieldIndex.fldExpectedMissedGames3, MedicalEventFieldIndex.fldExpectedMissedGames4
        };

        /// <summary>
        /// Onset values have twelve slots, 0 to 11, through _onsetInt32ValueFieldIndexes. Index 11
        /// writes fldOnsetInt32Value11, and index 12 throws.
        /// </summary>
        public void SetOnsetInt32ValueId(int index, int value) { _data.SetInt32((int)_onsetInt32ValueFieldIndexes[index], value); }

        public int GetOnsetInt32ValueId(int index) { return _data.GetInt32((int)_onsetInt32ValueFieldIndexes[index]); }

        /// <summary>
        /// Outcome values use a separate table of twelve slots, so the same index reaches a
        /// different field than it does in SetOnsetInt32ValueId.
        /// </summary>
        public void SetOutcomeInt32ValueId(int index, int value) { _data.SetInt32((int)_outcomeInt32ValueFieldIndexes[index], value); }

        public int GetOutcomeInt32ValueId(int index) { return _data.GetInt32((int)_outcomeInt32ValueFieldIndexes[index]); }

        /// <summary>
        /// Backed by fldInjuryLocationId, whose name does not follow the property name.
        /// </summary>
        public int OnsetLocationId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjuryLocationId); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjuryLocationId, value); }
        }

        public int InjuryMechanismId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjuryMechanismId); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjuryMechanismId, value); }
        }

        public int InjurySurfaceId
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldInjurySurfaceId); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldInjurySurfaceId, value); }
        }

        private static readonly MedicalEventFieldIndex[] _onsetInt32ValueFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldOnsetInt32Value0, MedicalEventFieldIndex.fldOnsetInt32Value1, MedicalEventFieldIndex.fldOnsetInt32Value2, MedicalEventFieldIndex.fldOnsetInt32Value3, MedicalEventFieldIndex.fldOnsetInt32Value4, MedicalEventFieldIndex.fldOnsetInt32Value5, MedicalEventFieldIndex.fldOnsetInt32Value6, MedicalEventFieldIndex.fldOnsetInt32Value7, MedicalEventFieldIndex.fldOnsetInt32Value8, MedicalEventFieldIndex.fldOnsetInt32Value9, MedicalEventFieldIndex.fldOnsetInt32Value10, MedicalEventFieldIndex.fldOnsetInt32Value11
        };

        private static readonly MedicalEventFieldIndex[] _outcomeInt32ValueFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldOutcomeInt32Value0, MedicalEventFieldIndex.fldOutcomeInt32Value1, MedicalEventFieldIndex.fldOutcomeInt32Value2, MedicalEventFieldIndex.fldOutcomeInt32Value3, MedicalEventFieldIndex.fldOutcomeInt32Value4, MedicalEventFieldIndex.fldOutcomeInt32Value5, MedicalEventFieldIndex.fldOutcomeInt32Value6, MedicalEventFieldIndex.fldOutcomeInt32Value7, MedicalEventFieldIndex.fldOutcomeInt32Value8, MedicalEventFieldIndex.fldOutcomeInt32Value9, MedicalEventFieldIndex.fldOutcomeInt32Value10, MedicalEventFieldIndex.fldOutcomeInt32Value11
        };

        /// <summary>
        /// List code types have ten slots, 0 to 9, kept apart from the onset and outcome groups.
        /// </summary>
        public void SetListCodeTypeId(int index, int value) { _data.SetInt32((int)_listCodeTypeFieldIndexes[index], value); }

        public int GetListCodeTypeId(int index) { return _data.GetInt32((int)_listCodeTypeFieldIndexes[index]); }

        /// <summary>
        /// Text values have fifteen slots, 0 to 14, the largest numbered group in this class.
        /// </summary>
        public void SetTextValue(int index, string value) { _data.SetString((int)_textValueFieldIndexes[index], value); }

        public string GetTextValue(int index) { return _data.GetString((int)_textValueFieldIndexes[index]); }

        public int Layout
        {
            get { return _data.GetInt32((int)MedicalEventFieldIndex.fldLayout); }
            set { _data.SetInt32((int)MedicalEventFieldIndex.fldLayout, value); }
        }

        /// <summary>
        /// A single boolean field read through GetBoolean, kept apart from the numbered boolean
        /// slots behind _booleanValueFieldIndexes.
        /// </summary>
        public bool MonitorInjuryStatus
        {
            get { return _data.GetBoolean((int)MedicalEventFieldIndex.fldMonitorInjuryStatus); }
            set { _data.SetBoolean((int)MedicalEventFieldIndex.fldMonitorInjuryStatus, value); }
        }

        private static readonly MedicalEventFieldIndex[] _listCodeTypeFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldListCodeType0, MedicalEventFieldIndex.fldListCodeType1, MedicalEventFieldIndex.fldListCodeType2, MedicalEventFieldIndex.fldListCodeType3, MedicalEventFieldIndex.fldListCodeType4, MedicalEventFieldIndex.fldListCodeType5, MedicalEventFieldIndex.fldListCodeType6, MedicalEventFieldIndex.fldListCodeType7, MedicalEventFieldIndex.fldListCodeType8, MedicalEventFieldIndex.fldListCodeType9
        };

        private static readonly MedicalEventFieldIndex[] _textValueFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldTextValue0, MedicalEventFieldIndex.fldTextValue1, MedicalEventFieldIndex.fldTextValue2, MedicalEventFieldIndex.fldTextValue3, MedicalEventFieldIndex.fldTextValue4, MedicalEventFieldIndex.fldTextValue5, MedicalEventFieldIndex.fldTextValue6, MedicalEventFieldIndex.fldTextValue7, MedicalEventFieldIndex.fldTextValue8, MedicalEventFieldIndex.fldTextValue9, MedicalEventFieldIndex.fldTextValue10, MedicalEventFieldIndex.fldTextValue11, MedicalEventFieldIndex.fldTextValue12, MedicalEventFieldIndex.fldTextValue13, MedicalEventFieldIndex.fldTextValue14
        };

        /// <summary>
        /// Boolean slots run from 0 to 9; for example, index 9 writes fldBooleanValue9, and index
        /// 10 throws before the record is touched.
        /// </summary>
        public void SetBooleanValue(int index, bool value) { _data.SetBoolean((int)_booleanValueFieldIndexes[index], value); }

        public bool GetBooleanValue(int index) { return _data.GetBoolean((int)_booleanValueFieldIndexes[index]); }

        private static readonly MedicalEventFieldIndex[] _booleanValueFieldIndexes = new MedicalEventFieldIndex[]
        {
                MedicalEventFieldIndex.fldBooleanValue0, MedicalEventFieldIndex.fldBooleanValue1, MedicalEventFieldIndex.fldBooleanValue2, MedicalEventFieldIndex.fldBooleanValue3, MedicalEventFieldIndex.fldBooleanValue4, MedicalEventFieldIndex.fldBooleanValue5, MedicalEventFieldIndex.fldBooleanValue6, MedicalEventFieldIndex.fldBooleanValue7, MedicalEventFieldIndex.fldBooleanValue8, MedicalEventFieldIndex.fldBooleanValue9
        };
    }
}
