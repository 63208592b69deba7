/*
 * Wraps a RecordData as an SCWeek and describes the table it maps to. Each SCWeek property reads
 * or writes one field of its RecordData by casting SCWeekFieldIndex to int. SCWeekMetadata
 * supplies the shared schema used to create and validate that data, including foreign keys to the
 * program and person tables.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Sealed typed view over one RecordData. The properties hold no state of their own; every read
	/// and write goes straight to _data.
	/// </summary>
	public sealed class SCWeek
	{
		/// <summary>
		/// Set once in a constructor and never replaced. Clone copies it instead of sharing it.
		/// </summary>
		readonly RecordData _data;

		/// <summary>
		/// Creates a new RecordData from the shared SCWeek invariant schema.
		/// </summary>
		public SCWeek()
		{
			_data = new RecordData(SCWeekMetadata.Invariant);
		}

		/// <summary>
		/// Validates the supplied data against the SCWeek schema before keeping it, so data shaped
		/// for another table is passed through ValidateRecordData first.
		/// </summary>
		public SCWeek(RecordData data)
		{
			Utilities.ValidateRecordData(data, SCWeekMetadata.Invariant);
			_data = data;
		}

		public static SCWeek Create(RecordData data)
		{
			return new SCWeek(data);
		}

		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Clones the underlying data and goes through Create, so the copy is validated again.
		/// Setters on the copy act on the cloned data.
		/// </summary>
		public SCWeek Clone()
		{
			return SCWeek.Create(_data.Clone());
		}

		public int WeekId
		{
			get
			{
				return _data.GetInt32((int) SCWeekFieldIndex.fldWeekId);
			}
			set
			{
				_data.SetInt32((int) SCWeekFieldIndex.fldWeekId, value);
			}
		}

		public string Name
		{
			get
			{
				return _data.GetString((int) SCWeekFieldIndex.fldName);
			}
			set
			{
				_data.SetString((int) SCWeekFieldIndex.fldName, value);
			}
		}

		public int ProgramId
		{
			get
			{
				return _data.GetInt32((int) SCWeekFieldIndex.fldProgramId);
			}
			set
			{
				_data.SetInt32((int) SCWeekFieldIndex.fldProgramId, value);
			}
		}

		public int CreatedById
		{
			get
			{
				return _data.GetInt32((int) SCWeekFieldIndex.fldCreatedById);
			}
			set
			{
				_data.SetInt32((int) SCWeekFieldIndex.fldCreatedById, value);
			}
		}

		public int UpdatedById
		{
			get
			{
				return _data.GetInt32((int) SCWeekFieldIndex.fldUpdatedById);
			}
			set
			{
				_data.SetInt32((int) SCWeekFieldIndex.fldUpdatedById, value);
			}
		}

		public DateTime DateCreated
		{
			get
			{
				return _data.GetDateTime((int) SCWeekFieldIndex.fldDateCreated);
			}
			set
			{
				_data.SetDateTime((int) SCWeekFieldIndex.fldDateCreated, value);
			}
		}

		public DateTime DateUpdated
		{
			get
			{
				return _data.GetDateTime((int) SCWeekFieldIndex.fldDateUpdated);
			}
			set
			{
				_data.SetDateTime((int) SCWeekFieldIndex.fldDateUpdated, value);
			}
		}

		public string Description
		{
			get
			{
				return _data.GetString((int) SCWeekFieldIndex.fldDescription);
			}
			set
			{
				_data.SetString((int) SCWeekFieldIndex.fldDescription, value);
			}
		}

		public string ExercisesIncludeInWeekPlanner
		{
			get
			{
				return _data.GetString((int) SCWeekFieldIndex.fldExercisesIncludeInWeekPlanner);
			}
			set
			{
				_data.SetString((int) SCWeekFieldIndex.fldExercisesIncludeInWeekPlanner, value);
			}
		}
	}

	/// <summary>
	/// Schema for tblSCWeek, built once and shared through Invariant and Instance.
	/// </summary>
	public static class SCWeekMetadata
	{
		public const string TableName = "tblSCWeek";

		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		static FieldInvariantMetadata[] GetFields()
		{
			// String fields other than fldName pass 0 as the third argument, while fldName passes
			// 60.
			return new [] {
				new FieldInvariantMetadata("fldWeekId", FP.UnknownId),
				new FieldInvariantMetadata("fldName", "", 60),
				new FieldInvariantMetadata("fldProgramId", FP.UnknownId),
				new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
				new FieldInvariantMetadata("fldDateCreated", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateUpdated", FP.UnknownDate),
				new FieldInvariantMetadata("fldDescription", "", 0),
				new FieldInvariantMetadata("fldExercisesIncludeInWeekPlanner", "", 0),
			};
		}

		static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		static RecordIndex[]? GetIndexes()
		{
			return null;
		}

		/// <summary>
		/// Only the UpdatedById link receives keyValues. CreatedById points at the same tblPerson
		/// column without it, and the program link also omits it.
		/// </summary>
		static RecordForeignKey[]? GetForeignKeys()
		{
			int[] keyValues = { FP.UnknownId };

			return new [] {
				new RecordForeignKey(new RecordForeignKeyField((int) SCWeekFieldIndex.fldProgramId, "fldProgramId"), "tblSCProgram"),
				new RecordForeignKey(new RecordForeignKeyField((int) SCWeekFieldIndex.fldCreatedById, "fldPerson"), "tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField((int) SCWeekFieldIndex.fldUpdatedById, "fldPerson", keyValues), "tblPerson"),
			};
		}

		/// <summary>
		/// Must stay above _instance, because static initializers run in textual order and
		/// _instance is built from this value.
		/// </summary>
		static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
