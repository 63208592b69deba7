/*
 * Wraps one row of tblHealthDataField and reaches its six columns by fixed slot index. It also
 * supplies static lookups that relate health-store readings to field types, and field types to
 * storage types. The lookups chain: a GetFieldType overload turns a CategoryValue or QuantityType
 * into a HealthDataFieldType, and GetDataType turns that into the DalneTor.Metadata.FieldType that
 * says which of Int32Value, StringValue or FloatValue fits the reading. Both constructors tie the
 * wrapped record to HealthDataFieldMetadata.Invariant, whose field order fixes every slot index
 * used here. Each lookup returns null for any input it does not list, so callers must handle a
 * missing mapping.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// A typed view over one RecordData row of tblHealthDataField. It holds one value for a health
    /// data point, in the Int32, String or Float slot, together with its field type. GetDataType
    /// shows which kind of value each field type uses.
    /// </summary>
    public sealed class HealthDataField
    {
        // Internal
        private readonly RecordData _data;

        // Constructors
        public HealthDataField()
        {
            // A new, empty record built from the shared invariant metadata, so its slots line up
            // with the property indexes below.
            _data = new RecordData(HealthDataFieldMetadata.Invariant);
        }

        /// <summary>
        /// The parameterless constructor always starts from a fresh record. This overload adopts an
        /// existing RecordData instead, so every property of the new instance reads that record's
        /// current slot values at once, without any copying step.
        /// </summary>
        public HealthDataField(RecordData data)
        {
            // The record passed in must satisfy this type's invariant metadata before it is
            // wrapped. The instance keeps the caller's RecordData itself, so later changes through
            // either reference are seen by both.
            Utilities.ValidateRecordData(data, HealthDataFieldMetadata.Invariant);
            // Assigned only after the validation call has returned, so an exception raised during
            // validation leaves no instance wrapping the rejected record. Because _data is
            // readonly, this line and the one in the parameterless constructor are the only places
            // the reference is ever set.
            _data = data;
        }

        /// <summary>
        /// Same as the constructor that takes a RecordData, including its validation.
        /// </summary>
        public static HealthDataField Create(RecordData data)
        {
            // Gives construction a static method form that can be passed where a Func<RecordData,
            // HealthDataField> is expected. Clone relies on it, so any extra checks added to the
            // constructor also apply to cloned instances.
            return new HealthDataField(data);
        }

        // Properties
        public RecordData RecordData
        {
            // Returns the wrapped record itself, not a copy, so a caller that changes slots
            // through it also changes what this instance's properties return. The reference never
            // changes after construction, so repeated reads always give the same object.
            get { return _data; }
        }

        /// <summary>
        /// After cloning, property setters on the returned instance write to the cloned RecordData
        /// rather than to this instance's _data, provided RecordData.Clone returns a separate
        /// object. How deep that copy goes is decided by RecordData.Clone, not here.
        /// </summary>
        public HealthDataField Clone()
        {
            // Wraps the result of RecordData.Clone rather than this instance's own data, and goes
            // through Create, so the clone is validated like any other record.
            return Create(_data.Clone());
        }

        /// <summary>
        /// The six properties cover every slot declared in GetFields, one per index from 0 to 5.
        /// None of them consults FieldType, so any value slot can be read or written whatever field
        /// type the row holds.
        /// </summary>
        public int HealthDataFieldId
        {
            // Slot indexes here must match the order of the fields in
            // HealthDataFieldMetadata.GetFields. Index 1 is fldHealthDataFieldId there; reordering
            // that array without updating these indexes would read and write the wrong columns.
            get { return _data.GetInt32(1); }
            // Writes straight into slot 1 of the wrapped record. Nothing in this class derives the
            // id from the other slots, so the caller must supply it.
            set { _data.SetInt32(1, value); }
        }

        /// <summary>
        /// Holds the id of the data point this field row belongs to. The setter makes no range or
        /// existence check, so any int, including zero or a negative number, is stored as given.
        /// </summary>
        public int HealthDataPointId
        {
            // Index 0 is fldHealthDataPointId, the first field declared in the metadata.
            get { return _data.GetInt32(0); }
            // As with every setter here, the value goes directly into the wrapped RecordData, so
            // it is visible at once to anything else holding a reference to that record.
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Persisted as a plain Int32 in slot 5, the last field in GetFields, so the enum's
        /// underlying numbers are what is stored. Renumbering an existing HealthDataFieldType
        /// member would change which member existing rows read back as.
        /// </summary>
        public HealthDataFieldType FieldType
        {
            // The stored Int32 is cast straight to the enum. A stored number with no matching
            // HealthDataFieldType member still converts, and GetDataType then returns null for it.
            get { return (HealthDataFieldType)_data.GetInt32(5); }
            // The cast keeps the member's underlying number unchanged: a member whose value is n
            // is written as the Int32 n, and reading slot 5 back casts n to that same member
            // again.
            set { _data.SetInt32(5, (int)value); }
        }

        /// <summary>
        /// Carries the reading when GetDataType(FieldType) returns Int32. For example, a row whose
        /// FieldType is FieldSteps or FieldBPM uses this slot.
        /// </summary>
        public int Int32Value
        {
            // Index 2 is fldInt32Value.
            get { return _data.GetInt32(2); }
            // Writing here leaves the String and Float slots untouched, so one row can hold values
            // in more than one slot. Which of them is meaningful is decided only by FieldType
            // through GetDataType.
            set { _data.SetInt32(2, value); }
        }

        /// <summary>
        /// Carries the reading when GetDataType returns String, which happens only for Custom,
        /// FieldExercise and FieldFoodItem.
        /// </summary>
        public string StringValue
        {
            // Index 3 is fldStringValue.
            get { return _data.GetString(3); }
            // The value is handed to RecordData.SetString unchanged. Null and empty strings are
            // not filtered at this level.
            set { _data.SetString(3, value); }
        }

        /// <summary>
        /// Carries the reading when GetDataType returns Double, which covers most field types. The
        /// column is named fldFloatValue, but it is read and written as a double, so no value is
        /// narrowed to single precision by this property.
        /// </summary>
        public double FloatValue
        {
            // Index 4 is fldFloatValue.
            get { return _data.GetDouble(4); }
            // The double is stored as given. NaN and infinity are not rejected at this level.
            set { _data.SetDouble(4, value); }
        }
        
        /// <summary>
        /// Maps a sleep-analysis category from the phone's health store to the field type that
        /// records it. Any category not listed returns null, including values added to the enum
        /// later, so callers must handle null rather than assume every category has a field.
        /// AsleepCore maps to the light-sleep field type; it has no field type of its own.
        /// </summary>
        public static HealthDataFieldType? GetFieldType(CategoryValue value)
        {
            // A plain switch with one return per case and no default label, so any value without a
            // matching case falls through to the null return after the switch.
            switch (value)
            {
                // InBed gets a field type separate from all the asleep states, so time in bed and
                // time asleep can still be told apart once stored.
                case CategoryValue.InBed:
                    return HealthDataFieldType.FitnessActivityInBed;
                case CategoryValue.Asleep:
                    return HealthDataFieldType.FitnessActivitySleep;
                case CategoryValue.Awake:
                    return HealthDataFieldType.FitnessActivitySleepAwake;
                case CategoryValue.AsleepREM:
                    return HealthDataFieldType.FitnessActivitySleepRem;
                // Worked trace: AsleepCore returns FitnessActivitySleepLight, which GetDataType
                // places in its Double group, so the reading belongs in FloatValue and shares a
                // field type with any light-sleep data from other sources.
                case CategoryValue.AsleepCore:
                    return HealthDataFieldType.FitnessActivitySleepLight;
                case CategoryValue.AsleepDeep:
                    return HealthDataFieldType.FitnessActivitySleepDeep;
            }
            // The nullable return lets callers tell "no field type" apart from any real member.
            // Casting it with .Value without checking HasValue throws for unlisted categories.
            return null;
        }
        
        /// <summary>
        /// Maps a health-store quantity type to the field type that stores it. The mapping is
        /// many-to-one and cannot be reversed: ActiveEnergyBurned and BasalEnergyBurned both give
        /// FieldCalories. OxygenSaturation, BloodAlcoholContent, PeripheralPerfusionIndex and
        /// BodyFatPercentage all give FieldPercentage. ForcedVitalCapacity, ForcedExpiratoryVolume1
        /// and DietaryWater all give FieldVolume. Once stored, the field type alone cannot tell
        /// which quantity produced a value. Quantity types not listed return null.
        /// </summary>
        public static HealthDataFieldType? GetFieldType(QuantityType value)
        {
            // Each listed QuantityType returns as soon as it matches. Like the category overload,
            // the switch has no default label.
            switch (value)
            {
                case QuantityType.ActiveEnergyBurned:
                    return HealthDataFieldType.FieldCalories;
                case QuantityType.DistanceWalkingRunning:
                    return HealthDataFieldType.FieldDistance;
                // Worked trace: BasalEnergyBurned returns FieldCalories, the same result as
                // ActiveEnergyBurned above. GetDataType gives Double for it, so both kinds of
                // energy land in FloatValue under one field type.
                case QuantityType.BasalEnergyBurned:
                    return HealthDataFieldType.FieldCalories;
                case QuantityType.BodyFatPercentage:
                    return HealthDataFieldType.FieldPercentage;
                case QuantityType.BodyMass:
                    return HealthDataFieldType.FieldWeight;
                // HeartRate goes to FieldBPM, which GetDataType puts in its Int32 group. A
                // heart-rate reading is therefore expected in Int32Value, not FloatValue.
                case QuantityType.HeartRate:
                    return HealthDataFieldType.FieldBPM;
                case QuantityType.Height:
                    return HealthDataFieldType.FieldHeight;
                // StepCount goes to FieldSteps, which is also in the Int32 group of GetDataType,
                // so step totals are expected in Int32Value.
                case QuantityType.StepCount:
                    return HealthDataFieldType.FieldSteps;
                // The first group of dietary quantities maps to the Nutrient* field types. Later
                // dietary quantities, from DietaryBiotin on, map to FieldDietary* types instead.
                // Adding a new dietary quantity means choosing which of the two families it
                // belongs to.
                case QuantityType.DietaryCarbohydrates:
                    return HealthDataFieldType.NutrientTotalCarbs;
                case QuantityType.DietaryCalcium:
                    return HealthDataFieldType.NutrientCalcium;
                case QuantityType.DietaryCholesterol:
                    return HealthDataFieldType.NutrientCholesterol;
                case QuantityType.DietaryFiber:
                    return HealthDataFieldType.NutrientDietaryFibre;
                case QuantityType.DietaryIron:
                    return HealthDataFieldType.NutrientIron;
                case QuantityType.DietaryPotassium:
                    return HealthDataFieldType.NutrientPotassium;
                case QuantityType.DietaryProtein:
                    return HealthDataFieldType.NutrientProtein;
                case QuantityType.DietarySodium:
                    return HealthDataFieldType.NutrientSodium;
                case QuantityType.DietaryVitaminA:
                    return HealthDataFieldType.NutrientVitaminA;
                case QuantityType.DietaryVitaminC:
                    return HealthDataFieldType.NutrientVitaminC;
                case QuantityType.DietarySugar:
                    return HealthDataFieldType.NutrientSugar;
                case QuantityType.DietaryFatTotal:
                    return HealthDataFieldType.NutrientTotalFat;
                case QuantityType.DietaryFatSaturated:
                    return HealthDataFieldType.NutrientSaturatedFat;
                case QuantityType.DietaryFatMonounsaturated:
                    return HealthDataFieldType.NutrientMonounsaturatedFat;
                case QuantityType.DietaryFatPolyunsaturated:
                    return HealthDataFieldType.NutrientPolyunsaturatedFat;
                // These three labels share one return by stacking. BodyFatPercentage, listed
                // earlier with a return of its own, reaches the same FieldPercentage.
                case QuantityType.OxygenSaturation:
                case QuantityType.BloodAlcoholContent:
                case QuantityType.PeripheralPerfusionIndex:
                    return HealthDataFieldType.FieldPercentage;
                case QuantityType.ForcedVitalCapacity:
                case QuantityType.ForcedExpiratoryVolume1:
                    return HealthDataFieldType.FieldVolume;
                // DietaryWater returns the same FieldVolume as ForcedVitalCapacity and
                // ForcedExpiratoryVolume1 above. It joins the volume field type rather than the
                // Nutrient* or FieldDietary* families used for other dietary quantities.
                case QuantityType.DietaryWater:
                    return HealthDataFieldType.FieldVolume;
                case QuantityType.BodyMassIndex:
                    return HealthDataFieldType.FieldBMI;
                // FlightsClimbed maps to a field type with a different name, FieldStairsClimbed.
                // GetDataType treats that type as Double, so the count is held in FloatValue
                // rather than Int32Value.
                case QuantityType.FlightsClimbed:
                    return HealthDataFieldType.FieldStairsClimbed;
                case QuantityType.NikeFuel:
                    return HealthDataFieldType.FieldNikeFuel;
                case QuantityType.BloodGlucose:
                    return HealthDataFieldType.FieldBloodGlucose;
                case QuantityType.BloodPressureDiastolic:
                    return HealthDataFieldType.FieldBloodPressureDiastolic;
                case QuantityType.BloodPressureSystolic:
                    return HealthDataFieldType.FieldBloodPressureSystolic;
                case QuantityType.PeakExpiratoryFlowRate:
                    return HealthDataFieldType.FieldPeakExpiratoryFlowRate;
                case QuantityType.NumberOfTimesFallen:
                    return HealthDataFieldType.FieldNumberOfTimesFallen;
                case QuantityType.InhalerUsage:
                    return HealthDataFieldType.FieldInhalerUsage;
                case QuantityType.RespiratoryRate:
                    return HealthDataFieldType.FieldRespiratoryRate;
                case QuantityType.BodyTemperature:
                    return HealthDataFieldType.FieldBodyTemperatur;
                case QuantityType.BasalBodyTemperature:
                    return HealthDataFieldType.FieldBasalBodyTemperature;
                case QuantityType.DietaryBiotin:
                    return HealthDataFieldType.FieldDietaryBiotin;
                case QuantityType.DietaryCaffeine:
                    return HealthDataFieldType.FieldDietaryCaffeine;
                case QuantityType.DietaryChloride:
                    return HealthDataFieldType.FieldDietaryChloride;
                case QuantityType.DietaryChromium:
                    return HealthDataFieldType.FieldDietaryChromium;
                case QuantityType.DietaryCopper:
                    return HealthDataFieldType.FieldDietaryCopper;
                // DietaryEnergyConsumed gets its own FieldDietary* type. It is not merged into
                // FieldCalories with the burned-energy quantities, nor into NutrientCalories,
                // which neither GetFieldType overload returns.
                case QuantityType.DietaryEnergyConsumed:
                    return HealthDataFieldType.FieldDietaryEnergyConsumed;
                case QuantityType.DietaryFolate:
                    return HealthDataFieldType.FieldDietaryFolate;
                case QuantityType.DietaryIodine:
                    return HealthDataFieldType.FieldDietaryIodine;
                case QuantityType.DietaryMagnesium:
                    return HealthDataFieldType.FieldDietaryMagnesium;
                case QuantityType.DietaryManganese:
                    return HealthDataFieldType.FieldDietaryManganese;
                case QuantityType.DietaryMolybdenum:
                    return HealthDataFieldType.FieldDietaryMolybdenum;
                case QuantityType.DietaryNiacin:
                    return HealthDataFieldType.FieldDietaryNiacin;
                case QuantityType.DietaryPantothenicAcid:
                    return HealthDataFieldType.FieldDietaryPantothenicAcid;
                case QuantityType.DietaryPhosphorus:
                    return HealthDataFieldType.FieldDietaryPhosphorus;
                case QuantityType.DietaryRiboflavin:
                    return HealthDataFieldType.FieldDietaryRiboflavin;
                case QuantityType.DietarySelenium:
                    return HealthDataFieldType.FieldDietarySelenium;
                case QuantityType.DietaryThiamin:
                    return HealthDataFieldType.FieldDietaryThiamin;
                case QuantityType.DietaryVitaminB12:
                    return HealthDataFieldType.FieldDietaryVitaminB12;
                case QuantityType.DietaryVitaminB6:
                    return HealthDataFieldType.FieldDietaryVitaminB6;
                case QuantityType.DietaryVitaminD:
                    return HealthDataFieldType.FieldDietaryVitaminD;
                case QuantityType.DietaryVitaminE:
                    return HealthDataFieldType.FieldDietaryVitaminE;
                case QuantityType.DietaryVitaminK:
                    return HealthDataFieldType.FieldDietaryVitaminK;
                case QuantityType.DietaryZinc:
                    return HealthDataFieldType.FieldDietaryZinc;
                case QuantityType.UVExposure:
                    return HealthDataFieldType.FieldUVExposure;
                case QuantityType.ElectrodermalActivity:
                    return HealthDataFieldType.FieldElectrodermalActivity;
                case QuantityType.AppleExerciseTime:
                    return HealthDataFieldType.FieldAppleExerciseTime;
                case QuantityType.DistanceWheelchair:
                    return HealthDataFieldType.FieldDistanceWheelchair;
                // PushCount, and SwimmingStrokeCount below, map to field types that GetDataType
                // places in the Double group. Unlike steps, these counts are therefore stored in
                // FloatValue.
                case QuantityType.PushCount:
                    return HealthDataFieldType.FieldPushCount;
                case QuantityType.DistanceSwimming:
                    return HealthDataFieldType.FieldDistanceSwimming;
                case QuantityType.SwimmingStrokeCount:
                    return HealthDataFieldType.FieldSwimmingStrokeCount;
                // Unlike HeartRate, which goes to FieldBPM and so to the Int32 slot,
                // WalkingHeartRateAverage and RestingHeartRate have their own field types.
                // GetDataType puts both in the Double group, so these heart-rate summaries keep
                // fractional values.
                case QuantityType.WalkingHeartRateAverage:
                    return HealthDataFieldType.FieldWalkingHeartRateAverage;
                case QuantityType.RestingHeartRate:
                    return HealthDataFieldType.FieldRestingHeartRate;
            }
            // Reached for every QuantityType not listed above. A caller that needs a
            // HealthDataFieldType must handle this null before reading .Value or storing it in
            // FieldType.
            return null;
        }

        /// <summary>
        /// Gives the storage data type for a field type: Int32, Double or String. Any field type
        /// not listed returns null, so a new HealthDataFieldType value must be added to one of the
        /// groups below or callers will get no data type. Each field type should appear in exactly
        /// one group; a duplicate case label across groups will not compile.
        /// </summary>
        public static DalneTor.Metadata.FieldType? GetDataType(HealthDataFieldType fieldType)
        {
            // Inside this class the simple name FieldType would resolve to the instance property
            // of that name. The metadata enum is therefore written out in full in the return
            // statements below.
            switch (fieldType)
            {
                // This group returns Double. It covers every fitness activity, the sleep states
                // produced by GetFieldType(CategoryValue), the Nutrient* and FieldDietary* types,
                // and most measurement fields. Every field type that GetFieldType(QuantityType)
                // can return falls in this group, except FieldBPM and FieldSteps, which are in the
                // Int32 group below.
                case HealthDataFieldType.FitnessActivityAerobics:
                case HealthDataFieldType.FitnessActivityArchery:
                case HealthDataFieldType.FitnessActivityBadminton:
                case HealthDataFieldType.FitnessActivityBaseball:
                case HealthDataFieldType.FitnessActivityBasketball:
                case HealthDataFieldType.FitnessActivityBiathlon:
                case HealthDataFieldType.FitnessActivityBiking:
                case HealthDataFieldType.FitnessActivityBikingHand:
                case HealthDataFieldType.FitnessActivityBikingMountain:
                case HealthDataFieldType.FitnessActivityBikingRoad:
                case HealthDataFieldType.FitnessActivityBikingSpinning:
                case HealthDataFieldType.FitnessActivityBikingStationary:
                case HealthDataFieldType.FitnessActivityBikingUtility:
                case HealthDataFieldType.FitnessActivityBoxing:
                case HealthDataFieldType.FitnessActivityCalisthenics:
                case HealthDataFieldType.FitnessActivityCircuitTraining:
                case HealthDataFieldType.FitnessActivityCricket:
                case HealthDataFieldType.FitnessActivityCrossfit:
                case HealthDataFieldType.FitnessActivityCurling:
                case HealthDataFieldType.FitnessActivityDancing:
                case HealthDataFieldType.FitnessActivityDiving:
                case HealthDataFieldType.FitnessActivityElevator:
                case HealthDataFieldType.FitnessActivityElliptical:
                case HealthDataFieldType.FitnessActivityErgometer:
                case HealthDataFieldType.FitnessActivityEscalator:
                case HealthDataFieldType.FitnessActivityExtraStatus:
                case HealthDataFieldType.FitnessActivityFencing:
                case HealthDataFieldType.FitnessActivityFootballAmerican:
                case HealthDataFieldType.FitnessActivityFootballAustralian:
                case HealthDataFieldType.FitnessActivitySoccer:
                case HealthDataFieldType.FitnessActivityFrisbeeDisc:
                case HealthDataFieldType.FitnessActivityGardening:
                case HealthDataFieldType.FitnessActivityGolf:
                case HealthDataFieldType.FitnessActivityGymnastics:
                case HealthDataFieldType.FitnessActivityHandball:
                case HealthDataFieldType.FitnessActivityHighIntensityIntervalTraining:
                case HealthDataFieldType.FitnessActivityHiking:
                case HealthDataFieldType.FitnessActivityHockey:
                case HealthDataFieldType.FitnessActivityHorsebackRiding:
                case HealthDataFieldType.FitnessActivityHousework:
                case HealthDataFieldType.FitnessActivityIceSkating:
                case HealthDataFieldType.FitnessActivityIntervalTraining:
                case HealthDataFieldType.FitnessActivityInVehicle:
                case HealthDataFieldType.FitnessActivityJumpRope:
                case HealthDataFieldType.FitnessActivityKayaking:
                case HealthDataFieldType.FitnessActivityKettlebellTraining:
                case HealthDataFieldType.FitnessActivityKickboxing:
                case HealthDataFieldType.FitnessActivityKickScooter:
                case HealthDataFieldType.FitnessActivityKitesurfing:
                case HealthDataFieldType.FitnessActivityMartialArts:
                case HealthDataFieldType.FitnessActivityMeditation:
                case HealthDataFieldType.FitnessActivityMimeTypePrefix:
                case HealthDataFieldType.FitnessActivityOnFoot:
                case HealthDataFieldType.FitnessActivityOther:
                case HealthDataFieldType.FitnessActivityP90X:
                case HealthDataFieldType.FitnessActivityParagliding:
                case HealthDataFieldType.FitnessActivityPilates:
                case HealthDataFieldType.FitnessActivityPolo:
                case HealthDataFieldType.FitnessActivityRacquetball:
                case HealthDataFieldType.FitnessActivityRockClimbing:
                case HealthDataFieldType.FitnessActivityRowing:
                case HealthDataFieldType.FitnessActivityRowingMachine:
                case HealthDataFieldType.FitnessActivityRugby:
                case HealthDataFieldType.FitnessActivityRunning:
                case HealthDataFieldType.FitnessActivityRunningJogging:
                case HealthDataFieldType.FitnessActivityRunningSand:
                case HealthDataFieldType.FitnessActivityRunningTreamill:
                case HealthDataFieldType.FitnessActivitySailing:
                case HealthDataFieldType.FitnessActivityScubaDiving:
                case HealthDataFieldType.FitnessActivitySkateboarding:
                case HealthDataFieldType.FitnessActivitySkating:
                case HealthDataFieldType.FitnessActivitySkatingCross:
                case HealthDataFieldType.FitnessActivitySkatingIndoor:
                case HealthDataFieldType.FitnessActivitySkatingInline:
                case HealthDataFieldType.FitnessActivitySkiing:
                case HealthDataFieldType.FitnessActivitySkiingBackCountry:
                case HealthDataFieldType.FitnessActivitySkiingCrossCountry:
                case HealthDataFieldType.FitnessActivitySkiingKite:
                case HealthDataFieldType.FitnessActivitySkiingRoller:
                case HealthDataFieldType.FitnessActivitySledding:
                // These five sleep states and FitnessActivityInBed further down are all six
                // results of GetFieldType(CategoryValue). All of them return Double, so sleep
                // readings go in FloatValue.
                case HealthDataFieldType.FitnessActivitySleep:
                case HealthDataFieldType.FitnessActivitySleepAwake:
                case HealthDataFieldType.FitnessActivitySleepDeep:
                case HealthDataFieldType.FitnessActivitySleepLight:
                case HealthDataFieldType.FitnessActivitySleepRem:
                case HealthDataFieldType.FitnessActivitySnowboarding:
                case HealthDataFieldType.FitnessActivitySnowmobile:
                case HealthDataFieldType.FitnessActivitySnowshoeing:
                case HealthDataFieldType.FitnessActivitySoftball:
                case HealthDataFieldType.FitnessActivitySquash:
                case HealthDataFieldType.FitnessActivityStairClimbing:
                case HealthDataFieldType.FitnessActivityStairClimbingMachine:
                case HealthDataFieldType.FitnessActivityStandupPaddleboarding:
                case HealthDataFieldType.FitnessActivityStatusActive:
                case HealthDataFieldType.FitnessActivityStatusCompleted:
                case HealthDataFieldType.FitnessActivityStill:
                case HealthDataFieldType.FitnessActivityStrengthTraining:
                case HealthDataFieldType.FitnessActivitySurfing:
                case HealthDataFieldType.FitnessActivitySwimming:
                case HealthDataFieldType.FitnessActivitySwimmingOpenWater:
                case HealthDataFieldType.FitnessActivitySwimmingPool:
                case HealthDataFieldType.FitnessActivityTableTennis:
                case HealthDataFieldType.FitnessActivityTeamSports:
                case HealthDataFieldType.FitnessActivityTennis:
                case HealthDataFieldType.FitnessActivityTilting:
                case HealthDataFieldType.FitnessActivityTreadmill:
                case HealthDataFieldType.FitnessActivityUnkown:
                case HealthDataFieldType.FitnessActivityVolleyball:
                case HealthDataFieldType.FitnessActivityVolleyballBeach:
                case HealthDataFieldType.FitnessActivityVolleyballIndoor:
                case HealthDataFieldType.FitnessActivityWakeboarding:
                case HealthDataFieldType.FitnessActivityWalking:
                case HealthDataFieldType.FitnessActivityWalkingFitness:
                case HealthDataFieldType.FitnessActivityWalkingNordic:
                case HealthDataFieldType.FitnessActivityWalkingStroller:
                case HealthDataFieldType.FitnessActivityWalkingTreadmill:
                case HealthDataFieldType.FitnessActivityWaterPolo:
                case HealthDataFieldType.FitnessActivityWeightLifting:
                case HealthDataFieldType.FitnessActivityWheelchair:
                case HealthDataFieldType.FitnessActivityWindsurfing:
                case HealthDataFieldType.FitnessActivityYoga:
                case HealthDataFieldType.FitnessActivityZumba:
                case HealthDataFieldType.FitnessActivitySkiingDownhill:
                // NutrientCalories, NutrientTransFat and NutrientUnsaturatedFat sit in this group
                // even though neither GetFieldType overload produces them. A FieldType set to one
                // of them through the property still gets a data type.
                case HealthDataFieldType.NutrientCalcium:
                case HealthDataFieldType.NutrientCalories:
                case HealthDataFieldType.NutrientCholesterol:
                case HealthDataFieldType.NutrientDietaryFibre:
                case HealthDataFieldType.NutrientIron:
                case HealthDataFieldType.NutrientMonounsaturatedFat:
                case HealthDataFieldType.NutrientPolyunsaturatedFat:
                case HealthDataFieldType.NutrientPotassium:
                case HealthDataFieldType.NutrientProtein:
                case HealthDataFieldType.NutrientSaturatedFat:
                case HealthDataFieldType.NutrientSodium:
                case HealthDataFieldType.NutrientSugar:
                case HealthDataFieldType.NutrientTotalCarbs:
                case HealthDataFieldType.NutrientTotalFat:
                case HealthDataFieldType.NutrientTransFat:
                case HealthDataFieldType.NutrientUnsaturatedFat:
                case HealthDataFieldType.NutrientVitaminA:
                case HealthDataFieldType.NutrientVitaminC:
                case HealthDataFieldType.FieldAccuracy:
                case HealthDataFieldType.FieldActivityConfidence:
                case HealthDataFieldType.FieldAltitude:
                case HealthDataFieldType.FieldAverage:
                // ActiveEnergyBurned and BasalEnergyBurned both arrive here as FieldCalories and
                // get Double.
                case HealthDataFieldType.FieldCalories:
                case HealthDataFieldType.FieldCircumference:
                case HealthDataFieldType.FieldConfidence:
                case HealthDataFieldType.FieldDistance:
                case HealthDataFieldType.FieldHeight:
                case HealthDataFieldType.FieldHighAltitude:
                case HealthDataFieldType.FieldHighLongitude:
                case HealthDataFieldType.FieldLatitude:
                case HealthDataFieldType.FieldLongitude:
                case HealthDataFieldType.FieldLowLatitude:
                case HealthDataFieldType.FieldLowLongitude:
                case HealthDataFieldType.FieldMax:
                case HealthDataFieldType.FieldMin:
                case HealthDataFieldType.FieldNutrients:
                case HealthDataFieldType.FieldOccurrences:
                case HealthDataFieldType.FieldPercentage:
                case HealthDataFieldType.FieldResistance:
                case HealthDataFieldType.FieldRPM:
                case HealthDataFieldType.FieldSpeed:
                case HealthDataFieldType.FieldStepLength:
                case HealthDataFieldType.FieldVolume:
                case HealthDataFieldType.FieldWatts:
                case HealthDataFieldType.FieldWeight:
                case HealthDataFieldType.FieldBMI:
                // FieldStairsClimbed and FieldNumberOfTimesFallen hold counts, yet they return
                // Double like the rest of this group.
                case HealthDataFieldType.FieldStairsClimbed:
                case HealthDataFieldType.FieldNikeFuel:
                case HealthDataFieldType.FieldBloodGlucose:
                case HealthDataFieldType.FieldBloodPressureDiastolic:
                case HealthDataFieldType.FieldBloodPressureSystolic:
                case HealthDataFieldType.FieldPeakExpiratoryFlowRate:
                case HealthDataFieldType.FieldNumberOfTimesFallen:
                case HealthDataFieldType.FieldInhalerUsage:
                case HealthDataFieldType.FieldRespiratoryRate:
                case HealthDataFieldType.FieldBodyTemperatur:
                case HealthDataFieldType.FieldBasalBodyTemperature:
                case HealthDataFieldType.FieldDietaryBiotin:
                case HealthDataFieldType.FieldDietaryCaffeine:
                case HealthDataFieldType.FieldDietaryChloride:
                case HealthDataFieldType.FieldDietaryChromium:
                case HealthDataFieldType.FieldDietaryCopper:
                case HealthDataFieldType.FieldDietaryEnergyConsumed:
                case HealthDataFieldType.FieldDietaryFolate:
                case HealthDataFieldType.FieldDietaryIodine:
                case HealthDataFieldType.FieldDietaryMagnesium:
                case HealthDataFieldType.FieldDietaryManganese:
                case HealthDataFieldType.FieldDietaryMolybdenum:
                case HealthDataFieldType.FieldDietaryNiacin:
                case HealthDataFieldType.FieldDietaryPantothenicAcid:
                case HealthDataFieldType.FieldDietaryPhosphorus:
                case HealthDataFieldType.FieldDietaryRiboflavin:
                case HealthDataFieldType.FieldDietarySelenium:
                case HealthDataFieldType.FieldDietaryThiamin:
                case HealthDataFieldType.FieldDietaryVitaminB12:
                case HealthDataFieldType.FieldDietaryVitaminB6:
                case HealthDataFieldType.FieldDietaryVitaminD:
                case HealthDataFieldType.FieldDietaryVitaminE:
                case HealthDataFieldType.FieldDietaryVitaminK:
                case HealthDataFieldType.FieldDietaryZinc:
                case HealthDataFieldType.FieldUVExposure:
                case HealthDataFieldType.FieldElectrodermalActivity:
                case HealthDataFieldType.FieldAppleExerciseTime:
                case HealthDataFieldType.FieldDistanceWheelchair:
                case HealthDataFieldType.FieldPushCount:
                case HealthDataFieldType.FieldDistanceSwimming:
                case HealthDataFieldType.FieldSwimmingStrokeCount:
                case HealthDataFieldType.FieldWalkingHeartRateAverage:
                case HealthDataFieldType.FieldRestingHeartRate:
                case HealthDataFieldType.FitnessActivityInBed:
                // CardioDance through Transition lack the FitnessActivity prefix but return Double
                // like the activities above. Neither GetFieldType overload returns any of them.
                case HealthDataFieldType.CardioDance:
                case HealthDataFieldType.SocialDance:
                case HealthDataFieldType.Pickleball:
                case HealthDataFieldType.Cooldown:
                case HealthDataFieldType.SwimBikeRun:
                case HealthDataFieldType.Transition:
                    // The single return for the whole Double group. Every label above falls
                    // through to it because there are no statements between them.
                    return DalneTor.Metadata.FieldType.Double;

                // This group returns Int32. FieldBPM and FieldSteps sit here rather than with the
                // other quantity field types above.
                case HealthDataFieldType.FieldActivity:
                // HeartRate from GetFieldType(QuantityType) arrives here as FieldBPM. This is the
                // one heart-rate field type in the Int32 group; the walking-average and resting
                // types are in the Double group.
                case HealthDataFieldType.FieldBPM:
                case HealthDataFieldType.FieldDuration:
                case HealthDataFieldType.FieldMealType:
                case HealthDataFieldType.FieldNumSegments:
                case HealthDataFieldType.FieldRepetitions:
                case HealthDataFieldType.FieldResistanceType:
                case HealthDataFieldType.FieldRevolutions:
                // StepCount from GetFieldType(QuantityType) arrives here as FieldSteps. Together
                // with FieldBPM, it is one of only two quantity results that are not Double.
                case HealthDataFieldType.FieldSteps:
                    return DalneTor.Metadata.FieldType.Int32;

                // This group returns String. It holds the free-text field types.
                case HealthDataFieldType.Custom:
                // Neither GetFieldType overload returns FieldExercise or FieldFoodItem, so a row
                // reaches this group only when its FieldType is set directly.
                case HealthDataFieldType.FieldExercise:
                case HealthDataFieldType.FieldFoodItem:
                    return DalneTor.Metadata.FieldType.String;
            }
            // A null here means the field type has no data type assigned. Callers cannot tell from
            // it which of Int32Value, StringValue or FloatValue to use, so they need their own
            // fallback for that case.
            return null;
        }
    }
}
