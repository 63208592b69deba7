/*
 * Wraps one RecordData tied to SessionCricketMetadata.Invariant and exposes its fields as typed
 * properties. Each getter and setter goes straight to the record by casting a
 * SessionCricketFieldIndex value to int, and nothing is cached, so the properties and the
 * RecordData property always show the same data. The data constructor validates a supplied record
 * against the invariant metadata, and Create wraps that constructor as a method that can be passed
 * as a converter.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata {
	// =================================================================================
	// CLASS: SessionCricket
	// =================================================================================
	public sealed class SessionCricket {
		/// <summary>
		/// Set only in a constructor and never replaced; every property reads and writes this one
		/// record.
		/// </summary>
		private readonly RecordData _data;
		
		// =================================================================================
		// LIFECYCLE
		// =================================================================================
		
		// Constructor
		public SessionCricket() {
			// A new record built from the invariant metadata, so its field values start from what
			// that metadata defines.
			_data = new RecordData(SessionCricketMetadata.Invariant);
		}
		
		// Constructor
		public SessionCricket(RecordData data) {
			// Validation runs before the record is stored, so if ValidateRecordData throws, no
			// object is created.
			Utilities.ValidateRecordData(data, SessionCricketMetadata.Invariant);
			_data = data;
		}
		
		// Create
		public static SessionCricket Create(RecordData data) {
			return new SessionCricket(data);
		}
		
		// Contained RecordData.
		public RecordData RecordData {
			get { return _data; }
		}
		
		// Clone
		public SessionCricket Clone() {
			// Wraps the result of RecordData.Clone through Create, so the copy goes through the
			// same validation as any other supplied record.
			return Create(_data.Clone());
		}
		
		// =================================================================================
		// PROPERTIES
		// =================================================================================
		public int SessionId {
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldSessionId); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldSessionId, value); }
		}
		public int MatchId {
			// MatchId reads the field named fldMatch, which the metadata also declares as a
			// foreign key to tblMatch.
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldMatch); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldMatch, value); }
		}
		public int Day {
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldDay); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldDay, value); }
		}
		public int SessionNumber {
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldSession); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldSession, value); }
		}
		public SessionCricketRecordType RecordType {
			// The field is stored as a byte, and any stored byte is cast straight to
			// SessionCricketRecordType.
			get { return (SessionCricketRecordType)_data.GetByte((int)SessionCricketFieldIndex.fldRecordType); }
			set { _data.SetByte((int)SessionCricketFieldIndex.fldRecordType, (byte)value); }
		}
		public int ClubId {
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldClub); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldClub, value); }
		}
		public string SessionResult {
			get { return _data.GetString((int)SessionCricketFieldIndex.fldSessionResult); }
			set { _data.SetString((int)SessionCricketFieldIndex.fldSessionResult, value); }
		}
		public int MatchPosition {
			get { return _data.GetInt32((int)SessionCricketFieldIndex.fldMatchPosition); }
			set { _data.SetInt32((int)SessionCricketFieldIndex.fldMatchPosition, value); }
		}
		public string Comment {
			get { return _data.GetString((int)SessionCricketFieldIndex.fldComment); }
			set { _data.SetString((int)SessionCricketFieldIndex.fldComment, value); }
		}
	}
}
