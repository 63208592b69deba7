/*
 * Gives typed read and write access to one SCType record held in a RecordData. An instance either
 * builds a fresh record on SCTypeMetadata.Invariant or wraps an existing one after validating it.
 * The RecordData property hands that same record to persistence code, and Clone produces a wrapper
 * over a copied record. Every property turns its SCTypeFieldIndex into an int and calls the typed
 * getter or setter for that field, so the enum, the metadata and each property's type have to stay
 * in step.
 */
namespace FenlaNor.AMS.Metadata
{
   #region SCTypes
   using System;

   using DalneTor;
   using DalneTor.Metadata;

   /// <summary>
   /// Typed view over one SCType RecordData. Every property reads or writes _data directly, so
   /// changes show up in RecordData straight away, with nothing cached in this class.
   /// </summary>
   public sealed class SCType
   {
      /// <summary>
      /// Being readonly, this reference is fixed once a constructor has run, so the wrapper stays
      /// bound to one record for its whole life. The record's contents still change through every
      /// property setter.
      /// </summary>
      private readonly RecordData _data;

      public SCType()
      {
         // A new instance starts from a fresh record built on SCTypeMetadata.Invariant.
         _data = new RecordData(SCTypeMetadata.Invariant);
      }

      /// <summary>
      /// The record given is checked against SCTypeMetadata.Invariant, so a record built for
      /// another type is refused here instead of failing on a later field access.
      /// </summary>
      public SCType(RecordData data)
      {
         // Validation runs before the assignment. If it fails, no SCType is ever built around the
         // mismatched record, and no property can be reached on it.
         Utilities.ValidateRecordData(data, SCTypeMetadata.Invariant);
         // The record is kept as given: the caller and this wrapper share it, and later edits made
         // through either one are seen by both.
         _data = data;
      }

      /// <summary>
      /// Shaped to fit a RecordData-to-SCType converter, in the same way that SCTag.Create is used
      /// by the SCTag FindAll helpers.
      /// </summary>
      public static SCType Create(RecordData data)
      {
         // Create adds nothing beyond the constructor. The record therefore gets the same
         // validation and is shared in the same way as with new SCType(data).
         return new SCType(data);
      }

      public RecordData RecordData
      {
         // This returns the live record, not a copy. Whatever a caller changes in it, or whatever
         // persistence code loads into it, is what this instance's properties report next.
         get { return _data; }
      }

      /// <summary>
      /// Wraps _data.Clone() instead of sharing _data, so edits to the clone stay apart from this
      /// instance as far as RecordData.Clone copies.
      /// </summary>
      public SCType Clone()
      {
         // Going through Create means the cloned record is validated against
         // SCTypeMetadata.Invariant just like any other record handed to this class.
         return SCType.Create(_data.Clone());
      }

