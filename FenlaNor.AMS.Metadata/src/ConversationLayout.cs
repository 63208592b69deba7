/*
 * Gives typed, named access to one conversation layout record stored in a RecordData whose layout
 * comes from ConversationLayoutMetadata.Invariant. Each property selects its column by casting a
 * ConversationLayoutFieldIndex value to int and calls the RecordData getter or setter for that
 * column's type. Enum-typed properties are stored as Int32 columns. The numbered rating and
 * trigger fields can also be reached by position through static index arrays, so callers can loop
 * from 0 to RatingCount-1 or TriggerCount-1 instead of naming each field. Clone is the only member
 * that gives an instance its own copy of the data.
 */
using System;
using DalneTor;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Typed wrapper over a RecordData row of ConversationLayoutMetadata; every property reads or
	/// writes the shared _data directly.
	/// </summary>
	public sealed class ConversationLayout
	{
		/// <summary>
		/// Readonly, so an instance stays bound to the same RecordData for its lifetime; the
		/// RecordData property hands out this same object.
		/// </summary>
		private readonly RecordData _data;
		/// <summary>
		/// Separator character exposed for splitting or joining the EventRefItemKeys string.
		/// </summary>
		public const char EventRefItemKeySeparator='~';

		/// <summary>
		/// Builds a new record from the same Invariant that the other constructor validates
		/// against, so this path calls no ValidateRecordData.
		/// </summary>
		public ConversationLayout()
		{
			_data=new RecordData(ConversationLayoutMetadata.Invariant);
		}

		/// <summary>
		/// Rejects data built for a different record layout; the passed RecordData is kept, not
		/// copied, so the caller still shares it.
		/// </summary>
		public ConversationLayout(RecordData data)
		{
			// Validation runs before the assignment, so if it throws no instance is created and no
			// foreign data is ever wrapped.
			Utilities.ValidateRecordData(data, ConversationLayoutMetadata.Invariant);
			_data=data;
		}

		/// <summary>
		/// Behaves exactly like the RecordData constructor, validation included; as a static method
		/// it can also be passed where a RecordData-to-ConversationLayout delegate is expected.
		/// </summary>
		public static ConversationLayout Create(RecordData data)
		{
			return new ConversationLayout(data);
		}

		/// <summary>
		/// Returns the live object rather than a copy, so writes made through it show up at once in
		/// this instance's properties.
		/// </summary>
		public RecordData RecordData { get { return _data; } }
		
		/// <summary>
		/// Clones the underlying data, so edits to the copy do not reach this instance.
		/// </summary>
		public ConversationLayout Clone()
		{
			// The copy goes through Create, so it is validated against Invariant again before
			// being wrapped.
			return Create(_data.Clone());
		}

		/// <summary>
		/// The same get and set pattern repeats for every scalar property below; a property's Get
		/// or Set method must match the column's stored type, here Int32.
		/// </summary>
		public Int32 Id
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldId,value);}
		}
		
		public String Title
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldTitle);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldTitle,value);}
		}
		
		public String FilterTitle
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldFilterTitle);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldFilterTitle,value);}
		}
		
		public Int32 SortOrder
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldSortOrder);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldSortOrder,value);}
		}
		
		public Boolean ShowAddThread
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldShowAddThread);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldShowAddThread,value);}
		}
		
		public Boolean ShowAttachedFile
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldShowAttachedFile);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldShowAttachedFile,value);}
		}
		
		public Boolean ShowTVTimeOnAddThread
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldShowTVTimeOnAddThread);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldShowTVTimeOnAddThread,value);}
		}
		
		/// <summary>
		/// Also slot 0 of _ratingCodeTypeIdIndexes, so GetRatingCodeTypeIdByIndex(0) reads this
		/// same column.
		/// </summary>
		public Int32 RatingCodeTypeId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldRatingCodeTypeId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldRatingCodeTypeId,value);}
		}
		
		public Boolean IsActive
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldIsActive);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldIsActive,value);}
		}
		
		/// <summary>
		/// Stored as an integer; any stored value casts to the enum even if it names no defined
		/// member.
		/// </summary>
		public ConversationThreadSortOrder ThreadSortOrder
		{
			get {return (ConversationThreadSortOrder)_data.GetInt32((int)ConversationLayoutFieldIndex.fldThreadSortOrder);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldThreadSortOrder,(int)value);}
		}
		
		public Boolean IsRatingRequired
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldIsRatingRequired);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldIsRatingRequired,value);}
		}
		
		public String NewClipText
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldNewClipText);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldNewClipText,value);}
		}
		
		public Boolean AllowCommentsWithoutMatchAccess
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldAllowCommentsWithoutMatchAccess);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldAllowCommentsWithoutMatchAccess,value);}
		}
		
		public Boolean CanBeSendTarget
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldCanBeSendTarget);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldCanBeSendTarget,value);}
		}
		
		/// <summary>
		/// Stored as an integer like ThreadSortOrder; the setter casts the enum back to int, so an
		/// undefined value written here reads back unchanged.
		/// </summary>
		public ConversationAutoGenType AutoGenType
		{
			get {return (ConversationAutoGenType)_data.GetInt32((int)ConversationLayoutFieldIndex.fldAutoGenType);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldAutoGenType,(int)value);}
		}
		
		/// <summary>
		/// Also index 0 of _triggerCodeTypeIdIndexes; SetTriggerCodeTypeIdByIndex(0, v) and this
		/// setter write the same column.
		/// </summary>
		public Int32 TriggerCodeTypeId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldTriggerCodeTypeId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldTriggerCodeTypeId,value);}
		}
		
		public String ValidationRule
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldValidationRule);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldValidationRule,value);}
		}
		
		public String ErrorText
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldErrorText);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldErrorText,value);}
		}
		
		public Boolean CanBeSendToCurrentMatchTarget
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldCanBeSendToCurrentMatchTarget);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldCanBeSendToCurrentMatchTarget,value);}
		}
		
		public Int32 EventRefLevelId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldEventRefLevelId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldEventRefLevelId,value);}
		}
		
		/// <summary>
		/// The property stores and returns the whole string without splitting it; splitting with
		/// EventRefItemKeySeparator is left to callers, for example "a~b" gives "a" and "b".
		/// </summary>
		public String EventRefItemKeys
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldEventRefItemKeys);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldEventRefItemKeys,value);}
		}
		
		public Boolean AllowEditConversation
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldAllowEditConversation);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldAllowEditConversation,value);}
		}
		
		/// <summary>
		/// Same column as slot 1 of the rating arrays; RatingCodeTypeId2 = 7 and
		/// SetRatingCodeTypeIdByIndex(1, 7) have the same effect.
		/// </summary>
		public Int32 RatingCodeTypeId2
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldRatingCodeTypeId2);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldRatingCodeTypeId2,value);}
		}
		
		public Int32 ThreadRoleCodeTypeId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldThreadRoleCodeTypeId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldThreadRoleCodeTypeId,value);}
		}
		
		public Int32 RatingQualifierId2
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldRatingQualifierId2);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldRatingQualifierId2,value);}
		}
		
		public Int32 RoleQualifierId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldRoleQualifierId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldRoleQualifierId,value);}
		}
		
		public Int32 RatingDefaultValueId2
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldRatingDefaultValueId2);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldRatingDefaultValueId2,value);}
		}
		
		public Int32 ThreadRoleDefaultValueId
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldThreadRoleDefaultValueId);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldThreadRoleDefaultValueId,value);}
		}
		
		/// <summary>
		/// Slot 1 of _isRatingRequiredIndexes, paired with RatingCodeTypeId2 by position.
		/// </summary>
		public Boolean IsRatingRequired2
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldIsRatingRequired2);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldIsRatingRequired2,value);}
		}
		
		/// <summary>
		/// Same column as index 1 of _triggerCodeTypeIdIndexes.
		/// </summary>
		public Int32 TriggerCodeTypeId2
		{
			get {return _data.GetInt32((int)ConversationLayoutFieldIndex.fldTriggerCodeTypeId2);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldTriggerCodeTypeId2,value);}
		}

		/// <summary>
		/// Slot 0 is the first rating field and slot 1 the "2" field; the ByIndex accessors and
		/// RatingCount depend on this order and length.
		/// </summary>
		static readonly ConversationLayoutFieldIndex[] _ratingCodeTypeIdIndexes=
		{
			ConversationLayoutFieldIndex.fldRatingCodeTypeId,
			ConversationLayoutFieldIndex.fldRatingCodeTypeId2,
		};

		/// <summary>
		/// Must keep the same length and order as _ratingCodeTypeIdIndexes, because RatingCount
		/// reads only that array's length; if this array grew shorter, an index below RatingCount
		/// would throw here.
		/// </summary>
		static readonly ConversationLayoutFieldIndex[] _isRatingRequiredIndexes=
		{
			ConversationLayoutFieldIndex.fldIsRatingRequired,
			ConversationLayoutFieldIndex.fldIsRatingRequired2,
		};

		/// <summary>
		/// index must be 0 to RatingCount-1; anything else throws IndexOutOfRangeException from the
		/// array lookup.
		/// </summary>
		public void SetRatingCodeTypeIdByIndex(int index,int value)
		{
			// The array entry is cast to int to get the column; for example index 1 selects
			// fldRatingCodeTypeId2, and index 2 throws because the array has two entries.
			_data.SetInt32((int)_ratingCodeTypeIdIndexes[index],value);
		}
		
		/// <summary>
		/// Uses the same 0 to RatingCount-1 range as SetRatingCodeTypeIdByIndex, but looks the
		/// index up in _isRatingRequiredIndexes.
		/// </summary>
		public void SetIsRatingRequiredByIndex(int index,bool value)
		{
			_data.SetBoolean((int)_isRatingRequiredIndexes[index],value);
		}
		
		/// <summary>
		/// Reads the column chosen by the same slot mapping as SetRatingCodeTypeIdByIndex, so a
		/// value set at index i reads back at index i.
		/// </summary>
		public int GetRatingCodeTypeIdByIndex(int index)
		{
			return _data.GetInt32((int)_ratingCodeTypeIdIndexes[index]);
		}
		
		/// <summary>
		/// Index 0 reads IsRatingRequired and index 1 reads IsRatingRequired2.
		/// </summary>
		public bool GetIsRatingRequiredByIndex(int index)
		{
			return _data.GetBoolean((int)_isRatingRequiredIndexes[index]);
		}
		
		/// <summary>
		/// Currently 2, taken from the array length so adding a rating slot only needs a new array
		/// entry.
		/// </summary>
		public static int RatingCount
		{
			// Static, because it depends only on the static array and not on any record's data.
			get {return _ratingCodeTypeIdIndexes.Length;}
		}
		
		public Boolean AllowEditingIfUnknownCreator
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldAllowEditingIfUnknownCreator);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldAllowEditingIfUnknownCreator,value);}
		}

		public Boolean ShowSelectVideoSource
		{
			get {return _data.GetBoolean((int)ConversationLayoutFieldIndex.fldShowSelectVideoSource);}
			set {_data.SetBoolean((int)ConversationLayoutFieldIndex.fldShowSelectVideoSource,value);}
		}
		
		public ConversationEntityType EntityType
		{
			// Stored as an integer in the same way as ThreadSortOrder and AutoGenType, so the
			// getter's cast does not check that the value names a defined member.
			get {return (ConversationEntityType)_data.GetInt32((int)ConversationLayoutFieldIndex.fldEntityType);}
			set {_data.SetInt32((int)ConversationLayoutFieldIndex.fldEntityType,(int)value);}
		}
		
		public String ThreadDefaults
		{
			get {return _data.GetString((int)ConversationLayoutFieldIndex.fldThreadDefaults);}
			set {_data.SetString((int)ConversationLayoutFieldIndex.fldThreadDefaults,value);}
		}
		
		/// <summary>
		/// Same pairing as the rating arrays: index 0 is fldTriggerCodeTypeId, index 1
		/// fldTriggerCodeTypeId2.
		/// </summary>
		static readonly ConversationLayoutFieldIndex[] _triggerCodeTypeIdIndexes=
		{
			ConversationLayoutFieldIndex.fldTriggerCodeTypeId,
			ConversationLayoutFieldIndex.fldTriggerCodeTypeId2,
		};
		
		/// <summary>
		/// Index 0 writes TriggerCodeTypeId and index 1 writes TriggerCodeTypeId2; any other index
		/// throws IndexOutOfRangeException from the array lookup.
		/// </summary>
		public void SetTriggerCodeTypeIdByIndex(int index,int value)
		{
			_data.SetInt32((int)_triggerCodeTypeIdIndexes[index],value);
		}
		
		public int GetTriggerCodeTypeIdByIndex(int index)
		{
			// Reads through the same trigger array as the setter, so positions stay matched
			// between get and set.
			return _data.GetInt32((int)_triggerCodeTypeIdIndexes[index]);
		}
		
		/// <summary>
		/// Equals 2 while two trigger fields are listed.
		/// </summary>
		public static int TriggerCount
		{
			// Taken from the array length, so a loop over 0 to TriggerCount-1 stays within the
			// indexes that the ByIndex methods accept.
			get {return _triggerCodeTypeIdIndexes.Length;}
		}
	}
}
