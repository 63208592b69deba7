/*
 * Wraps one RecordData row, either built from SCExerciseCommentMetadata.Invariant or checked
 * against it, and exposes its seven slots as typed properties. Each property reads or writes a
 * fixed position, so positions 0 to 6 must follow the field order that metadata declares.
 */
using System;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public sealed class SCExerciseComment
	{
		readonly RecordData _data;

		public SCExerciseComment()
		{
			_data = new RecordData(SCExerciseCommentMetadata.Invariant);
		}

		/// <summary>
		/// Checks the given data against the invariant metadata before keeping it. Create and Clone
		/// both come through here, so every wrapped row passes this check.
		/// </summary>
		public SCExerciseComment(RecordData data)
		{
			Utilities.ValidateRecordData(data, SCExerciseCommentMetadata.Invariant);
			_data = data;
		}

		public static SCExerciseComment Create(RecordData data)
		{
			return new SCExerciseComment(data);
		}

		public RecordData RecordData
		{
			get { return _data; }
		}

		public SCExerciseComment Clone()
		{
			return Create(_data.Clone());
		}

		public int ExerciseCommentId
		{
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0, value); }
		}

		public int ExerciseId
		{
			get { return _data.GetInt32(1); }
			set { _data.SetInt32(1, value); }
		}

		public string Text
		{
			get { return _data.GetString(2); }
			set { _data.SetString(2, value); }
		}

		public int CreatorId
		{
			get { return _data.GetInt32(3); }
			set { _data.SetInt32(3, value); }
		}

		public DateTime DateCreatedUTC
		{
			get { return _data.GetDateTime(4); }
			set { _data.SetDateTime(4, value); }
		}

		public int ModifierId
		{
			get { return _data.GetInt32(5); }
			set { _data.SetInt32(5, value); }
		}

		public DateTime DateModifiedUTC
		{
			get { return _data.GetDateTime(6); }
			set { _data.SetDateTime(6, value); }
		}
	}
}
