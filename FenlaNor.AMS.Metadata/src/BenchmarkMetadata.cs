/*
 * Describes the tblBenchmark table for the DalneTor record layer. GetFields, GetPrimaryKey,
 * GetForeignKeys and GetIndexes each build one part, and GetInvariantMetadata combines them into a
 * RecordInvariantMetadata. A RecordMetadata is then wrapped around that object. Both are built
 * once by static field initializers when the class is first used, and the Invariant and Instance
 * properties hand out those same two objects to every caller.
 */
using System.Collections.Generic;
using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
	{
	public static class BenchmarkMetadata
		{
		
		
		public const string TableName = "tblBenchmark";
		
		
		/// <summary>
		/// BenchmarkOrm passes this object to orm.ReadAll and orm.ReadAllAsync when reading many
		/// rows, so all bulk reads share one table description.
		/// </summary>
		public static RecordInvariantMetadata Invariant 
			{ get { return _invariantInstance; } }
		
		
		/// <summary>
		/// Built from the very object Invariant returns, so the two properties always describe the
		/// same table.
		/// </summary>
		public static RecordMetadata Instance 
			{ get { return _instance; } }
		
		
		private static RecordInvariantMetadata GetInvariantMetadata()
			{
			// Runs once, from the _invariantInstance initializer. Each Get method builds fresh
			// arrays, so calling this again would give a separate description that nothing else
			// shares.
			return new RecordInvariantMetadata(TableName, 
				GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
			}
		
		
		private static FieldInvariantMetadata[] GetFields()
			{
			// Entries are listed in a fixed order, and fields are addressed elsewhere by integer
			// position: GetIndexes and GetForeignKeys cast BenchmarkFieldIndex values to int.
			// Inserting, removing or reordering an entry shifts the position of every field after
			// it. The type of the second argument picks the constructor overload, so 0 passes an
			// int and 0.0 passes a double, and they are not interchangeable. The name fields use
			// the overload that also takes 50.
			return new FieldInvariantMetadata[]
				{
				new FieldInvariantMetadata("fldBenchmark", FP.UnknownId), 
				new FieldInvariantMetadata("fldBenchmarkSet", FP.UnknownId), 
				new FieldInvariantMetadata("fldGroup", FP.UnknownId), 
				new FieldInvariantMetadata("fldCutOffCount", 0), 
				new FieldInvariantMetadata("fldCutOff0", 0.0), 
				new FieldInvariantMetadata("fldCutOff1", 0.0), 
				new FieldInvariantMetadata("fldCutOff2", 0.0), 
				new FieldInvariantMetadata("fldCutOff3", 0.0), 
				new FieldInvariantMetadata("fldCutOff4", 0.0), 
				new FieldInvariantMetadata("fldCutOff5", 0.0), 
				new FieldInvariantMetadata("fldCutOff6", 0.0), 
				new FieldInvariantMetadata("fldCutOff7", 0.0), 
				new FieldInvariantMetadata("fldCutOff8", 0.0), 
				new FieldInvariantMetadata("fldCutOff9", 0.0), 
				new FieldInvariantMetadata("fldCutOffName0", "", 50), 
				new FieldInvariantMetadata("fldCutOffName1", "", 50), 
				new FieldInvariantMetadata("fldCutOffName2", "", 50), 
				new FieldInvariantMetadata("fldCutOffName3", "", 50), 
				new FieldInvariantMetadata("fldCutOffName4", "", 50), 
				new FieldInvariantMetadata("fldCutOffName5", "", 50), 
				new FieldInvariantMetadata("fldCutOffName6", "", 50), 
				new FieldInvariantMetadata("fldCutOffName7", "", 50), 
				new FieldInvariantMetadata("fldCutOffName8", "", 50), 
				new FieldInvariantMetadata("fldCutOffName9", "", 50), 
				new FieldInvariantMetadata("fldCutOffName10", "", 50), 
				new FieldInvariantMetadata("fldCutOffColorARGB0", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB1", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB2", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB3", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB4", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB5", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB6", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB7", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB8", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB9", 0), 
				new FieldInvariantMetadata("fldCutOffColorARGB10", 0), 
				new FieldInvariantMetadata("fldCreator", FP.UnknownId), 
				new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId), 
				new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate), 
				new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate), 
				new FieldInvariantMetadata("fldCutOffForeColorARGB0", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB1", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB2", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB3", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB4", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB5", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB6", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB7", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB8", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB9", 0),
				new FieldInvariantMetadata("fldCutOffForeColorARGB10", 0),
				new FieldInvariantMetadata("fldGender", -1), 
				new FieldInvariantMetadata("fldMinAge", -1), 
				new FieldInvariantMetadata("fldMaxAge", -1), 
				new FieldInvariantMetadata("fldPerson", -1),
				new FieldInvariantMetadata("fldMinimumReasonableValue", -1000000000.0),
				new FieldInvariantMetadata("fldMaximumReasonableValue", 1000000000.0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB0", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB1", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB2", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB3", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB4", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB5", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB6", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB7", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB8", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB9", 0),
				new FieldInvariantMetadata("fldCutOffColorHoverARGB10", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB0", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB1", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB2", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB3", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB4", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB5", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB6", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB7", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB8", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB9", 0),
				new FieldInvariantMetadata("fldCutOffForeColorHoverARGB10", 0)
				};
			}
		
		
		/// <summary>
		/// BenchmarkOrm reaches the key only through the BenchmarkId property, which SetKey writes
		/// and GetKey reads.
		/// </summary>
		private static RecordPrimaryKey GetPrimaryKey()
			{
			return new RecordPrimaryKey(1);
			}

		
		/// <summary>
		/// Builds a single index covering fldBenchmarkSet alone, the same column the first foreign
		/// key links to tblBenchmarkSet. The List wraps a one-element array that holds that field's
		/// cast position.
		/// </summary>
		private static RecordIndex[] GetIndexes()
			{
			return new RecordIndex[]
				{
				new RecordIndex(new List<int>(new int[]{(int)BenchmarkFieldIndex.fldBenchmarkSet})),
				};
			}
		

		/// <summary>
		/// Each foreign key ties a field position in this table to a column name in the referenced
		/// table. Group and ModifiedBy also carry their own ignore values, -1 and 28, while the
		/// other two keys pass none.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
			{
			// Used only by the fldGroup key below, where -1 is listed as a value to ignore.
			int[] ignoreValues3 = new int[] 
				{
				-1,
				};
			
			// Used only by the fldModifiedBy key. FP.UnknownId is also the value fldModifiedBy
			// starts with in GetFields.
			int[] ignoreValues4 = new int[] 
				{
				FP.UnknownId, 
				};
			
			// Each key names the local field by its cast position, plus the referenced column and
			// table. fldCreator and fldModifiedBy both point at fldPerson in tblPerson, but only
			// the ModifiedBy key carries an ignore list.
			return new RecordForeignKey[] 
				{
				new RecordForeignKey(
					new RecordForeignKeyField((int)BenchmarkFieldIndex.fldBenchmarkSet, "fldBenchmarkSet"),
					"tblBenchmarkSet"
					),
				new RecordForeignKey(
					new RecordForeignKeyField((int)BenchmarkFieldIndex.fldGroup, "fldGroup", ignoreValues3),
					"tblGroup"
					),
				new RecordForeignKey(
					new RecordForeignKeyField((int)BenchmarkFieldIndex.fldCreator, "fldPerson"),
					"tblPerson"
					),
				new RecordForeignKey(
					new RecordForeignKeyField((int)BenchmarkFieldIndex.fldModifiedBy, "fldPerson", ignoreValues4),
					"tblPerson"
					),
				};
			}
		
		
		/// <summary>
		/// Static field initializers run in textual order, so this line must stay above _instance.
		/// If it were moved below, _instance would be built while this field was still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		
		
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		}
	}
