/*
 * Describes the tblConversationThreadComment table to the DalneTor metadata layer: its eight
 * fields, a primary key, a single index on fldParentThreadId and two links to tblPerson, built
 * once into a shared RecordInvariantMetadata and RecordMetadata when the type initialises. It also
 * exposes ConversationThreadColors, a fixed array of four int values.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using System.Data;
	
	using DalneTor.Core;
	using DalneTor.Metadata;
	using Utils = FenlaNor.AMS.Metadata.Utilities;
	
	public static class ConversationThreadCommentMetadata {
		public const string TableName = "tblConversationThreadComment";
		
		/// <summary>
		/// Must stay above _instance: static initializers run in textual order, so RecordMetadata
		/// receives the built invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}
		
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		public static RecordMetadata Instance {
			get { return _instance; }
		}
		
		/// <summary>
		/// Each literal exceeds int.MaxValue, so unchecked is needed to store its bit pattern as a
		/// negative int.
		/// </summary>
		public readonly static int[] ConversationThreadColors = new int[] {
			unchecked((int)0xFF00C853),
			unchecked((int)0xFF03A9F4),
			unchecked((int)0xFF9C27B0),
			unchecked((int)0xFFFF9800),
		};
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		
		private static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldId", FP.UnknownId),
			
				new FieldInvariantMetadata("fldParentThreadId", 0),
			
				new FieldInvariantMetadata("fldParentCommentId", 0),
			
				new FieldInvariantMetadata("fldText", "", 0),
			
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
			
				new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
			
				new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
			
				new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
			};
		}
		
		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(1);
		}
		
		/// <summary>
		/// Declares one single-column index, on fldParentThreadId.
		/// </summary>
		private static RecordIndex[] GetIndexes() {
			return new RecordIndex[] {
				new RecordIndex(new int[] { (int)ConversationThreadCommentFieldIndex.fldParentThreadId }),
			};
		}
		
		/// <summary>
		/// Both links target fldPerson in tblPerson; ignoreValues, holding FP.UnknownId, is given
		/// to the modified-by link and not to the creator link.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys() {
			int[] ignoreValues = new int[] {
				FP.UnknownId,
			};
			
			return new RecordForeignKey[] {
				new RecordForeignKey(
					new RecordForeignKeyField((int)ConversationThreadCommentFieldIndex.fldCreator, "fldPerson"),
					"tblPerson"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)ConversationThreadCommentFieldIndex.fldModifiedBy, "fldPerson", ignoreValues),
					"tblPerson"),
			};
		}
	}
}
