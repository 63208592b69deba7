using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary> Object relational mapper for DeleteQueue. </summary>
	public sealed class DeleteQueue
	{
		private readonly RecordData _data;

		/// <summary> Creates a new DeleteQueue with the default metadata and initialized data. </summary>
		public DeleteQueue()
		{
			// A new record is built from the invariant metadata, so every field starts at its
			// metadata default.
			_data = new RecordData( DeleteQueueMetadata.Invariant );
		}

		/// <summary> Creates a new DeleteQueue from the specified data. </summary>
		public DeleteQueue( RecordData data )
		{
			// Data built for some other record layout is checked against this layout before it is
			// wrapped.
			Utilities.ValidateRecordData( data, DeleteQueueMetadata.Invariant );
			_data = data;
		}

		/// <summary> Creates a new DeleteQueue with the specified data. </summary>
		public static DeleteQueue Create( RecordData data )
		{
			return new DeleteQueue( data );
		}

		/// <summary> The underlying data array. </summary>
		public RecordData RecordData
		{
			get { return _data; }
		}

		/// <summary> Makes a deep copy of this item. </summary>
		public DeleteQueue Clone()
		{
			// The clone wraps a copy of the data, so changing the clone does not change the
			// original.
			return Create( _data.Clone() );
		}

		/// <summary> The value stored in the underlying data field; see fldDeleteQueueId for the full description. </summary>
		public Int32 DeleteQueueId
		{
			// Positions 0 to 4 follow the order of the fields in DeleteQueueMetadata.GetFields.
			get { return _data.GetInt32( 0 ); }
			set { _data.SetInt32( 0, value ); }
		}

		/// <summary> The value stored in the underlying data field; see fldTable for the full description. </summary>
		public String Table
		{
			get { return _data.GetString( 1 ); }
			set { _data.SetString( 1, value ); }
		}

		/// <summary> The value stored in the underlying data field; see fldPKFieldList for the full description. </summary>
		public String PKFieldList
		{
			get { return _data.GetString( 2 ); }
			set { _data.SetString( 2, value ); }
		}

		/// <summary> Gets the Field and Integer value pair in a list from the primary key. </summary>
		public List<KeyValuePair<string, Int32>> GetPKFieldList()
		{
			var data = new List<KeyValuePair<string, Int32>>();

			// An empty list string gives an empty list without splitting, because splitting ""
			// would give one blank entry.
			if  (PKFieldList.Length > 0)
			{
				foreach (var row in PKFieldList.Split(','))
				{
					// Each entry has the form name=value, for example "fldId=42" becomes ("fldId",
					// 42). An entry whose value does not parse is skipped, and an entry with no
					// '=' throws.
					var nameId = row.Split('=');
					var name = nameId[0];
					if  (Int32.TryParse(nameId[1], out var id))
						data.Add(new KeyValuePair<string, int>(name, id));
				}
			}

			return data;
		}

		/// <summary> Sets the Field and Integer value pair from the input list to the primary key. </summary>
		public void SetPKFieldList(List<KeyValuePair<string, Int32>> data)
		{
			StringBuilder returningData = new StringBuilder();
			foreach (var row in data)
			{
				if  (returningData.Length > 0)
					returningData.Append(",");

				// The invariant culture keeps the numbers free of group separators, so
				// GetPKFieldList can read them back. Names that contain ',' or '=' would not read
				// back the same way.
				returningData.Append(row.Key).Append("=").Append(row.Value.ToString(CultureInfo.InvariantCulture));
			}

			PKFieldList = returningData.ToString();
		}

		/// <summary> The value stored in the underlying data field; see fldRoleMembershipId for the full description. </summary>
		public Int32 RoleMembershipId
		{
			get { return _data.GetInt32( 3 ); }
			set { _data.SetInt32( 3, value ); }
		}

		/// <summary> The value stored in the underlying data field; see fldDateCreatedUTC for the full description. </summary>
		public DateTime DateCreatedUTC
		{
			get { return _data.GetDateTime( 4 ); }
			set { _data.SetDateTime( 4, value ); }
		}
	}
}
