/*
 * Builds the schema description of tblConsultation once, when the type is first used, and hands
 * the same objects to every caller. GetInvariantMetadata combines four parts: the field list with
 * each field's default value, the primary key, two indexes and the foreign keys. The foreign-key
 * conditions are partly computed from layout types when the metadata is built. Instance wraps the
 * invariant part, so both properties describe the same table.
 */
namespace FenlaNor.AMS.Metadata
{
    using System;
    using System.Collections.Generic;
    using DalneTor;
    using DalneTor.Core;
    using FenlaNor.AMS.Core;
    using DalneTor.Metadata;

    #region 'MetadataInterface.Classes.tt'

    /// <summary>
    /// Type-safe singleton holder for invariant metadata.
    /// </summary>
    public static class ConsultationMetadata
    {
        #region 'MetadataInterface.Classes.Public.tt'

        /// <summary>
        /// The name of the associated database table.
        /// </summary>
        public const string TableName = "tblConsultation";

        /// <summary>
        /// Represents invariant portion of record metadata.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            // Returns the cached object built during type initialization, so every caller shares
            // one instance and the getter never rebuilds anything.
            get
            {
                return _invariantInstance;
            }
        }

        /// <summary>
        /// Represents record metadata.
        /// </summary>
        public static RecordMetadata Instance
        {
            // Shares the cached metadata in the same way; it is built from the very object that
            // Invariant returns.
            get
            {
                return _instance;
            }
        }

        #endregion

        #region 'MetadataInterface.Classes.Private.tt'