      /// <summary>
      /// Each accessor casts its SCTypeFieldIndex to int, so the enum value has to match that
      /// field's position in SCTypeMetadata.Invariant, and the Get or Set call has to match the
      /// field's stored type.
      /// </summary>
      public Int32 TypeId
      {
         // The getter adds no conversion. For example, a stored TypeId of 5 at position
         // (int)fldTypeId comes back as 5.
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTypeId); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTypeId, value); }
      }

      public String Name
      {
         // Whatever GetString returns for this field is passed straight back. The property adds no
         // null or empty-string handling of its own.
         get { return _data.GetString((int)SCTypeFieldIndex.fldName); }
         // The value is stored as given, with no trimming, length limit or null check at this
         // level.
         set { _data.SetString((int)SCTypeFieldIndex.fldName, value); }
      }

      public Int32 SortOrder
      {
         // No range or uniqueness check is made. Negative values, or the same SortOrder on several
         // types, are stored exactly as set.
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldSortOrder); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldSortOrder, value); }
      }

      /// <summary>
      /// All colour fields are plain Int32 values; no colour conversion happens here.
      /// </summary>
      public Int32 ColorPastel
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldColorPastel); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldColorPastel, value); }
      }

      /// <summary>
      /// The pastel and vivid background colours and the two forecolor variants are four separate
      /// fields. Setting any one of them leaves the other three unchanged.
      /// </summary>
      public Int32 ColorVivid
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldColorVivid); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldColorVivid, value); }
      }

      public Int32 ColorForecolorPastel
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldColorForecolorPastel); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldColorForecolorPastel, value); }
      }

      public Int32 ColorForecolorVivid
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldColorForecolorVivid); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldColorForecolorVivid, value); }
      }

      public Int32 GroupBackgroundColor
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldGroupBackgroundColor); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldGroupBackgroundColor, value); }
      }

      public Int32 GroupForegroundColor
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldGroupForegroundColor); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldGroupForegroundColor, value); }
      }

      /// <summary>
      /// The pastelized group colours are stored fields, not values computed from
      /// GroupBackgroundColor or GroupForegroundColor. Changing a base group colour does not update
      /// its pastelized partner.
      /// </summary>
      public Int32 GroupBackgroundColorPastelized
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldGroupBackgroundColorPastelized); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldGroupBackgroundColorPastelized, value); }
      }

      public Int32 GroupForegroundColorPastelized
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldGroupForegroundColorPastelized); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldGroupForegroundColorPastelized, value); }
      }

      /// <summary>
      /// The AddDefault...Column flags are independent booleans, and nothing in this class ties one
      /// to another.
      /// </summary>
      public Boolean AddDefaultSuperSetsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultSuperSetsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultSuperSetsColumn, value); }
      }

      public Boolean AddDefaultExerciseColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultExerciseColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultExerciseColumn, value); }
      }

      public Boolean AddDefaultSetsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultSetsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultSetsColumn, value); }
      }

      public Boolean AddDefaultRepsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultRepsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultRepsColumn, value); }
      }

      public Boolean AddDefaultWeightColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultWeightColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultWeightColumn, value); }
      }

      public Boolean AddDefaultDistanceColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultDistanceColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultDistanceColumn, value); }
      }

      public Boolean AddDefaultTimeColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultTimeColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultTimeColumn, value); }
      }

      /// <summary>
      /// This flag uses its own field index like the others. The repeated word in the name is
      /// mirrored by fldAddDefaultCustomColumnColumn, so renaming either one means changing both.
      /// </summary>
      public Boolean AddDefaultCustomColumnColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultCustomColumnColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultCustomColumnColumn, value); }
      }

      public Boolean AddDefaultTempoColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultTempoColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultTempoColumn, value); }
      }

      public Boolean AddDefaultRecoveryTimeColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultRecoveryTimeColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultRecoveryTimeColumn, value); }
      }

      public Boolean AddDefaultUrlColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultUrlColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultUrlColumn, value); }
      }

      public Boolean AddDefaultDescriptionColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAddDefaultDescriptionColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAddDefaultDescriptionColumn, value); }
      }

      /// <summary>
      /// TagId0 through TagId9 are ten fixed tag slots, each one its own Int32 field rather than a
      /// collection. Adding an eleventh means adding a field index and a property.
      /// </summary>
      public Int32 TagId0
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId0); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId0, value); }
      }

      /// <summary>
      /// Each slot reads only its own field. For example, setting TagId1 to 7 writes position
      /// (int)fldTagId1 and leaves TagId0 and TagId2 untouched.
      /// </summary>
      public Int32 TagId1
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId1); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId1, value); }
      }

      public Int32 TagId2
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId2); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId2, value); }
      }

      public Int32 TagId3
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId3); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId3, value); }
      }

      public Int32 TagId4
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId4); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId4, value); }
      }

      public Int32 TagId5
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId5); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId5, value); }
      }

      public Int32 TagId6
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId6); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId6, value); }
      }

      public Int32 TagId7
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId7); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId7, value); }
      }

      public Int32 TagId8
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId8); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId8, value); }
      }

      public Int32 TagId9
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldTagId9); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldTagId9, value); }
      }

      /// <summary>
      /// Image is a plain Int32. Nothing is loaded or checked from the value here.
      /// </summary>
      public Int32 Image
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldImage); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldImage, value); }
      }

      public Boolean HideExercises
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHideExercises); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHideExercises, value); }
      }

      /// <summary>
      /// HideExercises and HideLoad are separate fields, and setting one does not change the other.
      /// </summary>
      public Boolean HideLoad
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHideLoad); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHideLoad, value); }
      }

      /// <summary>
      /// MasterType is an Int32 stored as is; the type does not load or check whatever it refers
      /// to.
      /// </summary>
      public Int32 MasterType
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldMasterType); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldMasterType, value); }
      }

      public String AutoTitle
      {
         get { return _data.GetString((int)SCTypeFieldIndex.fldAutoTitle); }
         set { _data.SetString((int)SCTypeFieldIndex.fldAutoTitle, value); }
      }

      /// <summary>
      /// AutoTitleEnabled and AutoTitle are stored apart. Turning the flag off does not clear the
      /// AutoTitle text, and setting the text does not turn the flag on.
      /// </summary>
      public Boolean AutoTitleEnabled
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldAutoTitleEnabled); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldAutoTitleEnabled, value); }
      }

      public Boolean IncludeInLoadOverlays
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldIncludeInLoadOverlays); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldIncludeInLoadOverlays, value); }
      }

      /// <summary>
      /// IncludeTextInLoadOverlays is stored even when IncludeInLoadOverlays is false. Any
      /// dependency between the two has to be applied by the code that reads them.
      /// </summary>
      public Boolean IncludeTextInLoadOverlays
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldIncludeTextInLoadOverlays); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldIncludeTextInLoadOverlays, value); }
      }

      public Boolean HasBallLoad
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasBallLoad); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasBallLoad, value); }
      }

      /// <summary>
      /// Region is stored as a raw Int32 with no range check.
      /// </summary>
      public Int32 Region
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldRegion); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldRegion, value); }
      }

      public Boolean HasLocationEntity
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasLocationEntity); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasLocationEntity, value); }
      }

      /// <summary>
      /// HasLocationEntity and HasLocationText can both be true at once. Nothing in this class
      /// makes them exclusive.
      /// </summary>
      public Boolean HasLocationText
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasLocationText); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasLocationText, value); }
      }

      public Int32 Priority
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldPriority); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldPriority, value); }
      }

      public Boolean HasSurface
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasSurface); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasSurface, value); }
      }

      public Int32 DefaultLocationEntity
      {
         // DefaultLocationEntity is read and written whatever the value of HasLocationEntity, so a
         // default can remain stored while that flag is false.
         get { return _data.GetInt32((int)SCTypeFieldIndex.fldDefaultLocationEntity); }
         set { _data.SetInt32((int)SCTypeFieldIndex.fldDefaultLocationEntity, value); }
      }

      public Boolean DefaultActualAsPlanned
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldDefaultActualAsPlanned); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldDefaultActualAsPlanned, value); }
      }

      public Boolean HasActualRPE2
      {
         // HasActualRPE2 and ActualRPERequiredIfExerciseIsComplete are separate fields. Setting
         // one does not set or check the other.
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasActualRPE2); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasActualRPE2, value); }
      }

      public Boolean HasIsNotComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasIsNotComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasIsNotComplete, value); }
      }

      public Boolean HasIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldHasIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldHasIsComplete, value); }
      }

      /// <summary>
      /// The completion flags are read and written separately. This class does not enforce how
      /// HasIsComplete, HasIsNotComplete, DefaultIsComplete and the ...RequiredIfExerciseIsComplete
      /// rules combine.
      /// </summary>
      public Boolean DefaultIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldDefaultIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldDefaultIsComplete, value); }
      }

      public Boolean IsCompleteRequiredIfExerciseIsComplete
      {
         // Like the other completion rules, this flag is only stored here. No check against
         // HasIsComplete happens on write.
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldIsCompleteRequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldIsCompleteRequiredIfExerciseIsComplete, value); }
      }

      public Boolean ActualRPERequiredIfExerciseIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldActualRPERequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldActualRPERequiredIfExerciseIsComplete, value); }
      }

      public Boolean ActualTimeMinutesRequiredIfExerciseIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldActualTimeMinutesRequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldActualTimeMinutesRequiredIfExerciseIsComplete, value); }
      }

      public Boolean IsPredictedRPERequired
      {
         // IsPredictedRPERequired and PromptForPredictedRPEOnSCSessionAssignment are independent
         // fields, and this class does not make either one depend on the other.
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldIsPredictedRPERequired); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldIsPredictedRPERequired, value); }
      }

      public Boolean PromptForPredictedRPEOnSCSessionAssignment
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.fldPromptForPredictedRPEOnSCSessionAssignment); }
         // As with every setter in this class, the value goes straight into _data. It reaches the
         // database only when the record is later passed to persistence code.
         set { _data.SetBoolean((int)SCTypeFieldIndex.fldPromptForPredictedRPEOnSCSessionAssignment, value); }
      }
   }
   #endregion
}
