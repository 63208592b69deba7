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
         return new SCType(data);
      }

      public RecordData RecordData
      {
         get { return _data; }
      }

      /// <summary>
      /// Wraps _data.Clone() instead of sharing _data, so edits to the clone stay apart from this
      /// instance as far as RecordData.Clone copies.
      /// </summary>
      public SCType Clone()
      {
         return SCType.Create(_data.Clone());
      }

      /// <summary>
      /// Each accessor casts its SCTypeFieldIndex to int, so the enum value has to match that
      /// field's position in SCTypeMetadata.Invariant, and the Get or Set call has to match the
      /// field's stored type.
      /// </summary>
      public Int32 TypeId
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TypeId); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TypeId, value); }
      }

      public String Name
      {
         get { return _data.GetString((int)SCTypeFieldIndex.Name); }
         set { _data.SetString((int)SCTypeFieldIndex.Name, value); }
      }

      public Int32 SortOrder
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.SortOrder); }
         set { _data.SetInt32((int)SCTypeFieldIndex.SortOrder, value); }
      }

      /// <summary>
      /// All colour fields are plain Int32 values; no colour conversion happens here.
      /// </summary>
      public Int32 ColorPastel
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.ColorPastel); }
         set { _data.SetInt32((int)SCTypeFieldIndex.ColorPastel, value); }
      }

      public Int32 ColorVivid
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.ColorVivid); }
         set { _data.SetInt32((int)SCTypeFieldIndex.ColorVivid, value); }
      }

      public Int32 ColorForecolorPastel
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.ColorForecolorPastel); }
         set { _data.SetInt32((int)SCTypeFieldIndex.ColorForecolorPastel, value); }
      }

      public Int32 ColorForecolorVivid
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.ColorForecolorVivid); }
         set { _data.SetInt32((int)SCTypeFieldIndex.ColorForecolorVivid, value); }
      }

      public Int32 GroupBackgroundColor
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.GroupBackgroundColor); }
         set { _data.SetInt32((int)SCTypeFieldIndex.GroupBackgroundColor, value); }
      }

      public Int32 GroupForegroundColor
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.GroupForegroundColor); }
         set { _data.SetInt32((int)SCTypeFieldIndex.GroupForegroundColor, value); }
      }

      public Int32 GroupBackgroundColorPastelized
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.GroupBackgroundColorPastelized); }
         set { _data.SetInt32((int)SCTypeFieldIndex.GroupBackgroundColorPastelized, value); }
      }

      public Int32 GroupForegroundColorPastelized
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.GroupForegroundColorPastelized); }
         set { _data.SetInt32((int)SCTypeFieldIndex.GroupForegroundColorPastelized, value); }
      }

      /// <summary>
      /// The AddDefault...Column flags are independent booleans, and nothing in this class ties one
      /// to another.
      /// </summary>
      public Boolean AddDefaultSuperSetsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultSuperSetsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultSuperSetsColumn, value); }
      }

      public Boolean AddDefaultExerciseColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultExerciseColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultExerciseColumn, value); }
      }

      public Boolean AddDefaultSetsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultSetsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultSetsColumn, value); }
      }

      public Boolean AddDefaultRepsColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultRepsColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultRepsColumn, value); }
      }

      public Boolean AddDefaultWeightColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultWeightColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultWeightColumn, value); }
      }

      public Boolean AddDefaultDistanceColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultDistanceColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultDistanceColumn, value); }
      }

      public Boolean AddDefaultTimeColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultTimeColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultTimeColumn, value); }
      }

      public Boolean AddDefaultCustomColumnColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultCustomColumnColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultCustomColumnColumn, value); }
      }

      public Boolean AddDefaultTempoColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultTempoColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultTempoColumn, value); }
      }

      public Boolean AddDefaultRecoveryTimeColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultRecoveryTimeColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultRecoveryTimeColumn, value); }
      }

      public Boolean AddDefaultUrlColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultUrlColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultUrlColumn, value); }
      }

      public Boolean AddDefaultDescriptionColumn
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AddDefaultDescriptionColumn); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AddDefaultDescriptionColumn, value); }
      }

      /// <summary>
      /// TagId0 through TagId9 are ten fixed tag slots, each one its own Int32 field rather than a
      /// collection. Adding an eleventh means adding a field index and a property.
      /// </summary>
      public Int32 TagId0
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId0); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId0, value); }
      }

      public Int32 TagId1
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId1); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId1, value); }
      }

      public Int32 TagId2
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId2); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId2, value); }
      }

      public Int32 TagId3
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId3); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId3, value); }
      }

      public Int32 TagId4
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId4); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId4, value); }
      }

      public Int32 TagId5
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId5); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId5, value); }
      }

      public Int32 TagId6
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId6); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId6, value); }
      }

      public Int32 TagId7
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId7); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId7, value); }
      }

      public Int32 TagId8
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId8); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId8, value); }
      }

      public Int32 TagId9
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.TagId9); }
         set { _data.SetInt32((int)SCTypeFieldIndex.TagId9, value); }
      }

      public Int32 Image
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.Image); }
         set { _data.SetInt32((int)SCTypeFieldIndex.Image, value); }
      }

      public Boolean HideExercises
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HideExercises); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HideExercises, value); }
      }

      public Boolean HideLoad
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HideLoad); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HideLoad, value); }
      }

      /// <summary>
      /// MasterType is an Int32 stored as is; the type does not load or check whatever it refers
      /// to.
      /// </summary>
      public Int32 MasterType
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.MasterType); }
         set { _data.SetInt32((int)SCTypeFieldIndex.MasterType, value); }
      }

      public String AutoTitle
      {
         get { return _data.GetString((int)SCTypeFieldIndex.AutoTitle); }
         set { _data.SetString((int)SCTypeFieldIndex.AutoTitle, value); }
      }

      public Boolean AutoTitleEnabled
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.AutoTitleEnabled); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.AutoTitleEnabled, value); }
      }

      public Boolean IncludeInLoadOverlays
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.IncludeInLoadOverlays); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.IncludeInLoadOverlays, value); }
      }

      public Boolean IncludeTextInLoadOverlays
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.IncludeTextInLoadOverlays); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.IncludeTextInLoadOverlays, value); }
      }

      public Boolean HasBallLoad
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasBallLoad); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasBallLoad, value); }
      }

      public Int32 Region
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.Region); }
         set { _data.SetInt32((int)SCTypeFieldIndex.Region, value); }
      }

      public Boolean HasLocationEntity
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasLocationEntity); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasLocationEntity, value); }
      }

      public Boolean HasLocationText
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasLocationText); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasLocationText, value); }
      }

      public Int32 Priority
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.Priority); }
         set { _data.SetInt32((int)SCTypeFieldIndex.Priority, value); }
      }

      public Boolean HasSurface
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasSurface); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasSurface, value); }
      }

      public Int32 DefaultLocationEntity
      {
         get { return _data.GetInt32((int)SCTypeFieldIndex.DefaultLocationEntity); }
         set { _data.SetInt32((int)SCTypeFieldIndex.DefaultLocationEntity, value); }
      }

      public Boolean DefaultActualAsPlanned
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.DefaultActualAsPlanned); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.DefaultActualAsPlanned, value); }
      }

      public Boolean HasActualRPE2
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasActualRPE2); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasActualRPE2, value); }
      }

      public Boolean HasIsNotComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasIsNotComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasIsNotComplete, value); }
      }

      public Boolean HasIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.HasIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.HasIsComplete, value); }
      }

      /// <summary>
      /// The completion flags are read and written separately. This class does not enforce how
      /// HasIsComplete, HasIsNotComplete, DefaultIsComplete and the ...RequiredIfExerciseIsComplete
      /// rules combine.
      /// </summary>
      public Boolean DefaultIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.DefaultIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.DefaultIsComplete, value); }
      }

      public Boolean IsCompleteRequiredIfExerciseIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.IsCompleteRequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.IsCompleteRequiredIfExerciseIsComplete, value); }
      }

      public Boolean ActualRPERequiredIfExerciseIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.ActualRPERequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.ActualRPERequiredIfExerciseIsComplete, value); }
      }

      public Boolean ActualTimeMinutesRequiredIfExerciseIsComplete
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.ActualTimeMinutesRequiredIfExerciseIsComplete); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.ActualTimeMinutesRequiredIfExerciseIsComplete, value); }
      }

      public Boolean IsPredictedRPERequired
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.IsPredictedRPERequired); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.IsPredictedRPERequired, value); }
      }

      public Boolean PromptForPredictedRPEOnSCSessionAssignment
      {
         get { return _data.GetBoolean((int)SCTypeFieldIndex.PromptForPredictedRPEOnSCSessionAssignment); }
         set { _data.SetBoolean((int)SCTypeFieldIndex.PromptForPredictedRPEOnSCSessionAssignment, value); }
      }
   }
   #endregion
}