        /// <summary>
        /// C# runs static field initializers in textual order, so this line must stay above
        /// _instance. If the two lines were swapped, _instance would be built while this field is
        /// still null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Depends on _invariantInstance already being assigned, which the declaration order above
        /// guarantees.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        /// <summary>
        /// Calls the four builders inline as constructor arguments. A failure in any of them, such
        /// as an exception from the layout lookup in GetForeignKeys, surfaces as a
        /// TypeInitializationException on first use of this class.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // Each entry pairs a column name with its default value. Id columns start at
            // FP.UnknownId, dates at FP.UnknownDate, and flags at false, except
            // fldAutoNotificationEnabled, which starts true. fldConsultationLength starts at 0.
            // Text columns take string.Empty plus a number, which is 255 for fldWitnessedBy and 0
            // for the others.
            return new FieldInvariantMetadata[] {
				// fldConsultation
				new FieldInvariantMetadata("fldConsultation", FP.UnknownId),
				// fldConsultationType
				new FieldInvariantMetadata("fldConsultationType", FP.UnknownId),
				// fldPerson
				new FieldInvariantMetadata("fldPerson", FP.UnknownId),
				// fldMedicalEvent
				new FieldInvariantMetadata("fldMedicalEvent", FP.UnknownId),
				// fldConsultant
				new FieldInvariantMetadata("fldConsultant", FP.UnknownId),
				// fldDateConsulted
				new FieldInvariantMetadata("fldDateConsulted", FP.UnknownDate),
				// fldChronicity
				new FieldInvariantMetadata("fldChronicity", FP.UnknownId),
				// fldHistory
				new FieldInvariantMetadata("fldHistory", string.Empty, 0),
				// fldPhysicalExamination
				new FieldInvariantMetadata("fldPhysicalExamination", string.Empty, 0),
				// fldDiagnosticTestResults
				new FieldInvariantMetadata("fldDiagnosticTestResults", string.Empty, 0),
				// fldDiagnosis
				new FieldInvariantMetadata("fldDiagnosis", string.Empty, 0),
				// fldTreatment
				new FieldInvariantMetadata("fldTreatment", string.Empty, 0),
				// fldManagementPlan
				new FieldInvariantMetadata("fldManagementPlan", string.Empty, 0),
				// fldSecurityLevel
				new FieldInvariantMetadata("fldSecurityLevel", FP.UnknownId),
				// fldConsultationMedicalType
				new FieldInvariantMetadata("fldConsultationMedicalType", FP.UnknownId),
				// fldTrainingRestrictions
				new FieldInvariantMetadata("fldTrainingRestrictions", FP.UnknownId),
				// fldPlayingRestrictions
				new FieldInvariantMetadata("fldPlayingRestrictions", FP.UnknownId),
				// fldTrainingRestrictionsText
				new FieldInvariantMetadata("fldTrainingRestrictionsText", string.Empty, 0),
				// fldPlayingRestrictionsText
				new FieldInvariantMetadata("fldPlayingRestrictionsText", string.Empty, 0),
				// fldCreatedBy
				new FieldInvariantMetadata("fldCreatedBy", FP.UnknownId),
				// fldDateCreated
				new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
				// fldUpdatedBy
				new FieldInvariantMetadata("fldUpdatedBy", FP.UnknownId),
				// fldDateUpdated
				new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
				// fldConsentObtained
				new FieldInvariantMetadata("fldConsentObtained", false),
				// fldWitnessedBy
				new FieldInvariantMetadata("fldWitnessedBy", string.Empty, 255),
				// fldGroup
				new FieldInvariantMetadata("fldGroup", FP.UnknownId),
				// fldActionFollowUpRequiredAthlete
				new FieldInvariantMetadata("fldActionFollowUpRequiredAthlete", string.Empty, 0),
				// fldActionFollowUpRequiredPsychologist
				new FieldInvariantMetadata("fldActionFollowUpRequiredPsychologist", string.Empty, 0),
				// fldConsentNotes
				new FieldInvariantMetadata("fldConsentNotes", string.Empty, 0),
				// fldConsentOptionDropDown
				new FieldInvariantMetadata("fldConsentOptionDropDown", FP.UnknownId),
				// fldSite
				new FieldInvariantMetadata("fldSite", FP.UnknownId),
				// fldSummaryPsychologist
				new FieldInvariantMetadata("fldSummaryPsychologist", string.Empty, 0),
				// fldIsDraft
				new FieldInvariantMetadata("fldIsDraft", false),
				// fldConsultationTimeOfDayId
				new FieldInvariantMetadata("fldConsultationTimeOfDayId", FP.UnknownId),
				// fldConsultationLength
				new FieldInvariantMetadata("fldConsultationLength", 0),
				// fldLayout
				new FieldInvariantMetadata("fldLayout", FP.UnknownId),
				// fldInjuryStatus
				new FieldInvariantMetadata("fldInjuryStatus", FP.UnknownId),
				// fldInjuryCode
				new FieldInvariantMetadata("fldInjuryCode", FP.UnknownId),
				// fldAutoNotificationEnabled
				new FieldInvariantMetadata("fldAutoNotificationEnabled", true),
				// fldAutoCommitWithMedicalConsentUpdate
				new FieldInvariantMetadata("fldAutoCommitWithMedicalConsentUpdate", false),
				// fldCreatorHasNoAccessToPersonOnDate
				new FieldInvariantMetadata("fldCreatorHasNoAccessToPersonOnDate", false),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The constructor receives one more than the ConsultationFieldIndex value of
            // fldConsultation, not the value itself. Keep the + 1 if the enum or the field order
            // changes.
            return new RecordPrimaryKey(
                (int)ConsultationFieldIndex.fldConsultation + 1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Both indexes share the same shape: a two-field array ending in fldDateConsulted,
            // plus a one-field array holding fldConsultation. The first index leads with fldPerson
            // and the second with fldMedicalEvent.
            return new RecordIndex[]
            {
				new RecordIndex(
                    new int[] 
                    { 
                        (int)ConsultationFieldIndex.fldPerson,
                        (int)ConsultationFieldIndex.fldDateConsulted,
                    },
                    new int[] { (int)ConsultationFieldIndex.fldConsultation }
                ),
				new RecordIndex(
                    new int[] 
                    { 
                        (int)ConsultationFieldIndex.fldMedicalEvent,
                        (int)ConsultationFieldIndex.fldDateConsulted,
                    },
                    new int[] { (int)ConsultationFieldIndex.fldConsultation }
                ),
            };
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // This lookup runs only once, during type initialization. Layout types added later
            // will not appear in the fldLayout condition until the process restarts.
            IList<LayoutType> medicalLayouts = Layout.GetMedicalLayoutTypes();
            // The list's capacity is the full count, an upper bound, because at most every type is
            // added.
            var medicalLayoutAmsTypeValuesExceptMedicalEvent_InjuryType = 
                new List<int>(medicalLayouts.Count);
            foreach(LayoutType layoutType in medicalLayouts)
            {
                // Every medical layout type except MedicalEvent_Injury passes this check. For
                // example, if the other types cast to 5 and 7, the fldLayout condition below
                // becomes "fldLayoutType IN (5,7)".
                if (layoutType != LayoutType.MedicalEvent_Injury)
                {
                    // Stores the enum's integer value, because the condition string is SQL text,
                    // not a list of enum names.
                    medicalLayoutAmsTypeValuesExceptMedicalEvent_InjuryType.Add(
                        (int)layoutType);
                }
            }
            // This single array is shared by the fldConsultant and fldUpdatedBy keys, the only
            // ones that receive it. The fldPerson, fldCreatedBy and fldMedicalEvent keys get no
            // such list.
            var referencedTableNullValues = new int[] { FP.UnknownId };
            // Four keys point at tblPerson's fldPerson column, from fldPerson, fldConsultant,
            // fldCreatedBy and fldUpdatedBy. The fldLayout and fldGroup keys add a SQL condition
            // on the referenced table and pass string.Empty and true. If the layout list is empty,
            // the fldLayout condition becomes "fldLayoutType IN ()". The fldGroup key matches
            // tblPersonFolder's fldPersonOrGroupId only on rows whose fldFolderType equals the
            // integer value of FPFolderType.Group.
            return new RecordForeignKey[] {
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldMedicalEvent, 
                        "fldMedicalEvent"),
                    "tblMedicalEvent"),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldLayout, 
                        "fldLayout"),
                    "tblLayout", 
                    string.Empty,
                    "fldLayoutType IN (" + 
                        string.Join(
                            ",", 
                            medicalLayoutAmsTypeValuesExceptMedicalEvent_InjuryType) + 
                        ")",
                    true),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldPerson, 
                        "fldPerson"),
                    "tblPerson"),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldConsultant, 
                        "fldPerson",
                        referencedTableNullValues),
                    "tblPerson"),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldCreatedBy, 
                        "fldPerson"),
                    "tblPerson"),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldUpdatedBy, 
                        "fldPerson",
                        referencedTableNullValues),
                    "tblPerson"),
				new RecordForeignKey(
                    new RecordForeignKeyField(
                        (int)ConsultationFieldIndex.fldGroup, 
                        "fldPersonOrGroupId"),
                    "tblPersonFolder",
                    string.Empty,
                    "fldFolderType=" + (int)FPFolderType.Group,
                    true),
            };
        }

        #endregion
    }

    #endregion
}
