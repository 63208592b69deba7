using System;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// This class represents a row of the Exercise table.
	/// </summary>
	public sealed class SCExercise
	{
		/// <summary>
		/// Every property reads and writes through this one record. The class holds no other state
		/// per instance.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// This constructor initializes a new object with default values.
		/// </summary>
		public SCExercise()
		{
			// A new record is created against the Exercise metadata, so every column starts at the
			// value RecordData gives it.
			_data = new RecordData(SCExerciseMetadata.Invariant);
		}
		
		/// <summary>
		/// This constructor initializes a new object using the given object value
		/// </summary>
		public SCExercise(RecordData data)
		{
			// The data is checked against the Exercise metadata before it is stored. A record of
			// another shape is handed to ValidateRecordData before this object takes it.
			Utilities.ValidateRecordData(data, SCExerciseMetadata.Invariant);
			// The given object is kept as is, not copied. Changes made through this wrapper are
			// seen by anyone else holding the same RecordData.
			_data = data;
		}

		/// <summary>
		/// This function creates a new object given the record data.
		/// </summary>
		public static SCExercise Create(RecordData data)
		{
			// Used as a method group by the conversion helpers, so its signature must stay a
			// single RecordData parameter.
			return new SCExercise(data);
		}

		/// <summary>
		/// This property returns object's inderlying record data object.
		/// </summary>
		public RecordData RecordData { 
			// Returns the same instance this object writes to, not a copy.
			get { return _data; } }

		/// <summary>
		/// This function returns a creates a clone of the object.
		/// </summary>
		public SCExercise Clone()
		{
			// The new object wraps _data.Clone(), not _data. The Create call still runs the
			// metadata check.
			return SCExercise.Create(_data.Clone());
		}

		/// <summary>
		/// This column represenst the ExerciseId of the Exercise. This is the primary key of the Exercise.This column is identity
		/// </summary>
		public System.Int32 ExerciseId {
			get {
				// Every column is addressed by casting its enum member to an int position in the
				// record.
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldExerciseId));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldExerciseId), value);
			}
		}

		/// <summary>
		/// This column represenst the Title of the Exercise. This is NOT NULL.
		/// </summary>
		public System.String Title {
			get {
				return _data.GetString(((int)SCExerciseFieldIndex.fldTitle));
			}
			set {
				_data.SetString(((int)SCExerciseFieldIndex.fldTitle), value);
			}
		}

		/// <summary>
		/// This column represenst the SummaryImageId of the Exercise.
		/// </summary>
		public System.Int32 SummaryImageId {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldSummaryImageId));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldSummaryImageId), value);
			}
		}

		/// <summary>
		/// This column represenst the Description of the Exercise.
		/// </summary>
		public System.String Description {
			get {
				return _data.GetString(((int)SCExerciseFieldIndex.fldDescription));
			}
			set {
				_data.SetString(((int)SCExerciseFieldIndex.fldDescription), value);
			}
		}
		/// <summary>
		/// Array order is the index order for the ImageId methods: index 0 maps to fldImageId0 and
		/// index 9 to fldImageId9.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _imageIdFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldImageId0
				, SCExerciseFieldIndex.fldImageId1
				, SCExerciseFieldIndex.fldImageId2
				, SCExerciseFieldIndex.fldImageId3
				, SCExerciseFieldIndex.fldImageId4
				, SCExerciseFieldIndex.fldImageId5
				, SCExerciseFieldIndex.fldImageId6
				, SCExerciseFieldIndex.fldImageId7
				, SCExerciseFieldIndex.fldImageId8
				, SCExerciseFieldIndex.fldImageId9
			};
		/// <summary>
		/// This property returns the number of ImageId columns.
		/// </summary>
		public static int ImageCount { 
			// There are 10 entries, so valid indexes for the image methods are 0 to 9.
			get { return _imageIdFieldIndexes.Length; } }

		/// <summary>
		/// This function sets the element at a specific index of the
		/// ImageId columns.
		/// </summary>
		public void SetImageIdByIndex(int index, int value)
		{
			// An index outside 0 to ImageCount - 1 throws IndexOutOfRangeException from the array
			// lookup before the record is touched.
			_data.SetInt32((int)_imageIdFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// ImageId columns.
		/// </summary>
		public int GetImageIdByIndex(int index)
		{
			// The same index range applies; out-of-range indexes throw before any read.
			return _data.GetInt32((int)_imageIdFieldIndexes[index]);
		}

		/// <summary>
		/// This array runs in parallel with the ImageId array, so a caption at index i belongs with
		/// the image at index i. It has no count property of its own; its 10 entries match
		/// ImageCount.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _imageTextFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldImageTextId0
				, SCExerciseFieldIndex.fldImageTextId1
				, SCExerciseFieldIndex.fldImageTextId2
				, SCExerciseFieldIndex.fldImageTextId3
				, SCExerciseFieldIndex.fldImageTextId4
				, SCExerciseFieldIndex.fldImageTextId5
				, SCExerciseFieldIndex.fldImageTextId6
				, SCExerciseFieldIndex.fldImageTextId7
				, SCExerciseFieldIndex.fldImageTextId8
				, SCExerciseFieldIndex.fldImageTextId9
			};
		/// <summary>
		/// This function sets the element at a specific index of the
		/// ImageText columns.
		/// </summary>
		public void SetImageTextByIndex(int index, string value)
		{
			// Valid indexes are 0 to 9, the same as ImageCount. Any other index throws from the
			// array lookup.
			_data.SetString((int)_imageTextFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// ImageText columns.
		/// </summary>
		public string GetImageTextByIndex(int index)
		{
			// The same 0 to 9 range applies as for SetImageTextByIndex.
			return _data.GetString((int)_imageTextFieldIndexes[index]);
		}
		/// <summary>
		/// The first entry is fldVideoId, with no number, followed by fldVideoId2 to fldVideoId4.
		/// Index 1 therefore maps to fldVideoId2.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _videoIdFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldVideoId
				, SCExerciseFieldIndex.fldVideoId2
				, SCExerciseFieldIndex.fldVideoId3
				, SCExerciseFieldIndex.fldVideoId4
			};
		/// <summary>
		/// This property returns the number of VideoId columns.
		/// </summary>
		public static int VideoCount { 
			// There are 4 entries, so valid indexes for the video methods are 0 to 3.
			get { return _videoIdFieldIndexes.Length; } }

		/// <summary>
		/// This function sets the element at a specific index of the
		/// VideoId columns.
		/// </summary>
		public void SetVideoIdByIndex(int index, int value)
		{
			// An index outside 0 to VideoCount - 1 throws IndexOutOfRangeException.
			_data.SetInt32((int)_videoIdFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// VideoId columns.
		/// </summary>
		public int GetVideoIdByIndex(int index)
		{
			// Same index range as SetVideoIdByIndex.
			return _data.GetInt32((int)_videoIdFieldIndexes[index]);
		}

		/// <summary>
		/// The names are numbered from 1 while indexes start at 0. Index 0 reads fldVideoName1 and
		/// pairs with fldVideoId; index 3 reads fldVideoName4.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _videoNameFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldVideoName1
				, SCExerciseFieldIndex.fldVideoName2
				, SCExerciseFieldIndex.fldVideoName3
				, SCExerciseFieldIndex.fldVideoName4
			};
		/// <summary>
		/// This function sets the element at a specific index of the
		/// VideoName columns.
		/// </summary>
		public void SetVideoNameByIndex(int index, string value)
		{
			// Valid indexes are 0 to 3, matching VideoCount. Any other index throws.
			_data.SetString((int)_videoNameFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// VideoName columns.
		/// </summary>
		public string GetVideoNameByIndex(int index)
		{
			// Same 0 to 3 range as SetVideoNameByIndex.
			return _data.GetString((int)_videoNameFieldIndexes[index]);
		}
		/// <summary>
		/// Array order gives the step order: index 0 maps to fldStep0 and index 9 to fldStep9.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _stepFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldStep0
				, SCExerciseFieldIndex.fldStep1
				, SCExerciseFieldIndex.fldStep2
				, SCExerciseFieldIndex.fldStep3
				, SCExerciseFieldIndex.fldStep4
				, SCExerciseFieldIndex.fldStep5
				, SCExerciseFieldIndex.fldStep6
				, SCExerciseFieldIndex.fldStep7
				, SCExerciseFieldIndex.fldStep8
				, SCExerciseFieldIndex.fldStep9
			};
		/// <summary>
		/// This property returns the number of Step columns.
		/// </summary>
		public static int StepCount { 
			// There are 10 entries, so valid step indexes are 0 to 9.
			get { return _stepFieldIndexes.Length; } }

		/// <summary>
		/// This function sets the element at a specific index of the
		/// Step columns.
		/// </summary>
		public void SetStepByIndex(int index, string value)
		{
			// An index outside 0 to StepCount - 1 throws IndexOutOfRangeException.
			_data.SetString((int)_stepFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// Step columns.
		/// </summary>
		public string GetStepByIndex(int index)
		{
			// Same index range as SetStepByIndex.
			return _data.GetString((int)_stepFieldIndexes[index]);
		}

		/// <summary>
		/// Parallel to the step array: the heading at index i belongs to step i. Its 10 entries
		/// match StepCount.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _stepHeadingFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldStep0Heading
				, SCExerciseFieldIndex.fldStep1Heading
				, SCExerciseFieldIndex.fldStep2Heading
				, SCExerciseFieldIndex.fldStep3Heading
				, SCExerciseFieldIndex.fldStep4Heading
				, SCExerciseFieldIndex.fldStep5Heading
				, SCExerciseFieldIndex.fldStep6Heading
				, SCExerciseFieldIndex.fldStep7Heading
				, SCExerciseFieldIndex.fldStep8Heading
				, SCExerciseFieldIndex.fldStep9Heading
			};
		/// <summary>
		/// This function sets the element at a specific index of the
		/// StepHeading columns.
		/// </summary>
		public void SetStepHeadingByIndex(int index, string value)
		{
			// Valid indexes are 0 to 9, as for StepCount.
			_data.SetString((int)_stepHeadingFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// StepHeading columns.
		/// </summary>
		public string GetStepHeadingByIndex(int index)
		{
			// Same 0 to 9 range as SetStepHeadingByIndex.
			return _data.GetString((int)_stepHeadingFieldIndexes[index]);
		}

		/// <summary>
		/// This column represenst the Creator of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Int32 Creator {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldCreator));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldCreator), value);
			}
		}

		/// <summary>
		/// This column represenst the ModifiedBy of the Exercise.
		/// </summary>
		public System.Int32 ModifiedBy {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldModifiedBy));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldModifiedBy), value);
			}
		}

		/// <summary>
		/// This column represenst the DateCreatedUtc of the Exercise. This is NOT NULL.
		/// </summary>
		public System.DateTime DateCreatedUtc {
			get {
				return _data.GetDateTime(((int)SCExerciseFieldIndex.fldDateCreatedUtc));
			}
			set {
				_data.SetDateTime(((int)SCExerciseFieldIndex.fldDateCreatedUtc), value);
			}
		}

		/// <summary>
		/// This column represenst the DateModifiedUtc of the Exercise.
		/// </summary>
		public System.DateTime DateModifiedUtc {
			get {
				return _data.GetDateTime(((int)SCExerciseFieldIndex.fldDateModifiedUtc));
			}
			set {
				_data.SetDateTime(((int)SCExerciseFieldIndex.fldDateModifiedUtc), value);
			}
		}

		/// <summary>
		/// This column represenst the ThumbnailId of the Exercise.
		/// </summary>
		public System.Int32 ThumbnailId {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldThumbnailId));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldThumbnailId), value);
			}
		}

		/// <summary>
		/// This column represenst the ImageMaxHeight of the Exercise.
		/// </summary>
		public System.Int32 ImageMaxHeight {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldImageMaxHeight));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldImageMaxHeight), value);
			}
		}

		/// <summary>
		/// This column represenst the ImageMaxWidth of the Exercise.
		/// </summary>
		public System.Int32 ImageMaxWidth {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldImageMaxWidth));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldImageMaxWidth), value);
			}
		}

		/// <summary>
		/// This column represenst the VideoType of the Exercise. This is NOT NULL.
		/// </summary>
		public FenlaNor.AMS.Metadata.VideoType VideoType {
			get {
				// The stored int is cast to VideoType with no range check, so a value with no
				// named member comes back as an unnamed enum value.
				return (FenlaNor.AMS.Metadata.VideoType)_data.GetInt32(((int)SCExerciseFieldIndex.fldVideoType));
			}
			set {
				// The enum is stored as its int value. Renumbering VideoType members would change
				// what existing rows read back as.
				_data.SetInt32(((int)SCExerciseFieldIndex.fldVideoType), ((int)value));
			}
		}

		/// <summary>
		/// This column represenst the ItemDate of the Exercise. This is NOT NULL.
		/// </summary>
		public System.DateTime ItemDate {
			get {
				return _data.GetDateTime(((int)SCExerciseFieldIndex.fldItemDate));
			}
			set {
				_data.SetDateTime(((int)SCExerciseFieldIndex.fldItemDate), value);
			}
		}
		/// <summary>
		/// The URLs are numbered from 1: index 0 maps to fldVideoUrl1 and index 3 to fldVideoUrl4.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _videoUrlFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldVideoUrl1
				, SCExerciseFieldIndex.fldVideoUrl2
				, SCExerciseFieldIndex.fldVideoUrl3
				, SCExerciseFieldIndex.fldVideoUrl4
			};
		/// <summary>
		/// This property returns the number of VideoUrl columns.
		/// </summary>
		public static int VideoUrlCount { 
			// There are 4 entries, so valid indexes are 0 to 3.
			get { return _videoUrlFieldIndexes.Length; } }

		/// <summary>
		/// This function sets the element at a specific index of the
		/// VideoUrl columns.
		/// </summary>
		public void SetVideoUrlByIndex(int index, string value)
		{
			// An index outside 0 to VideoUrlCount - 1 throws IndexOutOfRangeException.
			_data.SetString((int)_videoUrlFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// VideoUrl columns.
		/// </summary>
		public string GetVideoUrlByIndex(int index)
		{
			// Same 0 to 3 range as SetVideoUrlByIndex.
			return _data.GetString((int)_videoUrlFieldIndexes[index]);
		}

		/// <summary>
		/// Parallel to the URL array: the name at index i belongs with the URL at index i. Its 4
		/// entries match VideoUrlCount.
		/// </summary>
		private static readonly SCExerciseFieldIndex[] _videoUrlNameFieldIndexes = 
			new SCExerciseFieldIndex[] { SCExerciseFieldIndex.fldVideoUrlName1
				, SCExerciseFieldIndex.fldVideoUrlName2
				, SCExerciseFieldIndex.fldVideoUrlName3
				, SCExerciseFieldIndex.fldVideoUrlName4
			};
		/// <summary>
		/// This function sets the element at a specific index of the
		/// VideoUrlName columns.
		/// </summary>
		public void SetVideoUrlNameByIndex(int index, string value)
		{
			// Valid indexes are 0 to 3, as for VideoUrlCount.
			_data.SetString((int)_videoUrlNameFieldIndexes[index], value);
		}

		/// <summary>
		/// This funciton gets the element at a specific index of the
		/// VideoUrlName columns.
		/// </summary>
		public string GetVideoUrlNameByIndex(int index)
		{
			// Same 0 to 3 range as SetVideoUrlNameByIndex.
			return _data.GetString((int)_videoUrlNameFieldIndexes[index]);
		}

		/// <summary>
		/// This column represenst the HasColumnSettings of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean HasColumnSettings {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldHasColumnSettings));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldHasColumnSettings), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowSuperSet of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowSuperSet {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowSuperSet));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowSuperSet), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowLoad of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowLoad {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowLoad));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowLoad), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowExerciseDetails of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowExerciseDetails {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowExerciseDetails));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowExerciseDetails), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowSets of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowSets {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowSets));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowSets), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowReps of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowReps {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowReps));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowReps), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowDistance of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowDistance {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowDistance));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowDistance), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowTime of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowTime {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowTime));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowTime), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowCustomColumn of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowCustomColumn {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowCustomColumn));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowCustomColumn), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowTempo of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowTempo {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowTempo));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowTempo), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowRecoveryTime of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowRecoveryTime {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowRecoveryTime));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowRecoveryTime), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowUrl of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowUrl {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowUrl));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowUrl), value);
			}
		}

		/// <summary>
		/// This column represenst the ShowDescription of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Boolean ShowDescription {
			get {
				return _data.GetBoolean(((int)SCExerciseFieldIndex.fldShowDescription));
			}
			set {
				_data.SetBoolean(((int)SCExerciseFieldIndex.fldShowDescription), value);
			}
		}

		/// <summary>
		/// This column represenst the RegionId of the Exercise. This is NOT NULL.
		/// </summary>
		public System.Int32 RegionId {
			get {
				return _data.GetInt32(((int)SCExerciseFieldIndex.fldRegionId));
			}
			set {
				_data.SetInt32(((int)SCExerciseFieldIndex.fldRegionId), value);
			}
		}
	}
}
