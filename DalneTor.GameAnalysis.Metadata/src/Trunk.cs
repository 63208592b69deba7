/*
 * Typed view over one RecordData row described by TrunkMetadata.Invariant. Each property reads or
 * writes a fixed slot by position, so slots 0 to 11 must stay in the same order as the field array
 * in TrunkMetadata.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	public sealed class Trunk
	{
		private readonly RecordData
			_data;

		public Trunk ()
		{
			_data = new RecordData (TrunkMetadata.Invariant);
		}

		/// <summary>
		/// Validates the supplied data against TrunkMetadata.Invariant before keeping it. It stores
		/// that same object, so later writes through this Trunk change the caller's RecordData.
		/// </summary>
		public Trunk (RecordData data)
		{
			Utilities.ValidateRecordData (data, TrunkMetadata.Invariant);
			_data = data;
		}

		public static Trunk Create (RecordData data)
		{
			return new Trunk (data);
		}

		public RecordData RecordData {
			get {
				return _data;
			}
		}

		/// <summary>
		/// Wraps _data.Clone() in a new Trunk, which runs the same validation through Create.
		/// </summary>
		public Trunk Clone ()
		{
			return Create (_data.Clone ());
		}

		public Int32 KeyId {
			get {
				return _data.GetInt32 (0);
			}
			set {
				_data.SetInt32 (0, value);
			}
		}

		public Int32 TypeId {
			get {
				return _data.GetInt32 (1);
			}
			set {
				_data.SetInt32 (1, value);
			}
		}

		public Int32 SeqNo {
			get {
				return _data.GetInt32 (2);
			}
			set {
				_data.SetInt32 (2, value);
			}
		}

		/// <summary>
		/// Slot 3 is fldMatch in TrunkMetadata, the field that the export condition filters on.
		/// </summary>
		public Int32 MatchId {
			get {
				return _data.GetInt32 (3);
			}
			set {
				_data.SetInt32 (3, value);
			}
		}

		public Int32 PeriodId {
			get {
				return _data.GetInt32 (4);
			}
			set {
				_data.SetInt32 (4, value);
			}
		}

		public Int32 Possession {
			get {
				return _data.GetInt32 (5);
			}
			set {
				_data.SetInt32 (5, value);
			}
		}

		public Int32 Tackle {
			get {
				return _data.GetInt32 (6);
			}
			set {
				_data.SetInt32 (6, value);
			}
		}

		public Int32 Millisecs {
			get {
				return _data.GetInt32 (7);
			}
			set {
				_data.SetInt32 (7, value);
			}
		}

		public DateTime DateTimeEntered {
			get {
				return _data.GetDateTime (8);
			}
			set {
				_data.SetDateTime (8, value);
			}
		}

		public DateTime DateTimeArchived {
			get {
				return _data.GetDateTime (9);
			}
			set {
				_data.SetDateTime (9, value);
			}
		}

		public Int32 Version {
			get {
				return _data.GetInt32 (10);
			}
			set {
				_data.SetInt32 (10, value);
			}
		}

		public String Payload1 {
			get {
				return _data.GetString (11);
			}
			set {
				_data.SetString (11, value);
			}
		}
	}
}
