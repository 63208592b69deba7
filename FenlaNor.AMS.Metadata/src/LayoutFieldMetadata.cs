/*
 * Builds the schema description for the tblLayoutField table once and exposes it through two
 * read-only properties. The column list with default values, the primary key, the foreign keys and
 * an empty index set are assembled by private builder methods into one RecordInvariantMetadata
 * object. A RecordMetadata object is then created around that same object. Both are held in static
 * readonly fields, so every caller shares the same two instances and nothing rebuilds them.
 */
using System.Collections.Generic;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Core;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>Defines static members that represent metadata information for the type <see cref="LayoutField"/>.</summary>
	/// <remarks>The primary purpose of this type is to prevent the compiler from generating type initializers.</remarks>
	public static class LayoutFieldMetadata
	{
		#region TableName

		/// <summary>Represents the table name tblLayoutField.</summary>
		public const string TableName = "tblLayoutField";

		#endregion

		#region Invariant

		/// <summary>Gets an instance of type <see cref="RecordInvariantMetadata"/> representing the metadata information for the type <see cref="LayoutField"/>.</summary>
		public static RecordInvariantMetadata Invariant => _invariantInstance;
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above _instance;
		/// moved below it, _instance would be built while this field still held null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			// Each builder runs exactly once, here, during static initialization. A failure in any
			// of them surfaces as a type initialization exception the first time any member of
			// this class is touched.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		#endregion

		#region Instance

		/// <summary>Gets an instance of type <see cref="RecordMetadata"/> representing the metadata information for the type <see cref="LayoutField"/>.</summary>
		public static RecordMetadata Instance => _instance;
		/// <summary>
		/// Wraps the already-built invariant object rather than calling GetInvariantMetadata again,
		/// so Invariant and Instance.Invariant-side data come from one shared object.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

		#endregion

		#region Fields

		/// <summary>
		/// The foreign keys below refer to columns by the integer value of LayoutFieldFieldIndex,
		/// so each entry's position in this array matters. Inserting, removing or reordering
		/// entries without matching that enum would make those integers name different columns.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			// The second argument is the column's default value, and its type sets the column's
			// value type: an int literal, (short), d-suffixed double, bool or string. Changing 0
			// to 0d, for instance, changes the declared type, not just the default. String columns
			// take a third argument that differs per column (0, 20, 35, 50, 100).
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata(@"fldLayoutId", FP.UnknownId),
				new FieldInvariantMetadata(@"fldId", FP.UnknownId),
				new FieldInvariantMetadata(@"fldControlType", 0),
				new FieldInvariantMetadata(@"fldTop", 0),
				new FieldInvariantMetadata(@"fldLeft", 0),
				new FieldInvariantMetadata(@"fldHeight", 0),
				new FieldInvariantMetadata(@"fldWidth", 0),
				new FieldInvariantMetadata(@"fldBackColor", 16777215),
				new FieldInvariantMetadata(@"fldForeColor", -16777216),
				new FieldInvariantMetadata(@"fldDefaultStringValue", @"", 0),
				new FieldInvariantMetadata(@"fldName", @"", 50),
				new FieldInvariantMetadata(@"fldValueType", 0),
				new FieldInvariantMetadata(@"fldEntityType", 0),
				new FieldInvariantMetadata(@"fldEntityId", FP.UnknownId),
				new FieldInvariantMetadata(@"fldDefaultEntityValue", 0),
				new FieldInvariantMetadata(@"fldComparable", false),
				new FieldInvariantMetadata(@"fldRequired", false),
				new FieldInvariantMetadata(@"fldHorizontalAlign", (short)0),
				new FieldInvariantMetadata(@"fldRadioListOrientation", (short)0),
				new FieldInvariantMetadata(@"fldFontBold", false),
				new FieldInvariantMetadata(@"fldFontSize", 8d),
				new FieldInvariantMetadata(@"fldFormatString", @"", 20),
				new FieldInvariantMetadata(@"fldTabOrder", 0),
				new FieldInvariantMetadata(@"fldFontItalic", false),
				new FieldInvariantMetadata(@"fldPaddingBottom", 0),
				new FieldInvariantMetadata(@"fldPaddingTop", 0),
				new FieldInvariantMetadata(@"fldPaddingLeft", 0),
				new FieldInvariantMetadata(@"fldPaddingRight", 0),
				new FieldInvariantMetadata(@"fldErrorTextString", @"#VALUE!", 35),
				new FieldInvariantMetadata(@"fldBorderWidthBottom", 0),
				new FieldInvariantMetadata(@"fldBorderWidthTop", 0),
				new FieldInvariantMetadata(@"fldBorderWidthLeft", 0),
				new FieldInvariantMetadata(@"fldBorderWidthRight", 0),
				new FieldInvariantMetadata(@"fldMedicalFieldType", FP.UnknownId),
				new FieldInvariantMetadata(@"fldMedicalFieldType2", FP.UnknownId),
				new FieldInvariantMetadata(@"fldFontFamily", @"", 20),
				new FieldInvariantMetadata(@"fldBorderColor", -16777216),
				new FieldInvariantMetadata(@"fldDefaultBooleanValue", false),
				new FieldInvariantMetadata(@"fldTabPosition", 0),
				new FieldInvariantMetadata(@"fldLatestDefaultType", 0),
				new FieldInvariantMetadata(@"fldMaximumLength", 0),
				new FieldInvariantMetadata(@"fldLinkValue", @"", 100),
				new FieldInvariantMetadata(@"fldMinValue", -1E+09),
				new FieldInvariantMetadata(@"fldMaxValue", 1E+09),
				new FieldInvariantMetadata(@"fldVisibleExpression", @"1", 0),
				new FieldInvariantMetadata(@"fldIsLocked", false),
				new FieldInvariantMetadata(@"fldValidationType", 0),
				new FieldInvariantMetadata(@"fldBenchmarkSet", FP.UnknownId),
				new FieldInvariantMetadata(@"fldToolTipString", @"", 0),
				new FieldInvariantMetadata(@"fldPlaceholderText", @"", 0),
				new FieldInvariantMetadata(@"fldDisplayMode", 0),
				new FieldInvariantMetadata(@"fldGoToFormula", @"", 0),
				new FieldInvariantMetadata(@"fldIncludeInAssessmentPerson", false),
				new FieldInvariantMetadata(@"fldUseCodeColors", false),
				new FieldInvariantMetadata(@"fldBackColorExpression", @"", 0),
				new FieldInvariantMetadata(@"fldForeColorExpression", @"", 0),
				new FieldInvariantMetadata(@"fldHideControlBorder", false),
				new FieldInvariantMetadata(@"fldLinkMode", -1),
				new FieldInvariantMetadata(@"fldNiceName", @"", 100),
				new FieldInvariantMetadata(@"fldTopFormula", @"", 0),
				new FieldInvariantMetadata(@"fldLeftFormula", @"", 0),
				new FieldInvariantMetadata(@"fldWidthFormula", @"", 0),
				new FieldInvariantMetadata(@"fldHeightFormula", @"", 0),
				new FieldInvariantMetadata(@"fldCornerRadiusTopLeft", 0),
				new FieldInvariantMetadata(@"fldCornerRadiusTopRight", 0),
				new FieldInvariantMetadata(@"fldCornerRadiusBottomLeft", 0),
				new FieldInvariantMetadata(@"fldCornerRadiusBottomRight", 0),
				new FieldInvariantMetadata(@"fldIncludeInAssessmentGroup", false),
				new FieldInvariantMetadata(@"fldLinkSource", @"", 0),
				new FieldInvariantMetadata(@"fldCurrentGroupMembersOnly", false),
				new FieldInvariantMetadata(@"fldDateTimeEntryStyle", (short)0),
				new FieldInvariantMetadata(@"fldStepValue", 0d),
				new FieldInvariantMetadata(@"fldAspect", 2),
				new FieldInvariantMetadata(@"fldZIndex", 0),
				new FieldInvariantMetadata(@"fldAccessibilityName", @"", 50),
				new FieldInvariantMetadata(@"fldPlaceholderFormula", @"", 0),
				new FieldInvariantMetadata(@"fldGroupingTitle", @"", 0),
				new FieldInvariantMetadata(@"fldUsageFlags", 0),
				new FieldInvariantMetadata(@"fldTextMode", 0),
				new FieldInvariantMetadata(@"fldLinkParamsString", @"", 0),
			};
		}

		#endregion

		#region PrimaryKey

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		#endregion

		#region Foreign Keys

		/// <summary>
		/// Builds six links: one unconditional link for fldLayoutId and five links that skip the
		/// FP.UnknownId value, so a field left at its unknown default is not treated as a dangling
		/// reference.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			// One ignore-value list instance is shared by every conditional link below.
			var ignoreValues = new List<int>() { FP.UnknownId };
			// The same column, fldEntityId, appears in four links to four different tables. Each
			// link carries a condition string built from fldEntityType, so which table a row's
			// fldEntityId points to depends on that row's fldEntityType. For example, the first of
			// these links gets "fldEntityType=" followed by the integer value of
			// EntityType.CodeType. A new entity target needs another entry here with its own
			// condition.
			return new RecordForeignKey[] {
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldLayoutId, @"fldLayout"), @"tblLayout"),
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldEntityId, @"fldCodeType", ignoreValues), @"tblCodeType", @"fldEntityType=" + (int)EntityType.CodeType, "", true),
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldEntityId, @"fldInjuryCode", ignoreValues), @"tblInjuryCode", @"fldEntityType=" + (int)EntityType.InjuryCode, "", true),
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldEntityId, @"fldRegion", ignoreValues), @"tblRegion", @"fldEntityType=" + (int)EntityType.Region, "", true),
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldEntityId, @"fldTournament", ignoreValues), @"tblTournament", @"fldEntityType=" + (int)EntityType.Tournament, "", true),
				new RecordForeignKey(new RecordForeignKeyField((int)LayoutFieldFieldIndex.fldBenchmarkSet, @"fldBenchmarkSet", ignoreValues), @"tblBenchmarkSet"),
			};
		}

		#endregion

		#region Indexes

		private static RecordIndex[] GetIndexes()
		{
			// Hands null, not an empty array, to the RecordInvariantMetadata constructor as the
			// index list; any code that reads indexes from this metadata must accept null.
			return null;
		}

		#endregion
	}
}
