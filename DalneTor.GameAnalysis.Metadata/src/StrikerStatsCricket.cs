/*
 * Wraps a single tblStrikerStatsCricket record and describes that table's layout.
 * StrikerStatsCricket keeps one RecordData built for StrikerStatsCricketMetadata.Invariant, and
 * each property reads or writes one field of it by casting a StrikerStatsCricketFieldIndex value
 * to int. StrikerStatsCricketMetadata builds the table name, field list, primary key, foreign keys
 * and indexes once, when the type is initialized. It pairs them with the Specific singleton, which
 * supplies the export filter and the cross-call-type import flag. GetDifferences compares two
 * records and returns a readable line for each differing integer field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class StrikerStatsCricket
	{
		/// <summary>
		/// This is the only state; every property goes through it, so two wrappers built over the
		/// same RecordData see each other's changes.
		/// </summary>
		private readonly RecordData _data;

		public StrikerStatsCricket()
		{
			// A fresh record is laid out from this table's invariant metadata, so its field
			// positions agree with the enum casts used by the properties.
			_data = new RecordData(StrikerStatsCricketMetadata.Invariant);
		}

		public StrikerStatsCricket(RecordData data)
		{
			// The incoming record is checked against this table's invariant metadata before it is
			// adopted, and it is then held by reference, not copied.
			Utilities.ValidateRecordData(data, StrikerStatsCricketMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// This static factory has the shape of a RecordData-to-item converter, so it can be passed
		/// as a method group, as the ORM code does with ConvertAll when it builds arrays from read
		/// records.
		/// </summary>
		public static StrikerStatsCricket Create(RecordData data)
		{
			return new StrikerStatsCricket(data);
		}

		public RecordData RecordData
		{
			[DebuggerStepThrough]
			get
			{
				return _data;
			}
		}

		/// <summary>
		/// Gets a copy of this object.
		/// </summary>
		public StrikerStatsCricket Clone()
		{
			// The record data is cloned before wrapping, so the new instance does not share _data
			// with this one.
			return Create(_data.Clone());
		}

		public int PlayerId
		{
			[DebuggerStepThrough]
			get
			{
				// Property names do not always match field names: PlayerId is stored in fldPlayer,
				// MatchId in fldMatch, InningId in fldInning and TeamId in fldTeam.
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldPlayer);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldPlayer, value);
			}
		}

		public int MatchId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldMatch);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldMatch, value);
			}
		}

		public int InningId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldInning);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldInning, value);
			}
		}

		public int TeamId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldTeam);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldTeam, value);
			}
		}

		/// <summary>
		/// GetDifferences reports this field under the label "Position", not "SPos".
		/// </summary>
		public int SPos
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldSPos);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldSPos, value);
			}
		}

		public int HowOutId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldHowOut);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldHowOut, value);
			}
		}

		public int HowOutBowlerId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldHowOutBowler);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldHowOutBowler, value);
			}
		}

		/// <summary>
		/// This is the only string field, and the metadata declares it with string.Empty and 40
		/// instead of the integer 0 used for the other fields.
		/// </summary>
		public string HowOutDescription
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetString((int)StrikerStatsCricketFieldIndex.fldHowOutDescription);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetString((int)StrikerStatsCricketFieldIndex.fldHowOutDescription, value);
			}
		}

		public int HowOutFielderId
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldHowOutFielder);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldHowOutFielder, value);
			}
		}

		public int BallFaced
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldBallFaced);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldBallFaced, value);
			}
		}

		public int MinutesBatted
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldMinutesBatted);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldMinutesBatted, value);
			}
		}

		public int RunsScored
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldRunsScored);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldRunsScored, value);
			}
		}

		public int NotOuts
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldNotOuts);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldNotOuts, value);
			}
		}

		public int FoursHit
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldFoursHit);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldFoursHit, value);
			}
		}

		public int SixesHit
		{
			[DebuggerStepThrough]
			get
			{
				return _data.GetInt32((int)StrikerStatsCricketFieldIndex.fldSixesHit);
			}
			[DebuggerStepThrough]
			set
			{
				_data.SetInt32((int)StrikerStatsCricketFieldIndex.fldSixesHit, value);
			}
		}

		public static List<string> GetDifferences(StrikerStatsCricket stats1, StrikerStatsCricket stats2)
		{
			// The nested calls run innermost first, so lines appear in this order: PlayerId,
			// MatchId, TeamId, InningId, Position, BallFaced, MinutesBatted, RunsScored, NotOuts,
			// FoursHit. Only these integer fields are compared. For example, RunsScored 45 against
			// 52 yields "RunsScored: 45 => 52". A null argument throws NullReferenceException on
			// the first property read.
			return AddToDifferences(AddToDifferences(AddToDifferences(AddToDifferences(AddToDifferences(AddToDifferences(AddToDifferences(AddToDifferences(
				AddToDifferences(AddToDifferences(new List<string>(), "PlayerId", stats1.PlayerId, stats2.PlayerId),
			"MatchId", stats1.MatchId, stats2.MatchId),
			"TeamId", stats1.TeamId, stats2.TeamId),
			"InningId", stats1.InningId, stats2.InningId),
			"Position", stats1.SPos, stats2.SPos),
			"BallFaced", stats1.BallFaced, stats2.BallFaced),
			"MinutesBatted", stats1.MinutesBatted, stats2.MinutesBatted),
			"RunsScored", stats1.RunsScored, stats2.RunsScored),
			"NotOuts", stats1.NotOuts, stats2.NotOuts),
			"FoursHit", stats1.FoursHit, stats2.FoursHit);
		}

		private static List<string> AddToDifferences(List<string> diffs, string name, int value1, int value2)
		{
			// The line is added only when the values differ, and the same list is returned so the
			// calls can chain. Two identical records give an empty list.
			if (value1 != value2)
				diffs.Add(string.Format("{0}: {1} => {2}", name, value1, value2));
			return diffs;
		}
	}

	/// <summary>
	/// Provides metadata for the tblStrikerStatsCricket table
	/// </summary>
	public static class StrikerStatsCricketMetadata
	{
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above _instance.
		/// The RecordMetadata constructor below reads it, and with the order reversed it would
		/// receive null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

		/// <summary>
		/// Gets the name of the table that is mapped to this type
		/// </summary>
		public const string TableName = "tblStrikerStatsCricket";

		/// <summary>
		/// Gets a set of invariant metadata for this table.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Gets a set of metadata for this table.
		/// </summary>
		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata
			(
				TableName,
				GetInvariantFieldMetadata(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// fldHowOutDescription is the only entry given three arguments; all other fields get
			// 0.
			return new[]
			{
				new FieldInvariantMetadata("fldPlayer", 0),
				new FieldInvariantMetadata("fldMatch", 0),
				new FieldInvariantMetadata("fldTeam", 0),
				new FieldInvariantMetadata("fldInning", 0),
				new FieldInvariantMetadata("fldSPos", 0),
				new FieldInvariantMetadata("fldHowOut", 0),
				new FieldInvariantMetadata("fldHowOutDescription", string.Empty, 40),
				new FieldInvariantMetadata("fldHowOutBowler", 0),
				new FieldInvariantMetadata("fldHowOutFielder", 0),
				new FieldInvariantMetadata("fldBallFaced", 0),
				new FieldInvariantMetadata("fldMinutesBatted", 0),
				new FieldInvariantMetadata("fldRunsScored", 0),
				new FieldInvariantMetadata("fldNotOuts", 0),
				new FieldInvariantMetadata("fldFoursHit", 0),
				new FieldInvariantMetadata("fldSixesHit", 0),
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(4);
		}

		private static RecordIndex[] GetIndexes()
		{
			// There are two separate single-field indexes, one on fldMatch and one on fldTeam,
			// rather than one composite index.
			return new[]
			{
				new RecordIndex(new[] { (int)StrikerStatsCricketFieldIndex.fldMatch }),
				new RecordIndex(new[] { (int)StrikerStatsCricketFieldIndex.fldTeam }),
			};
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			// This is a one-element array holding 0, since int arrays start zeroed. The two
			// tblPlayer foreign keys share it, while the fldMatch and fldTeam keys are built
			// without it.
			int[] ignoreValues = new int[1];

			return new[]
			{
				// fldMatch references tblMatch
				new RecordForeignKey(new RecordForeignKeyField((int)StrikerStatsCricketFieldIndex.fldMatch, "fldMatch"), "tblMatch"),

				// fldTeam references tblClub
				new RecordForeignKey(new RecordForeignKeyField((int)StrikerStatsCricketFieldIndex.fldTeam, "fldClub"), "tblClub"),

				// fldHowOutBowler references tblPlayer
				new RecordForeignKey(new RecordForeignKeyField((int)StrikerStatsCricketFieldIndex.fldHowOutBowler, "fldPlayer", ignoreValues), "tblPlayer"),

				// fldHowOutFielder references tblPlayer
				new RecordForeignKey(new RecordForeignKeyField((int)StrikerStatsCricketFieldIndex.fldHowOutFielder, "fldPlayer", ignoreValues), "tblPlayer"),
			};
		}

		/// <summary>
		/// This is a private singleton: the constructor is private and the only instance is created
		/// in the static field, then passed into RecordMetadata above.
		/// </summary>
		sealed class Specific : IRecordMetadataGameAnalysis
        {
        	static readonly Specific _instance = new Specific();

			/// <summary>
			/// Gets an unique instance of this class.
			/// </summary>
			public static Specific Instance
			{
				[DebuggerStepThrough]
				get
				{
					return _instance;
				}
			}

            private Specific()
            {}

			/// <summary>
			/// Gets a value indicating whether the record can be imported/exported across different call types in the same database.
			/// </summary>
			public bool ImportableAcrossCallTypes
            {
				[DebuggerStepThrough]
				get
				{
					// Records of this table are always reported as importable across call types;
					// there is no per-call condition.
					return true;
				}
			}

			/// <summary>
			/// Gets a SQL condition to use (as WHERE clause) in conjunction with other conditions when reading records for
			/// a given export type. In GameAnalysis, this always returns "1=2" (exclude everything) for standalone calls.
			/// </summary>
			/// <param name="exportType">The export type.</param>
			/// <param name="context">Unused.</param>
			/// <returns>A SQL condition or <c>null</c> for no condition.</returns>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
				// ImportExport returns null, which adds no filter. Standalone returns "1=2", which
				// is never true and so excludes every row. Any other enum value throws
				// NotSupportedException, with the value's name in the message.
				switch (exportType)
				{
				case RecordExportTypeGameAnalysis.ImportExport:
					return null;

				case RecordExportTypeGameAnalysis.Standalone:
					return "1=2";

                default:
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
            }
        }
	}
}
